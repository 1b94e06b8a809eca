using System;
using System.Collections;
using System.Collections.Generic;
using TeldaRel.Transaction;
using UnityEngine.Scripting;

namespace Jalraren.Dao
{
	using Dao = TeldaRel.Transaction.Dao;

	/// <summary>
	/// Focus2専用のIDaoFactory実装.
	/// </summary>
	public class Focus2DaoFactory : IDaoFactory
	{
		/// <summary>
		/// リスト形式のコンストラクタ.
		/// </summary>
		[Preserve]
		private static readonly IDictionary<string, Func<IList, Dao>> listConstructorMap = new Dictionary<string, Func<IList, Dao>> {
			{"FormationMaster", CreateFormationMaster},
			{"UserInfoData", CreateUserInfoData},
			{"UserHiScore", CreateUserHiScore},
		};

		/// <summary>
		/// ディクショナリ形式のコンストラクタ.
		/// </summary>
		[Preserve]
		private static readonly IDictionary<string, Func<IDictionary, Dao>> dictConstructorMap = new Dictionary<string, Func<IDictionary, Dao>> {
			{"FormationMaster", CreateFormationMaster},
			{"UserInfoData", CreateUserInfoData},
			{"UserHiScore", CreateUserHiScore},
		};

		/// <summary>
		/// Holds no state; both maps are static. Each entry names a private creator, and the map's
		/// delegate type picks the IList or IDictionary overload. [Preserve] keeps Unity's code
		/// stripping from removing members reached only through these delegates.
		/// </summary>
		public Focus2DaoFactory() {}

		#region リストからのコンストラクタ初期化
		/// <summary>
		/// <see cref="Jalraren.Dao.FormationMaster"/> の返却.
		/// </summary>
		/// <param name="list">Store data list.</param>
		[Preserve]
		private static Dao CreateFormationMaster(IList list) { return new FormationMaster(list); }
		/// <summary>
		/// <see cref="Jalraren.Dao.UserInfoData"/> の返却.
		/// </summary>
		/// <param name="list">Store data list.</param>
		[Preserve]
		private static Dao CreateUserInfoData(IList list) { return new UserInfoData(list); }
		/// <summary>
		/// <see cref="Jalraren.Dao.UserHiScore"/> の返却.
		/// </summary>
		/// <param name="list">Store data list.</param>
		[Preserve]
		private static Dao CreateUserHiScore(IList list) { return new UserHiScore(list); }
		#endregion
		#region ディクショナリからのコンストラクタ初期化
		/// <summary>
		/// <see cref="Jalraren.Dao.FormationMaster"/> の返却.
		/// </summary>
		/// <param name="dict">Store data dictionary.</param>
		[Preserve]
		private static Dao CreateFormationMaster(IDictionary dict) { return new FormationMaster(dict); }
		/// <summary>
		/// <see cref="Jalraren.Dao.UserInfoData"/> の返却.
		/// </summary>
		/// <param name="dict">Store data dictionary.</param>
		[Preserve]
		private static Dao CreateUserInfoData(IDictionary dict) { return new UserInfoData(dict); }
		/// <summary>
		/// <see cref="Jalraren.Dao.UserHiScore"/> の返却.
		/// </summary>
		/// <param name="dict">Store data dictionary.</param>
		[Preserve]
		private static Dao CreateUserHiScore(IDictionary dict) { return new UserHiScore(dict); }
		#endregion

		/// <summary>
		/// IDaoFactory.CreateDao() のリスト版.
		/// </summary>
		/// <returns>The dao.</returns>
		/// <param name="daoName">Dao name.</param>
		/// <param name="list">List.</param>
		[Preserve]
		public Dao CreateDao(string daoName, IList list)
		{
			// The name is matched case-sensitively. A null name makes ContainsKey throw
			// ArgumentNullException before the throw below is reached.
			if(listConstructorMap.ContainsKey(daoName)) {
				return (listConstructorMap[daoName])(list);
			}
			// Any unlisted name ends here, so a new DAO type must be added to both maps to work
			// with either input form.
			throw new Exception("DAO factory not found.");
		}

		/// <summary>
		/// IDaoFactory.CreateDao() のディクショナリ版.
		/// </summary>
		/// <returns>The dao.</returns>
		/// <param name="daoName">Dao name.</param>
		/// <param name="dict">Dictionary.</param>
		[Preserve]
		public Dao CreateDao(string daoName, IDictionary dict)
		{
			// Same lookup against the dictionary map; it fails on its own if the two maps ever
			// list different names.
			if(dictConstructorMap.ContainsKey(daoName)) {
				return (dictConstructorMap[daoName])(dict);
			}
			throw new Exception("DAO factory not found.");
		}
	}
}
