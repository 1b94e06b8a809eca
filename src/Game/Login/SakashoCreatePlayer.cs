/*
 * Asks the server to create a player and, when the response arrives, stores its player_id in
 * SakashoLoginSetting.PlayerId; a failure is kept as a TransactionError tagged CREATE_PLAYER.
 */
using System;
using TeldaRel.Transaction;
using Jalraren.Lib.Transaction;

namespace Jalraren.Lib.Login
{
	/// <summary>
	/// プレイヤーを新規作成し、そのIDを端末に保存する
	/// </summary>
	public class SakashoCreatePlayer : SakashoTransactionObject
	{
		public SakashoCreatePlayer(SakashoTransactionCallback sakashoCallback) : base()
		{
			this.sakashoCallback = sakashoCallback;
		}

		protected override void SendSakashoRequest()
		{
			SakashoPlayer.CreatePlayer(SakashoSuccessCallback, SakashoErrorCallback);
		}

		protected override void SetSakashoError(SakashoError error)
		{
			ErrorObj = new TransactionError(SakashoApiCode.CREATE_PLAYER, error);
		}

		protected override void Deserialize(string json)
		{
			var data = base.ParseSakashoResponseCommon(json);

			// Convert.ToInt32 accepts the boxed number whatever its type, and throws
			// OverflowException for values outside int range.
			SakashoLoginSetting.PlayerId = Convert.ToInt32(data["player_id"]);
		}
	}
}
