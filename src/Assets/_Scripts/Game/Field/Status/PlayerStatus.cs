/*
 * Adds an invincibility timer to CharacterStatus. SetInvincible starts it, with negative times
 * clamped to zero, and Update must run each frame to count it down.
 */
using UnityEngine;

namespace Jalraren.Game.Field.Status
{
	[System.Serializable]
	public class PlayerStatus : CharacterStatus
	{
		[SerializeField] float _invincibleTime;
				
		public float InvincibleTime{ get{ return _invincibleTime; } }
		
		public void SetInvincible( float effectTime )
		{
			effectTime = Mathf.Max( 0.0f, effectTime );
			_invincibleTime = effectTime;
		}
		
		public bool IsInvincible()
		{
			return _invincibleTime > 0.0f;
		}
		
		public void Update()
		{
			if(_invincibleTime > 0.0f){
				_invincibleTime -= Time.deltaTime;
			}
		}
	}
}
