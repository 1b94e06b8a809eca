/*
 * An enemy status that adds nothing to CharacterStatus.
 */
using UnityEngine;

namespace Jalraren.Game.Field.Status
{
	[System.Serializable]
	public class EnemyStatus : CharacterStatus
	{
		public EnemyStatus()
		{
		}
	}
}
