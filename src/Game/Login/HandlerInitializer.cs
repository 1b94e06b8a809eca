/*
 * Installs the game's handlers into the static hooks of the transaction, server time, scene switch
 * and heap systems. Setup assigns them all, so they apply only to work that runs after it. Every
 * handler shown has an empty body, and ConvertErrorMessage always returns an empty string, so
 * these events currently trigger no action.
 */
using System;

using TeldaRel.Scene;
using TeldaRel.Transaction;

using Jalraren.Game.Manager;

namespace Jalraren.Lib.Login
{
	public static class HandlerInitializer
    {
		/// <summary>
		/// Communication settings whose only non-null hook is showError, which routes to
		/// ErrorReturnToTitle.
		/// </summary>
		public static readonly TransactionCommunication TxnCommReturnToTitleOnly = new TransactionCommunication(
                                                                                    beginCommunication: null,
                                                                                    endCommunication: null,
                                                                                    showError: ErrorReturnToTitle,
                                                                                    popRetryDialog: null,
                                                                                    popSwallowDialog: null,
                                                                                    checkReachability: null);

        public static void Setup()
        {
            ServerTime.OnResumeTimeout = ResumeTimeoutHandler;
            TransactionManager.BeginCommunication = BeginCommunication;
            TransactionManager.EndCommunication = EndCommunication;
            TransactionError.ConvertErrorMessage = ConvertErrorMessage;
			SceneSwitchManager.OnSceneSwitchComplete = SceneSwitchCompleteHandler;
			// Replaces any DAO factory already set on HeapManager.
			HeapManager.DaoFactory = new Jalraren.Dao.Focus2DaoFactory();
        }

        public static void ResumeTimeoutHandler()
        {
        }
        public static void PopSwallowDialog(TransactionError transactionError, Action OnConfirm = null)
        {
        }

        public static void PopRetryDialog(TransactionError transactionError, Action OnRetry = null, Action OnGoToTitle = null)
        {
        }

        public static void ErrorReturnToTitle(TransactionError transactionError)
        {
        }

        public static void BeginCommunication(TransactionOption transactionOption)
        {
        }

        public static void EndCommunication(TransactionOption transactionOption)
        {
        }

        /// <summary>
        /// Every error message converts to an empty string.
        /// </summary>
        public static string ConvertErrorMessage(TransactionError transactionError)
        {
            return string.Empty;
        }

		public static void SceneSwitchCompleteHandler()
		{
		}
    }
}
