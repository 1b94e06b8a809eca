using UnityEngine;

namespace Jalraren.Game.Field.Status
{
	[System.Serializable]
	public class PlayerStatus : CharacterStatus
	{
		[SerializeField] float _invincibleTime;
				
		public float InvicibleTime{ get{ return _invincibleTime; } }
		
		public void SetInvicible( float effectTime )
		{
			effectTime = Mathf.Max( 0.0f, effectTime );
			_invincibleTime = effectTime;
		}
		
		public bool IsInvicible()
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
