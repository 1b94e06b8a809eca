/*
 * Base class for Sakasho SDK requests behind ITransactionObject. Init resets the state, and
 * SendRequest marks the request as Requesting and lets the subclass send it. The SDK's success or
 * error callback then runs Deserialize or SetSakashoError before setting Status to Success or
 * Error. Finish hands the object to the stored callback whatever the outcome.
 */
using System.Collections.Generic;
using MiniJSON;
using TeldaRel.Transaction;

namespace Jalraren.Lib.Transaction
{
    /// <summary>
    /// 通信終了時のコールバック (成功・失敗のどちらでも呼ばれる)
    /// </summary>
    public delegate void SakashoTransactionCallback(SakashoTransactionObject txnObj);

    /// <summary>
    /// Sakasho API を呼ぶトランザクションの基底クラス
    /// </summary>
    public abstract class SakashoTransactionObject : ITransactionObject
    {
        protected SakashoTransactionCallback sakashoCallback;

        public TransactionStatus Status { get; private set; }
        public TransactionError ErrorObj { get; protected set; }

        public bool IsError
        {
            get { return Status == TransactionStatus.Error; }
        }

        protected SakashoTransactionObject()
        {
        }

        /// <summary>
        /// Sakasho API にリクエストを送る
        /// </summary>
        protected abstract void SendSakashoRequest();

        /// <summary>
        /// エラー応答から ErrorObj を設定する
        /// </summary>
        protected abstract void SetSakashoError(SakashoError error);

        /// <summary>
        /// 成功応答を読み込む
        /// </summary>
        protected abstract void Deserialize(string json);

        public void Init()
        {
            // Clears any earlier error so that a reused object does not report it again.
            Status = TransactionStatus.None;
            ErrorObj = null;
        }

        public void SendRequest()
        {
            Status = TransactionStatus.Requesting;
            SendSakashoRequest();
        }

        // タイムアウトは SDK がエラーとして返すので、ここでは何もしない
        public void JudgeTimeout()
        {
        }

        public void Swallow()
        {
            // A success or error callback arriving later still overwrites this status.
            Status = TransactionStatus.Swallowed;
        }

        public void Finish(bool success)
        {
            // Skipped when no callback was given; otherwise the callback receives this object and
            // can read Status and ErrorObj.
            if (sakashoCallback != null)
            {
                sakashoCallback(this);
            }
        }

        protected void SakashoSuccessCallback(string json)
        {
            // Deserialize runs first, so if it throws, Status stays at Requesting instead of
            // becoming Success.
            Deserialize(json);
            Status = TransactionStatus.Success;
        }

        protected void SakashoErrorCallback(SakashoError error)
        {
            // ErrorObj is set before Status changes, so IsError never turns true ahead of the
            // subclass's error.
            SetSakashoError(error);
            Status = TransactionStatus.Error;
        }

        /// <summary>
        /// 応答のJSONを読む
        /// </summary>
        protected Dictionary<string, object> ParseSakashoResponseCommon(string json)
        {
            // The as cast gives null when the reply's top level is not a JSON object.
            return Json.Deserialize(json) as Dictionary<string, object>;
        }
    }
}
