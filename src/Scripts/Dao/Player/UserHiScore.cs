using System;
using System.Collections;
using TeldaRel.Transaction;

namespace Jalraren.Dao
{
	/// <summary>
	/// ハイスコアランキングデータ.
	/// </summary>
	public class UserHiScore : PlayerDaoBase<UserHiScoreEntry>
	{
		public UserHiScore(IList list) : base(list) {}
		public UserHiScore(IDictionary dict) : base(dict) {}
	}

	/// <summary>
	/// <see cref="Jalraren.Dao.UserHiScore"/> のエントリー.
	/// </summary>
	public class UserHiScoreEntry : DaoEntry, ISchemaConvertible
	{
		// ランク.
		private uint _rank;
		/// <summary>
		/// Every assignment marks the entry dirty, even when the value is unchanged, and that
		/// includes the assignments Init makes.
		/// </summary>
		public uint Rank {
			get { return _rank; }
			set {
				SetDirty();
				_rank = value;
			}
		}

		// スコア
		private uint _score;
		public uint Score {
			get { return _score; }
			set {
				SetDirty();
				_score = value;
			}
		}	

		public UserHiScoreEntry() : base() { }
		public UserHiScoreEntry(IDictionary dict) : base(dict) { }

		/// <summary>
		/// <see cref="TeldaRel.Transaction.DaoEntry"/> の初期化実装.
		/// </summary>
		/// <param name="dictionary">存在する初期化用ディクショナリ</param>
		public override void Init(IDictionary dictionary)
		{
			// リフレクションで動的にプロパティ情報を取得し値をセットする. 
			// ディクショナリで指定するキー値はプロパティ名と同じにしておくこと.
			var type = this.GetType();
			// Keys are matched to property names by reflection, case-sensitively; keys with no
			// matching property are ignored. Convert.ChangeType turns e.g. a long 1200 into uint
			// 1200; a negative value throws OverflowException.
			foreach(DictionaryEntry kvp in dictionary)
			{
				var info = type.GetProperty(kvp.Key as string);
				if(info != null) {
					info.SetValue(this, Convert.ChangeType(kvp.Value, info.PropertyType), null);
				}
			}
		}

		/// <summary>
		/// <see cref="TeldaRel.Transaction.ISchemaConvertible"/> の実装.
		/// </summary>
		/// <param name="dataSchemaVersion">Data schema version.</param>
		/// <param name="dict">Dict.</param>
		public void SchemaConvertion(string dataSchemaVersion, IDictionary dict) { }
	}
}
