/*
 * Asks the server for the status of the player on this device and stores the returned player_id in
 * SakashoLoginSetting.PlayerId; a failure is kept as a TransactionError tagged GET_PLAYER_STATUS.
 */
using System;
using TeldaRel.Transaction;
using Jalraren.Lib.Transaction;

namespace Jalraren.Lib.Login
{
	/// <summary>
	/// 端末のプレイヤーがサーバーに存在するかを取得する
	/// </summary>
	public class SakashoGetPlayerStatus : SakashoTransactionObject
	{
		public SakashoGetPlayerStatus(SakashoTransactionCallback sakashoCallback) : base()
		{
			this.sakashoCallback = sakashoCallback;
		}

		protected override void SendSakashoRequest()
		{
			SakashoPlayer.GetPlayerStatus(SakashoSuccessCallback, SakashoErrorCallback);
		}

		protected override void SetSakashoError(SakashoError error)
		{
			// The GET_PLAYER_STATUS tag separates this error from the CREATE_PLAYER error of
			// SakashoCreatePlayer.
			ErrorObj = new TransactionError(SakashoApiCode.GET_PLAYER_STATUS, error);
		}

		protected override void Deserialize(string json)
		{
			var data = base.ParseSakashoResponseCommon(json);

			// サーバーにプレイヤーが居なければ0になり、続くジョブでプレイヤーを作成する
			SakashoLoginSetting.PlayerId = Convert.ToInt32(data["player_id"]);
		}
	}
}
