// Stand-in for the TeldaRel framework: singletons, the game behaviour base, notify events and the hidden runner.
using System;
using System.Collections.Generic;
using TeldaRel.Transaction;
using UnityEngine;

namespace TeldaRel
{
    /// <summary>A component made on the first Instance and kept across scene loads; made again once destroyed.</summary>
    public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
            }
        }
    }

    /// <summary>The base of the game's screen behaviours.</summary>
    public class GameBehaviour : MonoBehaviour
    {
    }

    public class NotifyEventArgs<T> : EventArgs
    {
        public NotifyEventArgs(T value)
        {
        }
    }

    public delegate void NotifyEventHandler<T>(object sender, NotifyEventArgs<T> args);

    /// <summary>The hidden object running jobs, transactions and scene switches; its state goes with it when destroyed.</summary>
    internal class JobRunner : Singleton<JobRunner>
    {
        internal readonly Queue<ITransactionObject> Transactions = new Queue<ITransactionObject>();
        internal bool IsSceneSwitching;
    }
}
