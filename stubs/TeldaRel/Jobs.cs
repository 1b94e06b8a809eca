// Stand-in for the TeldaRel framework: jobs (steps run frame by frame as coroutines of the hidden runner).
using System;
using System.Collections;
using System.Collections.Generic;

namespace TeldaRel
{
    public interface IErrorObject
    {
    }

    public enum JobType
    {
        Normal,
        Condition,
    }

    /// <summary>A job is an IEnumerator stepped once a frame until it is done.</summary>
    public interface IJob : IEnumerator
    {
        bool IsDone { get; }
        bool IsSuccess { get; }
        IErrorObject ErrorObj { get; }
    }

    /// <summary>A job running the steps of Routine; subclasses may override the whole of it.</summary>
    public abstract class AbstractJob : IJob
    {
        protected IEnumerator Routine;
        private bool _isBusy;
        private bool _isDone;
        private bool _isFailed;
        private IErrorObject _errorObj;

        protected AbstractJob(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
        public long StartTime { get; protected set; }
        public long EndTime { get; protected set; }

        public virtual JobType JobType { get { return JobType.Normal; } }
        public virtual bool IsBusy { get { return _isBusy; } }
        public virtual bool IsDone { get { return _isDone; } }
        public virtual bool IsSuccess { get { return _isDone && !_isFailed; } }
        public virtual IErrorObject ErrorObj { get { return _errorObj; } }
        public virtual object Current { get { return Routine.Current; } }

        public virtual bool MoveNext()
        {
            if (_isDone)
            {
                return false;
            }
            _isBusy = true;
            if (Routine.MoveNext())
            {
                return true;
            }
            _isBusy = false;
            _isDone = true;
            return false;
        }

        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        /// <summary>Marks the job failed; it ends as done but not successful.</summary>
        protected void Fail(IErrorObject errorObj)
        {
            _isFailed = true;
            _errorObj = errorObj;
        }

        protected virtual void OnStart(object sender, NotifyEventArgs<long> args)
        {
        }

        protected virtual void OnEnd(object sender, NotifyEventArgs<long> args)
        {
        }
    }

    public class Job : AbstractJob
    {
        public Job(IEnumerator routine, string name) : base(name)
        {
            Routine = routine;
        }

        public Job(Action action, string name) : base(name)
        {
            Routine = Once(action);
        }

        private static IEnumerator Once(Action action)
        {
            action();
            yield break;
        }
    }

    /// <summary>Runs its jobs in order and stops at the first one that fails, keeping its error.</summary>
    public class SerializeJob : AbstractJob
    {
        private readonly List<IJob> _jobs = new List<IJob>();

        public SerializeJob(string name) : base(name)
        {
            Routine = RunJobs();
        }

        public void AddJob(IJob job)
        {
            _jobs.Add(job);
        }

        private IEnumerator RunJobs()
        {
            for (int i = 0; i < _jobs.Count; i++)
            {
                IJob job = _jobs[i];
                while (job.MoveNext())
                {
                    yield return job.Current;
                }
                if (!job.IsSuccess)
                {
                    Fail(job.ErrorObj);
                    yield break;
                }
            }
        }
    }

    /// <summary>Calls its function and stays busy while the result (when it is an IEnumerator) still runs.</summary>
    public class AsyncJob<T> : AbstractJob
    {
        private readonly Func<T> _func;

        public AsyncJob(Func<T> func, string name) : base(name)
        {
            _func = func;
            Routine = Wait();
        }

        public T AsyncResult { get; private set; }

        private IEnumerator Wait()
        {
            AsyncResult = _func();
            var waitObject = AsyncResult as IEnumerator;
            while (waitObject != null && waitObject.MoveNext())
            {
                yield return null;
            }
        }
    }

    /// <summary>Done once the job it waits for is done, whether that succeeded or not.</summary>
    public class WaitJob : AbstractJob
    {
        public WaitJob(IJob job, string name) : base(name)
        {
            Routine = WaitFor(job);
        }

        private static IEnumerator WaitFor(IJob job)
        {
            while (!job.IsDone)
            {
                yield return null;
            }
        }
    }

    public static class JobManager
    {
        public static void Run(IJob job)
        {
            JobRunner.Instance.StartCoroutine(job);
        }
    }
}
