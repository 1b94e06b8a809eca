/*
 * A scene singleton that tracks ParticleController objects. Add puts a GameObject under the given
 * parent, or the default one, and registers its controller. Remove unregisters the controller and
 * destroys its object.
 */
using UnityEngine;
using Jalraren.Lib.Components;
using Jalraren.Game.Field.Effect;
using Jalraren.Game.Field.Character;
using UniLinq;
using Jalraren.Lib.Utility;
using System.Collections.Generic;

namespace Jalraren.Game.Manager
{
	public class ParticleManager : SingletonMonoBehaviour<ParticleManager>
	{
		// オブジェクトの親
		[SerializeField] Transform _defaultParent;
		List<ParticleController> _objects = new List<ParticleController>();
		
		// オブジェクトの追加
		public ParticleController Add( GameObject go, Transform parent = null )
		{
			// 親が指定されていればそこにセット
			if(parent != null){
				go.transform.parent = parent;
			}
			else{
				go.transform.parent = _defaultParent;
			}
			
			// The object is reparented even when this component is missing. In that case nothing
			// is tracked and null is returned.
			ParticleController particle = go.GetComponent<ParticleController>();
			if(particle != null){
				_objects.Add( particle );
			}
			
			return particle;
		}
		
		public ParticleController Add(ParticleController particle, Transform parent = null)
		{
			return Add(particle.gameObject, parent);
		}
		
		public void Remove( GameObject go, bool immediate = false )
		{
			// 削除する
			ParticleController particle = go.GetComponent<ParticleController>();
			if(particle != null){
				Remove( particle, immediate );
			}
			
		}

		public void Remove( ParticleController particle, bool immediate = false )
		{
			// 削除する
			ParticleController obj = _objects.Where( x => x.Equals( particle ) ).FirstOrDefault();
			if(obj != null){
				_objects.Remove( obj );
				
				if(immediate){
					Object.DestroyImmediate( obj.gameObject );
				}
				else{
					Object.Destroy( obj.gameObject );
				}
			}
		}
	}
}
