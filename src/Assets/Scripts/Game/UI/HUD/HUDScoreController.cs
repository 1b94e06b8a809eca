/*
 * Copies the current score into the child digits controller every frame. The controller is looked
 * up once in Start.
 */
namespace Jalraren.Game.UI.HUD
{
	using Lib.Utility;

	using UnityEngine;

	public class HUDScoreController : MonoBehaviour
	{
		private UIDigitsController _digits;

		void Start()
		{
			_digits = gameObject.GetComponentInChildren<UIDigitsController>();
		}

        void Update()
		{
			_digits.Value = Singleton<GameStatus>.Instance.Result.Score.Value;
		}
	}
}
