// Stand-in for the TeldaRel framework: server transactions, run one at a time, and their errors.
using System;
using System.Collections;

namespace TeldaRel.Transaction
{
    public enum TransactionStatus
    {
        None,
        Requesting,
        Response,
        Error,
        Success,
        Swallowed,
    }

    public interface ITransactionObject
    {
        TransactionStatus Status { get; }
        TransactionError ErrorObj { get; }
        void Init();
        void SendRequest();
        void JudgeTimeout();
        void Swallow();
        void Finish(bool success);
    }

    /// <summary>An error reply: the API code and the server's error.</summary>
    public class TransactionError : IErrorObject
    {
        /// <summary>Turns an error into the message shown to the player.</summary>
        public static Func<TransactionError, string> ConvertErrorMessage;

        public TransactionError(string code, SakashoError error)
        {
            ErrorCode = code;
            SakashoError = error;
        }

        public string ErrorCode { get; private set; }
        public SakashoError SakashoError { get; private set; }

        public string ErrorMessage
        {
            get { return ConvertErrorMessage != null ? ConvertErrorMessage(this) : SakashoError.ToString(); }
        }

        /// <summary>No error may be passed over as a success.</summary>
        public bool CanSwallow { get { return false; } }

        /// <summary>Worth trying again when the server could not be reached or was unavailable.</summary>
        public bool CanRetry { get { return SakashoError.ResponseCode == 0 || SakashoError.ResponseCode >= 500; } }
    }

    public class TransactionOption
    {
    }

    /// <summary>The handlers a screen gives for its communication.</summary>
    public class TransactionCommunication
    {
        public TransactionCommunication(Action<TransactionOption> beginCommunication, Action<TransactionOption> endCommunication, Action<TransactionError> showError,
            Action<TransactionError, Action, Action> popRetryDialog, Action<TransactionError, Action> popSwallowDialog, Func<bool> checkReachability)
        {
        }
    }

    public static class ServerTime
    {
        /// <summary>Called when the app comes back after too long away.</summary>
        public static Action OnResumeTimeout;
    }

    public static class TransactionManager
    {
        public static Action<TransactionOption> BeginCommunication;
        public static Action<TransactionOption> EndCommunication;

        /// <summary>Queues the transaction; the queue runs one at a time.</summary>
        public static void EnqueueAndExec(ITransactionObject txn)
        {
            JobRunner runner = JobRunner.Instance;
            runner.Transactions.Enqueue(txn);
            if (runner.Transactions.Count == 1)
            {
                runner.StartCoroutine(RunQueue(runner));
            }
        }

        private static IEnumerator RunQueue(JobRunner runner)
        {
            while (runner.Transactions.Count > 0)
            {
                IEnumerator process = Process(runner.Transactions.Peek());
                while (process.MoveNext())
                {
                    yield return process.Current;
                }
                runner.Transactions.Dequeue();
            }
        }

        /// <summary>Init, send, wait for the reply, then Finish(success), between the communication handlers.</summary>
        internal static IEnumerator Process(ITransactionObject txn)
        {
            var option = new TransactionOption();
            if (BeginCommunication != null)
            {
                BeginCommunication(option);
            }
            txn.Init();
            txn.SendRequest();
            while (txn.Status == TransactionStatus.Requesting)
            {
                txn.JudgeTimeout();
                yield return null;
            }
            while (txn.Status == TransactionStatus.Response)
            {
                yield return null;
            }
            if (EndCommunication != null)
            {
                EndCommunication(option);
            }
            txn.Finish(IsSucceeded(txn));
        }

        internal static bool IsSucceeded(ITransactionObject txn)
        {
            return txn.Status == TransactionStatus.Success || txn.Status == TransactionStatus.Swallowed;
        }
    }

    /// <summary>A job running one transaction; it fails with the transaction's error.</summary>
    public class TransactionJob : AbstractJob
    {
        public TransactionJob(ITransactionObject txn, string name) : base(name)
        {
            Routine = Run(txn);
        }

        private IEnumerator Run(ITransactionObject txn)
        {
            IEnumerator process = TransactionManager.Process(txn);
            while (process.MoveNext())
            {
                yield return process.Current;
            }
            if (!TransactionManager.IsSucceeded(txn))
            {
                Fail(txn.ErrorObj);
            }
        }
    }
}
