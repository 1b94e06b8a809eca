/*
 * Life and attack values shared by player and enemy statuses. GainLife and ReduceLife keep life
 * within 0 to LifeMax, and a character counts as dead at zero life.
 */
using UnityEngine;

namespace Jalraren.Game.Field.Status
{
	[System.Serializable]
	public class CharacterStatus
	{
		[SerializeField]
		int _life;
		
		[SerializeField]
		int _lifeMax;
		
		[SerializeField]
		int _atk;
		
		public int Life{ get { return _life; } }
		public int LifeMax{ get { return _lifeMax; } }
		public int Atk{ get { return _atk; } }
		
		
		public CharacterStatus()
		{
			_atk = _life = _lifeMax = 1;
		}
		
		public void SetLife(int value)
		{
			_life = _lifeMax = value;
		}
		
		public void GainLife(int value)
		{
			_life += value;
			if(_life > _lifeMax){
				_life = _lifeMax;
			}
		}
		
		public void ReduceLife(int value)
		{
			_life -= value;
			if(_life < 0){
				_life = 0;
			}
		}
		
		public void FullRecoveryLife()
		{
			_life = _lifeMax;
		}
		
		public bool CanReduceLife( int value )
		{
			int life = _life;
			life -= value;
			// This is true only if the hit would leave life above zero. For example, life 5 with
			// value 5 gives 0 and returns false.
			return life > 0;
		}
				
		public bool IsDead()
		{
			return _life <= 0;
		}
	}
}
