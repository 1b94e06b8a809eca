/*
 * A field sequence step that owns a group of enemies: Awake hides them, Start reactivates and
 * initializes each one, and CanNext reports when play may move on.
 */
using System.Collections.Generic;
using UnityEngine;
using Jalraren.Game.Field.Character.Enemy;
using UniLinq;


namespace Jalraren.Game.Field.Sequence
{
	public class EnemyFormationSequence : BaseSequence
	{
		public float nextTime;
		float _counterNextTime;
				
		List<EnemyController> _enemies = new List<EnemyController>();
		
		public List<EnemyController> Enemies { get{ return _enemies; } }
		
		
		public override void Awake()
		{
        	if(_enemies != null){
				foreach(EnemyController enemy in _enemies){
					enemy.gameObject.SetActive( false );
				}
        	}
		}
		
		public override void Start()
		{
        	if(_enemies != null){
				foreach(EnemyController enemy in _enemies){
					enemy.gameObject.SetActive( true );
					enemy.GetComponent<EnemyController>().Initialize();
				}
        	}		
		}
		
		public override bool CanNext()
		{
			// デフォルトではすべての敵が死んだ場合、次へ
			if(nextTime > 0.0f){
				// With a positive nextTime the step ends once every enemy is dead or once the
				// summed frame time reaches nextTime. The counter is then zeroed so a later run
				// starts fresh. An empty enemy list counts as all dead, so such a step ends at
				// once.
				if(_enemies.All(x => x.Status.IsDead() ) || _counterNextTime >= nextTime){
					_counterNextTime = 0.0f;
					return true;
				}
				
				_counterNextTime += Time.deltaTime;
				return false;
			}
			
			return _enemies.All( x=>x.Status.IsDead() );
		}
	}
}
