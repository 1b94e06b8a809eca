using System;
using System.Collections;
using TeldaRel.Transaction;

namespace Jalraren.Dao
{
	/// <summary>
	/// プレイヤーの基本情報データ.
	/// </summary>
	public class UserInfoData : PlayerDaoBase<UserInfoDataEntry>
	{
		public UserInfoData(IList list) : base(list) {}
		public UserInfoData(IDictionary dict) : base(dict) {}
	}

	/// <summary>
	/// <see cref="Jalraren.Dao.UserInfoData"/> のエントリー.
	/// </summary>
	public class UserInfoDataEntry : DaoEntry, ISchemaConvertible
	{
		// ベストスコア
		private uint _bestScore;
		/// <summary>
		/// Setting BestScore always marks the entry dirty, including when Init fills it from data.
		/// </summary>
		public uint BestScore {
			get { return _bestScore; }
			set {
				SetDirty();
				_bestScore = value;
			}
		}	

		public UserInfoDataEntry() : base() { }
		public UserInfoDataEntry(IDictionary dict) : base(dict) { }

		/// <summary>
		/// <see cref="TeldaRel.Transaction.DaoEntry"/> の初期化実装.
		/// </summary>
		/// <param name="dictionary">存在する初期化用ディクショナリ</param>
		public override void Init(IDictionary dictionary)
		{
			// リフレクションで動的にプロパティ情報を取得し値をセットする. 
			// ディクショナリで指定するキー値はプロパティ名と同じにしておくこと.
			var type = this.GetType();
			// Keys that name no public property are skipped; properties declared on the base type
			// match too. Because BestScore is uint, a null or negative value makes
			// Convert.ChangeType throw.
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
