using System;
using System.Collections;
using System.Collections.Generic;
using TeldaRel.Transaction;
using UnityEngine;

namespace Jalraren.Dao
{
	/// <summary>
	/// 敵配置マスタデータ.
	/// </summary>
	public class FormationMaster : MasterDaoBase<FormationMasterEntry>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Jalraren.Dao.FormationMaster"/> class.
		/// </summary>
		/// <param name="list">リスト形式のデータリスト</param>
		public FormationMaster(IList list) : base(list) { }

		/// <summary>
		/// Initializes a new instance of the <see cref="Jalraren.Dao.FormationMaster"/> class.
		/// </summary>
		/// <param name="dict">ディクショナリ形式のデータリスト</param>
		public FormationMaster(IDictionary dict) : base(dict) { }
	}

	/// <summary>
	/// <see cref="Jalraren.Dao.FormationMaster"/> のエントリ.
	/// </summary>
	public class FormationMasterEntry : DaoEntry, ISchemaConvertible
	{
		/// <summary>
		/// 敵IDカラム.
		/// </summary>
		public int EnemyId { get; protected set; }

		/// <summary>
		/// 敵数カラム.
		/// </summary>
		public int EnemyNum { get; protected set; }

		/// <summary>
		/// 次のデータまでの時間.
		/// </summary>
		public float NextTime { get; protected set; }

		/// <summary>
		/// 出現までの遅延時間.
		/// </summary>
		public float MoveDelay { get; protected set; }

		/// <summary>
		/// 初期出現位置.
		/// </summary>
		public int InitialPosition { get; protected set; }

		/// <summary>
		/// 難易度カラム.
		/// </summary>
		public int Difficulty { get; protected set; }

		/// <summary>
		/// 移動パターンタイプ.
		/// </summary>
		public int MoveRootType { get; protected set; }

		/// <summary>
		/// 移動速度.
		/// </summary>
		public float MoveSpeed { get; protected set; }

		/// <summary>
		/// ターゲットタイプ.
		/// </summary>
		public int ShotTargetType { get; protected set; }

		/// <summary>
		/// ショットインターバルタイプ.
		/// </summary>
		public int ShotIntervalType { get; protected set; }

		/// <summary>
		/// ショットインターバル時間.
		/// </summary>
		public float ShotIntervalTime { get; protected set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="Jalraren.Dao.FormationMasterEntry"/> class.
		/// </summary>
		public FormationMasterEntry() : base() { }
		/// <summary>
		/// Initializes a new instance of the <see cref="Jalraren.Dao.FormationMasterEntry"/> class.
		/// </summary>
		/// <param name="dict">ディクショナリ形式のデータ</param>
		public FormationMasterEntry(IDictionary dict) : base(dict) { }

		/// <summary>
		/// <see cref="TeldaRel.Transaction.ISchemaConvertible"/> の実装.
		/// </summary>
		/// <param name="dataSchemaVersion">Data schema version.</param>
		/// <param name="dict">Dict.</param>
		public void SchemaConvertion(string dataSchemaVersion, IDictionary dict) { }
		/// <summary>
		/// データの初期化.
		/// </summary>
		/// <param name="dict">Dict.</param>
		public override void Init(IDictionary dict)
		{
			// Every key must be present: a missing key yields null and ToString throws. Values may
			// arrive as strings or numbers, since each is turned into text and parsed. ID is
			// unsigned, so a negative value fails to parse.
			ID = UInt32.Parse(dict["ID"].ToString());
			EnemyId = Int32.Parse(dict["EnemyId"].ToString());
			EnemyNum = Int32.Parse(dict["EnemyNum"].ToString());
			// Single.Parse uses the current culture, so the decimal separator in the data must
			// match it; "1.5" fails where a comma is expected.
			NextTime = Single.Parse(dict["NextTime"].ToString());
			MoveDelay = Single.Parse(dict["MoveDelay"].ToString());
			InitialPosition = Int32.Parse(dict["InitialPosition"].ToString());
			Difficulty = Int32.Parse(dict["Difficulty"].ToString());
			MoveRootType = Int32.Parse(dict["MoveRootType"].ToString());
			MoveSpeed = Single.Parse(dict["MoveSpeed"].ToString());
			ShotTargetType = Int32.Parse(dict["ShotTargetType"].ToString());
			ShotIntervalType = Int32.Parse(dict["ShotIntervalType"].ToString());
			ShotIntervalTime = Single.Parse(dict["ShotIntervalTime"].ToString());
		}

		/// <summary>
		/// dict化.
		/// </summary>
		/// <returns>The dict.</returns>
		public override IDictionary ToDict()
		{
			// Keys match those read by Init, so this output can be passed back to Init. Values
			// stay as their native types, which Init accepts because it parses their ToString
			// text. These setters call no SetDirty.
			var dict = new Dictionary<string, object>();
			dict["ID"] = ID;
			dict["EnemyId"] = EnemyId;
			dict["EnemyNum"] = EnemyNum;
			dict["NextTime"] = NextTime;
			dict["MoveDelay"] = MoveDelay;
			dict["InitialPosition"] = InitialPosition;
			dict["Difficulty"] = Difficulty;
			dict["MoveRootType"] = MoveRootType;
			dict["MoveSpeed"] = MoveSpeed;
			dict["ShotTargetType"] = ShotTargetType;
			dict["ShotIntervalType"] = ShotIntervalType;
			dict["ShotIntervalTime"] = ShotIntervalTime;
			return dict;
		}
	}
}
