/*
 * A shared singleton holding one GameOption and one GameResult, both created with the instance.
 * The chosen difficulty is kept in PlayerPrefs rather than in a field. GameResult's bonus
 * properties read the difficulty through GetSelectedDifficulty.
 */
using UnityEngine;
using Jalraren.Lib.Utility;

namespace Jalraren.Game
{
	/// <summary>
	/// ゲーム状態管理クラス
	/// </summary>
	[System.Serializable]
	public class GameStatus : Singleton<GameStatus>
	{
		//===============
		// *** +定数 ***
		//===============
		#region Values
		/// <summary>
		/// 難易度
		/// </summary>
		public enum Difficulty {
			Normal = 1,		/// 通常
			Hard = 2,		/// 難しい
			Nightmare = 3,	/// 悪夢
		}
		#endregion

		//=====================
		// *** メンバ変数 ***
		//=====================
		#region Members
		GameOption _gameOption = new GameOption();
		
		GameResult _result = new GameResult();
		#endregion

		//=================
		// *** プロパティ ***
		//=================
		#region Properties
		public GameOption GameOption {
			get {
				return this._gameOption;
			}
		}
		
		public GameResult Result {
			get {
				return this._result;
			}
		}
		#endregion

		//=============
		// *** 関数 ***
		//=============
		#region Public Functions
		/// <summary>
		/// 選択された難易度をメモリに保管する
		/// </summary>
		/// <param name="difficulty">Selected difficulty.</param>
		public void SetSelectedDifficulty(int difficulty)
		{
			// Any int is stored as given, and GetSelectedDifficulty casts it back unchanged, with
			// Normal returned when nothing has been stored. GameResult treats every value other
			// than Hard (2) and Nightmare (3) like Normal.
			PlayerPrefs.SetInt("Selected_Difficulty", difficulty);	// 選択された難易度
		}

		/// <summary>
		/// 保管された選択された難易度を取得する
		/// </summary>
		/// <returns>The selected difficulty.</returns>
		public Difficulty GetSelectedDifficulty()
		{
			return (Difficulty)PlayerPrefs.GetInt("Selected_Difficulty", (int)Difficulty.Normal);
		}
		#endregion
	}
}
