/*
 * Runs one transaction as a job, optionally gated by a condition, stepping it a frame at a time.
 * MoveNext drives the Process iterator, marks start and end times, and fires OnStart once and
 * OnEnd on completion. Process initializes, sends, polls for timeout, waits out the response, then
 * finishes the transaction. A failure is exposed through ConditionJobError.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using TeldaRel;
using TeldaRel.Transaction;
using Jalraren.Lib;

namespace Jalraren.Lib.Login
{
	/// <summary>
	/// Adapts a TransactionError to IErrorObject by forwarding its code and message.
	/// </summary>
	public class ConditionJobError : IErrorObject
	{
		private TransactionError transactionError;

		public ConditionJobError(TransactionError transactionError)
		{
			this.transactionError = transactionError;
		}

		public string ErrorCode 
		{
			get
			{
				return transactionError.ErrorCode;	
			}
		}

		public string ErrorMessage 
		{
			get
			{
				return transactionError.ErrorMessage;	
			}
		}
	}
	
	public class ConditionJob : AbstractJob
	{
		private IEnumerator internalIterator;
		private IErrorObject errorObj = null;

		private bool isBusy = false;
		private bool isDone = false;

		public ConditionJob(ITransactionObject txnObj, string name = "Anonymous", Func<bool> condition = null) : base(name)
		{
			// Only builds the iterator; no step of Process runs until MoveNext is first called.
			internalIterator = Process(txnObj, condition);
		}

		public override JobType JobType 
		{
			get
			{
				return JobType.Condition;
			}
		}

		public override bool IsBusy 
		{
			get
			{
				return this.isBusy;
			}
		}

		public override bool IsDone 
		{
			get
			{
				return this.isDone;
			}
		}

		public override bool IsSuccess
		{
			get
			{
				// A job that is not yet done never reports success, even with no error.
				return (IsDone == true && errorObj == null) ? true : false;
			}
		}

		public override IErrorObject ErrorObj 
		{
			get
			{
				return errorObj;
			}
		}

		public override object Current 
		{
			get
			{
				return internalIterator.Current;
			}
		}

		public override bool MoveNext ()
		{
			// isBusy is never reset, so OnStart fires only on the first call.
			if (IsBusy == false)
			{
				StartTime = (long)(Time.realtimeSinceStartup * 1000f);
				OnStart(this, new NotifyEventArgs<long>(StartTime));
			}

			isBusy = true;
			isDone = !(internalIterator.MoveNext());

			if (IsDone == true)
			{
				EndTime = (long)(Time.realtimeSinceStartup * 1000f);
				OnEnd(this, new NotifyEventArgs<long>(EndTime));
			}

			return !IsDone;
		}

		private IEnumerator Process(ITransactionObject txnObj, Func<bool> condition) 
		{
			// The condition is evaluated once; false ends the job with no request and no error, so
			// it counts as a success.
			if (condition != null) {
				if (condition() == false)
				{
					yield break;
				}
				yield return null;
			}

			txnObj.Init();
			yield return null;
			txnObj.SendRequest();
			yield return null;

			// Timeout checks run once per frame while the request is outstanding.
			while (txnObj.Status == TransactionStatus.Requesting) 
			{
				txnObj.JudgeTimeout();
				yield return null;
			}

			while (txnObj.Status == TransactionStatus.Response) 
			{
				yield return null;
			}

			if (txnObj.Status == TransactionStatus.Error)
			{
				if (txnObj.ErrorObj.CanSwallow == true)
				{
					txnObj.Swallow();
				}
				else if (txnObj.ErrorObj.CanRetry == true)
				{
				}
			}

			if ( (txnObj.Status == TransactionStatus.Success) ||
				 (txnObj.Status == TransactionStatus.Swallowed))
			{
				txnObj.Finish(true);
			}
			else
			{
				txnObj.Finish(false);
				// One more frame passes before errorObj is set, so IsDone and a non-null ErrorObj
				// become visible on the same step.
				yield return null;
				errorObj = new ConditionJobError(txnObj.ErrorObj);
			}
		}
	}
}
