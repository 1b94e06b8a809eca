// Stand-in for the TeldaRel framework: DAOs (tables of entries) and the HeapManager that loads and saves them on the Sakasho server.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace TeldaRel.Transaction
{
    public interface ISchemaConvertible
    {
        void SchemaConvertion(string dataSchemaVersion, IDictionary dict);
    }

    public interface IDaoFactory
    {
        Dao CreateDao(string daoName, IList list);
        Dao CreateDao(string daoName, IDictionary dict);
    }

    /// <summary>One row of a DAO.</summary>
    public abstract class DaoEntry
    {
        private bool _isDirty;

        protected DaoEntry()
        {
        }

        /// <summary>An entry read from stored data: not dirty.</summary>
        protected DaoEntry(IDictionary dict)
        {
            Init(dict);
            _isDirty = false;
        }

        public uint ID { get; protected set; }

        /// <summary>Changed since it was loaded or last saved.</summary>
        public bool IsDirty { get { return _isDirty; } }

        public abstract void Init(IDictionary dict);

        /// <summary>The public settable properties by name.</summary>
        public virtual IDictionary ToDict()
        {
            var dict = new Dictionary<string, object>();
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.CanWrite)
                {
                    dict[property.Name] = property.GetValue(this, null);
                }
            }
            return dict;
        }

        protected void SetDirty()
        {
            _isDirty = true;
        }

        internal void ClearDirty()
        {
            _isDirty = false;
        }
    }

    /// <summary>A table of entries; built from a list of entry dictionaries, or a dictionary whose values are entry dictionaries.</summary>
    public abstract class Dao
    {
        internal abstract IEnumerable<DaoEntry> AllEntries { get; }

        internal static List<TEntry> CreateEntries<TEntry>(IEnumerable dicts) where TEntry : DaoEntry
        {
            return dicts.Cast<IDictionary>().Select(dict => (TEntry)Activator.CreateInstance(typeof(TEntry), dict)).ToList();
        }
    }

    /// <summary>Game data from the server, read only.</summary>
    public abstract class MasterDaoBase<TEntry> : Dao where TEntry : DaoEntry
    {
        protected MasterDaoBase(IList list)
        {
            Entries = CreateEntries<TEntry>(list);
        }

        protected MasterDaoBase(IDictionary dict)
        {
            Entries = CreateEntries<TEntry>(dict.Values);
        }

        public List<TEntry> Entries { get; private set; }

        internal override IEnumerable<DaoEntry> AllEntries { get { return Entries; } }
    }

    /// <summary>The player's own data, saved back to the server.</summary>
    public abstract class PlayerDaoBase<TEntry> : Dao where TEntry : DaoEntry
    {
        protected PlayerDaoBase(IList list)
        {
            Entries = CreateEntries<TEntry>(list);
        }

        protected PlayerDaoBase(IDictionary dict)
        {
            Entries = CreateEntries<TEntry>(dict.Values);
        }

        public List<TEntry> Entries { get; private set; }

        internal override IEnumerable<DaoEntry> AllEntries { get { return Entries; } }
    }

    /// <summary>Holds the loaded DAOs: loads them from the Sakasho server through the DaoFactory, saves the dirty player ones.</summary>
    public static class HeapManager
    {
        private static readonly Dictionary<string, Dao> _playerDaos = new Dictionary<string, Dao>();
        private static readonly Dictionary<string, Dao> _masterDaos = new Dictionary<string, Dao>();

        public static IDaoFactory DaoFactory { get; set; }

        /// <summary>Loads the player's DAOs (class full names); one with no stored data yet is empty.</summary>
        public static IJob CreateLoadPlayerDataJob(string[] classFullNames, string name)
        {
            return CreateLoadJob(classFullNames, name, _playerDaos, daoName => SakashoServer.LoadPlayerData(SakashoLoginSetting.PlayerId, daoName));
        }

        public static IJob CreateGetMastersJob(string[] classFullNames, string name)
        {
            return CreateLoadJob(classFullNames, name, _masterDaos, SakashoServer.LoadMaster);
        }

        public static T GetPlayerDao<T>() where T : Dao
        {
            Dao dao;
            return _playerDaos.TryGetValue(typeof(T).Name, out dao) ? dao as T : null;
        }

        public static T GetMasterDao<T>() where T : Dao
        {
            Dao dao;
            return _masterDaos.TryGetValue(typeof(T).Name, out dao) ? dao as T : null;
        }

        /// <summary>Saves each player DAO that has a dirty entry (all its entries as a JSON array); polled through IsDone/IsSuccess.</summary>
        public static IJob UpdateDirtyDao()
        {
            var dirty = _playerDaos.Where(pair => pair.Value.AllEntries.Any(entry => entry.IsDirty)).ToList();
            var texts = dirty.ToDictionary(pair => pair.Key, pair => JsonSerializer.Serialize(pair.Value.AllEntries.Select(entry => entry.ToDict()).ToList()));
            var job = new ServerJob("UpdateDirtyDao", () =>
            {
                foreach (var text in texts)
                {
                    SakashoServer.SavePlayerData(SakashoLoginSetting.PlayerId, text.Key, text.Value);
                }
            }, () =>
            {
                foreach (var pair in dirty)
                {
                    foreach (DaoEntry entry in pair.Value.AllEntries)
                    {
                        entry.ClearDirty();
                    }
                }
            });
            JobManager.Run(job);
            return job;
        }

        private static IJob CreateLoadJob(string[] classFullNames, string name, Dictionary<string, Dao> daos, Func<string, string> load)
        {
            var texts = new Dictionary<string, string>();
            return new ServerJob(name, () =>
            {
                foreach (string fullName in classFullNames)
                {
                    string daoName = fullName.Substring(fullName.LastIndexOf('.') + 1);
                    texts[daoName] = load(daoName);
                }
            }, () =>
            {
                foreach (var text in texts)
                {
                    IList list = text.Value == null ? new List<object>() : (IList)MiniJSON.Json.Deserialize(text.Value);
                    daos[text.Key] = DaoFactory.CreateDao(text.Key, list);
                }
            });
        }

        /// <summary>A job doing its work on the server and its follow-up on the reply; fails with the server's error.</summary>
        private class ServerJob : AbstractJob
        {
            public ServerJob(string name, Action work, Action onSuccess) : base(name)
            {
                Routine = Call(work, onSuccess);
            }

            private IEnumerator Call(Action work, Action onSuccess)
            {
                bool answered = false;
                SakashoServer.Call(() => { work(); return "{}"; }, reply =>
                {
                    answered = true;
                    onSuccess();
                }, error =>
                {
                    answered = true;
                    Fail(new TransactionError(Name, error));
                });
                while (!answered)
                {
                    yield return null;
                }
            }
        }
    }
}
