namespace Jalraren.Lib.Login
{
	/// <summary>
	/// ログイン時に読み込むDAOの設定
	/// </summary>
	public static class TransactionSetting
	{
		// プレイヤーデータのDAO
		public static readonly string[] PlayerClassFullNames = {
			"Jalraren.Dao.UserInfoData",
			"Jalraren.Dao.UserHiScore",
		};

		// マスタデータのDAO
		public static readonly string[] MasterClassFullNames = {
			"Jalraren.Dao.FormationMaster",
		};
	}
}
