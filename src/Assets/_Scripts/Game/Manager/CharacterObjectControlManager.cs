/*
 * A scene singleton that tracks CharacterObjectController objects. Add puts a GameObject under the
 * given parent, or the default one, and registers its controller. Remove unregisters the
 * controller and destroys its object. Objects without the component are still reparented by Add
 * but never tracked, so Remove ignores them.
 */
using UnityEngine;
using System.Collections.Generic;
using Jalraren.Lib.Components;
using Jalraren.Game.Field.Character;
using UniLinq;
using Jalraren.Lib.Utility;

namespace Jalraren.Game.Manager
{
	public class CharacterObjectControlManager : SingletonMonoBehaviour<CharacterObjectControlManager>
	{
		// オブジェクトの親
		[SerializeField] Transform _defaultParent;
		List<CharacterObjectController> _objects = new List<CharacterObjectController>();
		
		// オブジェクトの追加
		public CharacterObjectController Add( GameObject go, Transform parent = null )
		{
			// 親が指定されていればそこにセット
			if(parent != null){
				go.transform.parent = parent;
			}
			else{
				go.transform.parent = _defaultParent;
			}
			
			CharacterObjectController chara = go.GetComponent<CharacterObjectController>();
			if(chara != null){
				_objects.Add( chara );
			}
			
			return chara;
		}
		
		public CharacterObjectController Add(CharacterObjectController character, Transform parent = null)
		{
			return Add(character.gameObject, parent);
		}
		
		public void Remove( GameObject go, bool immediate = false )
		{
			// 削除する
			CharacterObjectController chara = go.GetComponent<CharacterObjectController>();
			if(chara != null){
				Remove( chara, immediate );
			}
			
		}

		public void Remove( CharacterObjectController character, bool immediate = false )
		{
			// 削除する
			CharacterObjectController obj = _objects.Where( x => x.Equals( character ) ).FirstOrDefault();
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
