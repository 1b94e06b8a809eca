/*
 * Shows or hides, all together, the GameObjects listed in the inspector for the shooting game
 * part, by setting each one active or inactive.
 */
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

namespace Jalraren.Game.Manager
{
	public class GameStateManager : MonoBehaviour
	{
		[SerializeField] private List<GameObject> _shotingGameUnitList = new List<GameObject>();
		
		//シューティングゲームパートを画面に表示
		public void EnableAllGameUnit()
		{
			foreach(GameObject unit in _shotingGameUnitList)
			{
				unit.SetActive(true);
			}
		}
		
		//シューティングゲームパートを画面から非表示
		public void DisableAllGameUnit()
		{
			foreach(GameObject unit in _shotingGameUnitList)
			{
				unit.SetActive(false);
			}
		}
	}
}
