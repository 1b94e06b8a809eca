namespace Jalraren.Game.UI.HUD
{
	using Jalraren.Game.Common;
	using Lib.Utility;

	using UnityEngine;

	/// <summary>
	/// Splits TimeLeft into minutes, seconds and a hundredths value. For example, 75.5 gives 1, 15
	/// and 7550, and a negative time gives 0 hundredths. From 10 seconds down the text turns red
	/// and "IsAlert" is set. The alert is cleared again once time runs out or the stage is cleared.
	/// </summary>
	public class HUDTimeLimitController : MonoBehaviour
	{
		[SerializeField]
		private UIDigitsController _minute;
		[SerializeField]
		private UIDigitsController _second;
		[SerializeField]
		private UIDigitsController _oneOneHundredth;
		[SerializeField]
		private UGImageColorGroup _colorGroup;

		void Update()
		{
			var timeLeft = Singleton<GameStatus>.Instance.Result.TimeLeft;

			_minute.Value = (int)(timeLeft / 60);
			_second.Value = (int)(timeLeft % 60);

			_oneOneHundredth.Value = (int)((timeLeft > 0) ? (timeLeft * 100) : 0);

			//! タイムリミットアラートを表示する条件
			if( timeLeft <= 10 )
			{
				// 現在残り時間が規定条件を下回ったら、文字色を赤色に
				if( timeLeft <= 0 || Singleton<GameStatus>.Instance.Result.IsClear )
				{
					GetComponent<Animator>().SetBool("IsAlert", false);
				}
				else
				{
					_colorGroup.color = Color.red;
					GetComponent<Animator>().SetBool("IsAlert", true);
				}
			}
		}
	}
}
