/*
 * Filters the formation master by difficulty and returns the matches in ascending ID order.
 */
using System.Collections.Generic;
using TeldaRel.Transaction;
using Jalraren.Dao;

namespace Jalraren.Service
{
	/// <summary>
	/// 敵配置マスタを扱うサービス.
	/// </summary>
	public class FormationService
	{
		/// <summary>
		/// 難易度の敵配置をID順に返す.
		/// </summary>
		/// <param name="difficulty">難易度 (1:Normal 2:Hard 3:Nightmare)</param>
		public IEnumerable<FormationMasterEntry> GetFormationByDifficulty(int difficulty)
		{
			var formations = new List<FormationMasterEntry>();
			// A new list is built on each call, so an unknown difficulty yields an empty list
			// rather than null.
			foreach(var entry in HeapManager.GetMasterDao<FormationMaster>().Entries) {
				if(entry.Difficulty == difficulty) {
					formations.Add(entry);
				}
			}
			formations.Sort((a, b) => a.ID.CompareTo(b.ID));
			return formations;
		}
	}
}
