/*
 * A scene singleton offering methods to create bullets and enemies. As written, both methods
 * return null, so callers get no object.
 */
using UnityEngine;
using Jalraren.Lib.Components;
using Jalraren.Game.Field.Character.Enemy;
using Jalraren.Game.Field.Character;
using Jalraren.Game.Field.Character.Bullet;
using Jalraren.Game.Field.Item;
using Jalraren.Game.Field.Character.Player;

namespace Jalraren.Game.Manager
{
	public class CharacterFactory : SingletonMonoBehaviour<CharacterFactory>
	{
		public BulletController CreateBullet()
		{
			return null;
		}

		public EnemyController CreateEnemy()
		{
			return null;
		}
	}
}
