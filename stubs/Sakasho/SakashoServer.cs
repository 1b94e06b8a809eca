// Stand-in for the Sakasho game server: one JSON store file, replies delivered on a later frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class SakashoServer
{
    /// <summary>An error reply of the server (response code, message).</summary>
    public class Failure : Exception
    {
        public int Code { get; private set; }

        public Failure(int code, string message) : base(message)
        {
            Code = code;
        }
    }

    /// <summary>The store file: players (id = index + 1) with their data per DAO name, ranking request times.</summary>
    internal class Store
    {
        public List<Dictionary<string, string>> Players { get; set; } = new List<Dictionary<string, string>>();
        public Dictionary<string, DateTime> RankingTimes { get; set; } = new Dictionary<string, DateTime>();
    }

    private class Runner : MonoBehaviour { }

    private static Runner _runner;

    public static bool Offline { get; set; } = OfflineFromEnv();

    private static bool OfflineFromEnv()
    {
        return Environment.GetEnvironmentVariable("SAKASHO_OFFLINE") == "1";
    }

    public static void Reset()
    {
        _runner = null;
        Offline = OfflineFromEnv();
    }

    /// <summary>The hidden object that delivers the replies; made again when destroyed.</summary>
    internal static void EnsureRunner()
    {
        if (_runner == null)
        {
            var go = new GameObject("SakashoRunner");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<Runner>();
        }
    }

    public static void Call(Func<string> work, Action<string> onSuccess, Action<SakashoError> onError)
    {
        EnsureRunner();
        _runner.StartCoroutine(Run(work, onSuccess, onError));
    }

    private static IEnumerator Run(Func<string> work, Action<string> onSuccess, Action<SakashoError> onError)
    {
        yield return null;
        if (Offline)
        {
            onError?.Invoke(new SakashoError(0, "server unreachable"));
            yield break;
        }
        string reply;
        try
        {
            reply = work();
        }
        catch (Failure failure)
        {
            onError?.Invoke(new SakashoError(failure.Code, failure.Message));
            yield break;
        }
        onSuccess?.Invoke(reply);
    }

    public static int CreatePlayer()
    {
        var store = LoadStore();
        store.Players.Add(new Dictionary<string, string>());
        SaveStore(store);
        return store.Players.Count;
    }

    public static bool PlayerExists(int playerId)
    {
        return playerId >= 1 && playerId <= LoadStore().Players.Count;
    }

    public static string LoadPlayerData(int playerId, string daoName)
    {
        var store = LoadStore();
        string json = null;
        if (playerId >= 1 && playerId <= store.Players.Count)
        {
            store.Players[playerId - 1].TryGetValue(daoName, out json);
        }
        return json;
    }

    public static void SavePlayerData(int playerId, string daoName, string json)
    {
        var store = LoadStore();
        store.Players[playerId - 1][daoName] = json;
        SaveStore(store);
    }

    public static string LoadMaster(string name)
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Master", name + ".json");
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    private static string StorePath()
    {
        string dir = Environment.GetEnvironmentVariable("SAKASHO_DATA");
        if (string.IsNullOrEmpty(dir)) dir = Environment.GetEnvironmentVariable("FOCUS2_DATA");
        if (string.IsNullOrEmpty(dir)) dir = ".focus2";
        return Path.Combine(dir, "sakasho_store.json");
    }

    internal static Store LoadStore()
    {
        string path = StorePath();
        return File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
    }

    internal static void SaveStore(Store store)
    {
        string path = StorePath();
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        File.WriteAllText(path, JsonSerializer.Serialize(store));
    }
}
