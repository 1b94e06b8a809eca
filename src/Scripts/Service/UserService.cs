/*
 * Keeps the player's five best scores and best score in the player data, padding missing entries
 * on each access. TryUpdateHighScore inserts a score and TryGetNewRank finds its rank again; only
 * ResetData saves anything itself.
 */
using System.Collections.Generic;
using TeldaRel.Transaction;
using Jalraren.Dao;

namespace Jalraren.Service
{
	/// <summary>
	/// ユーザーの自己記録(ハイスコア上位5件とベストスコア)を扱うサービス.
	/// </summary>
	public class UserService
	{
		// 記録するハイスコアの件数.
		private const int RANKING_NUM = 5;

		/// <summary>
		/// 自己記録のスコア. 1位から順に5件、記録が無ければ0.
		/// </summary>
		public uint[] MyRanking
		{
			get {
				// _getHiScoreEntries pads the list to five entries, so entries[i] exists for every
				// i here.
				var entries = _getHiScoreEntries();
				var scores = new uint[RANKING_NUM];
				for(int i = 0; i < RANKING_NUM; i++) {
					scores[i] = entries[i].Score;
				}
				return scores;
			}
		}

		/// <summary>
		/// スコアが5位以内に入れば記録し、ベストスコアも更新する. 保存はしない.
		/// </summary>
		/// <returns>入った順位(1～5). 入らなければnull.</returns>
		/// <param name="score">スコア</param>
		public int? TryUpdateHighScore(uint score)
		{
			var entries = _getHiScoreEntries();

			// 同点の記録がある場合はその下に入れる.
			int index = entries.FindIndex(x => x.Score < score);
			// Example: with [900, 500, 500, 0, 0], a new 500 first beats index 3 and ranks 4th; 0
			// beats nothing, so null is returned.
			if(index < 0) {
				return null;
			}

			// Shifting from the bottom up overwrites the 5th score first, so it drops out:
			// inserting 500 at index 3 gives [900, 500, 500, 500, 0].
			for(int i = RANKING_NUM - 1; i > index; i--) {
				entries[i].Score = entries[i - 1].Score;
			}
			entries[index].Score = score;

			var userInfo = _getUserInfo();
			// BestScore only ever grows here.
			if(score > userInfo.BestScore) {
				userInfo.BestScore = score;
			}

			return index + 1;
		}

		/// <summary>
		/// 記録済み(保存に失敗したもの)のスコアの順位を返す.
		/// </summary>
		/// <returns>順位(1～5). 無ければnull.</returns>
		/// <param name="score">スコア</param>
		public int? TryGetNewRank(uint score)
		{
			// Since ties are inserted below existing equal scores, the last equal entry is the
			// newest: 500 in [900, 500, 500, 500, 0] gives rank 4.
			int index = _getHiScoreEntries().FindLastIndex(x => x.Score == score);
			if(index < 0) {
				return null;
			}
			return index + 1;
		}

		/// <summary>
		/// 自己記録とベストスコアを0に戻して保存する.
		/// </summary>
		public void ResetData()
		{
			foreach(var entry in _getHiScoreEntries()) {
				entry.Score = 0;
			}
			_getUserInfo().BestScore = 0;

			HeapManager.UpdateDirtyDao();
		}

		/// <summary>
		/// ハイスコアのエントリー(1位から順). 無ければ作成する.
		/// </summary>
		private List<UserHiScoreEntry> _getHiScoreEntries()
		{
			var entries = HeapManager.GetPlayerDao<UserHiScore>().Entries;
			while(entries.Count < RANKING_NUM) {
				var entry = new UserHiScoreEntry();
				// Padding entries get Rank equal to their position, counting from 1.
				entry.Rank = (uint)(entries.Count + 1);
				entries.Add(entry);
			}
			return entries;
		}

		/// <summary>
		/// ユーザー情報のエントリー. 無ければ作成する.
		/// </summary>
		private UserInfoDataEntry _getUserInfo()
		{
			var entries = HeapManager.GetPlayerDao<UserInfoData>().Entries;
			if(entries.Count == 0) {
				entries.Add(new UserInfoDataEntry());
			}
			// The first entry serves as the user's info.
			return entries[0];
		}
	}
}
