/*
 * Tracks one play's timer, miss count, remaining bombs and score, and works out bonuses and the
 * final total from them. Time left is stored as hundredths of a second in an XorCipherInt, so it
 * keeps two decimal places. Reset prepares a new run. IsStopBattle turns true on a clear, on a
 * return to the title, or when time runs out. The no-miss and difficulty bonuses read the shared
 * GameStatus instance.
 */
using System;
using Jalraren.Lib.Utility;

namespace Jalraren.Game
{
	public class GameResult 
	{
		#region Values
		// 残り時間ボーナス
		private const int LEFT_TIME_BONUS = 50;
		// 残りボムボーナス
		private const int BOMBS_LEFT_BONUS = 5000;
		// 難易度ボーナス
		private const int DIFFICULTY_BONUS_BASE = 1;
		// 被弾なしボーナス
		private const int NO_MISS_BONUS_NORMAL = 10000;
		private const int NO_MISS_BONUS_HARD = 30000;
		private const int NO_MISS_BONUS_NIGHTMARE = 50000;
		
		// 残り制限時間アラート扱いの時間
		private const float ALERT_TIME = 10.0f;

		// 難易度ボーナスのレバレッジ数
		private const int DIFFICULTY_BONUS_NORMAL = 0;
		private const int DIFFICULTY_BONUS_HARD = 3;
		private const int DIFFICULTY_BONUS_NIGHTMARE = 5;
		#endregion

		public GameResult()
		{
			DeadCount = new XorCipherInt(0);
			Score = new XorCipherInt(0);
			BombsLeft = new XorCipherInt(0);
		}

		#region *** プロパティ ***
		public bool IsUpdateDao
		{
			get;
			set;
		}

		/// <summary>
		/// 経過時間
		/// </summary>
		public float ElapsedTime
		{
			get;
			set;
		}
		
		/// <summary>
		/// 残り制限時間
		/// </summary>
		public float TimeLeft
		{
			get{ return _timeLeft.Value * 0.01f; }
			// The setter cuts the value down to whole hundredths, toward zero. For example, 12.345
			// is stored as 1234 and reads back as 12.34.
			set{ _timeLeft.Value = (int)(value * 100.0f); }
		}
		XorCipherInt _timeLeft = new XorCipherInt(0);
		
		/// <summary>
		/// 被弾数
		/// </summary>
		public XorCipherInt DeadCount
		{
			get;
			set;
		}
		
		/// <summary>
		/// 残りボム数
		/// </summary>
		public XorCipherInt BombsLeft
		{
			get;
			set;
		}
		
		/// <summary>
		/// スコア
		/// </summary>
		public XorCipherInt Score
		{
			get;
			set;
		}
		
		/// <summary>
		/// クリア
		/// </summary>
		public bool IsClear
		{
			get;
			set;
		}

		/// <summary>
		/// タイトルへ戻る
		/// </summary>
		public bool IsBackToTitle
		{
			get;
			set;
		}

		/// <summary>
		/// ゲームを止める
		/// </summary>
		public bool IsStopBattle
		{
			get
			{
				return IsBackToTitle || IsClear || IsTimeLimit();
			}
		}

		/// <summary>
		/// クリア時間ボーナス
		/// </summary>
		public int ClearTimeBonus
		{
			get
			{
				// 残り時間から切り捨てでボーナス取得
				int bonus = (int)Math.Floor(TimeLeft * LEFT_TIME_BONUS);
				return bonus >= 0 ? bonus : 0;
			}
		}
		
		/// <summary>
		/// 残りボムボーナス
		/// </summary>
		public int BombsLeftBonus
		{
			get
			{
				// Gives five thousand points per remaining bomb, so 3 bombs give 15000.
				return BombsLeft.Value * BOMBS_LEFT_BONUS;
			}
		}
		
		/// <summary>
		/// 被弾なしボーナス
		/// </summary>
		public int NoMissBonus
		{
			get
			{
				int bonus = 0;
				// 被弾数が0
				if(GameStatus.Instance.Result.DeadCount.Value == 0){
					// 選択された難易度によってボーナスを変える
					GameStatus.Difficulty difficulty = GameStatus.Instance.GetSelectedDifficulty();
					// Any difficulty other than Hard or Nightmare gets the Normal bonus.
					if(difficulty == GameStatus.Difficulty.Hard){
						bonus = NO_MISS_BONUS_HARD;
					}
					else if(difficulty == GameStatus.Difficulty.Nightmare){
						bonus = NO_MISS_BONUS_NIGHTMARE;
					}
					else{
						bonus = NO_MISS_BONUS_NORMAL;
					}
				}
				
				return bonus;
			}
		}
		
		/// <summary>
		/// 難易度ボーナスの割合
		/// </summary>
		public int DifficultyBonusRate
		{
			get
			{
				// 選択されている難易度によって割合を返す
				GameStatus.Difficulty difficulty = GameStatus.Instance.GetSelectedDifficulty();
				if(difficulty == GameStatus.Difficulty.Hard){
					return DIFFICULTY_BONUS_HARD;
				}
				else if(difficulty == GameStatus.Difficulty.Nightmare){
					return DIFFICULTY_BONUS_NIGHTMARE;
				}
				
				return DIFFICULTY_BONUS_NORMAL;
			}
		}
		
		/// <summary>
		/// 合計スコア
		/// </summary>
		public int TotalScore
		{
			get
			{
				// スコアとクリアボーナスから合計を算出する
				return this._calculateTotalScore();
			}
		}
		#endregion

		//===============
		// *** 関数 ***
		//===============
		#region Public Function
		/// <summary>
		/// 値の初期化
		/// </summary>
		/// <param name="timeLeft">Time left.</param>
		/// <param name="bombCount">Bomb count.</param>
		public void Reset(float timeLeft, int bombCount)
		{
			this.TimeLeft = timeLeft;
			this.ElapsedTime = 0.0f;

			// Sets the values inside the existing XorCipherInt objects instead of replacing them.
			// IsUpdateDao is left unchanged.
			this.DeadCount.Value = this.Score.Value = 0;
			
			this.BombsLeft.Value = bombCount;
			
			IsClear = false;
			IsBackToTitle = false;
		}

		/// <summary>
		/// 制限時間満了か
		/// </summary>
		/// <returns><c>true</c>, if time limit was ised, <c>false</c> otherwise.</returns>
		public bool IsTimeLimit()
		{
			return this.TimeLeft <= 0.0f;
		}
		
		/// <summary>
		/// アラートタイムか
		/// </summary>
		/// <returns><c>true</c>, if alert time was ised, <c>false</c> otherwise.</returns>
		public bool IsAlertTime()
		{
			// This is also true once time has run out, since any time at or below 10 seconds
			// counts.
			return this.TimeLeft <= ALERT_TIME;
		}
		#endregion
		
		#region Private Function
		// 集計するタイミングで呼ぶ
		private int _calculateTotalScore()
		{
			// The raw score and the three bonuses are summed before the difficulty multiplier is
			// applied, so the bonuses are scaled too.
			int totalScore = 0;
			totalScore += Score.Value;
			totalScore += ClearTimeBonus;
			totalScore += BombsLeftBonus;
			totalScore += NoMissBonus;
			// 難易度によってレバレッジを求めつつ倍率
			totalScore = (int)Math.Floor(totalScore * (1.0f + (DIFFICULTY_BONUS_BASE * 0.1f) * DifficultyBonusRate));
			
			return totalScore;
		}
		#endregion
	}
}
