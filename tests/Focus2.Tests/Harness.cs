using System;
using System.IO;
using System.Reflection;
using Focus2.Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Focus2.Tests
{
    /// <summary>
    /// Each test plays the example's host on its own data folder, with the engine and the server stand-in fresh.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly StringWriter Log = new StringWriter();
        /// <summary>
        /// A new folder per test, so saved data never passes from one test to another.
        /// </summary>
        protected readonly string Data = Path.Combine(Path.GetTempPath(), "focus2-test-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Directory.CreateDirectory(Data);
            // Environment variables are process-wide. Together with the shared engine, this is why
            // tests run one at a time.
            Environment.SetEnvironmentVariable("FOCUS2_DATA", Data);
            Environment.SetEnvironmentVariable("SAKASHO_DATA", null);
            Environment.SetEnvironmentVariable("SAKASHO_OFFLINE", null);
            Restart();
        }

        /// <summary>Quits the app and starts it again on the same device.</summary>
        protected void Restart()
        {
            // Engine and server are reset before the singleton is cleared and Start runs, so the
            // new run sees none of the old state.
            EngineHost.Reset();
            SakashoServer.Reset();
            // プロセス内で生き続ける素のシングルトン(GameStatus)はアプリの再起動で作り直される
            typeof(Jalraren.Lib.Utility.Singleton<Jalraren.Game.GameStatus>)
                .GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)[0].SetValue(null, null);
            // The same log is kept across restarts, so Output holds the lines of every run of this
            // test.
            EngineHost.Output = Log;
            Host.Start();
        }

        protected void Play(params string[] lines)
        {
            foreach (var line in lines) Host.Do(line);
        }

        protected string Output => Log.ToString();

        public void Dispose()
        {
            EngineHost.Reset();
            SakashoServer.Reset();
            // Deletes recursively, removing everything the game saved.
            Directory.Delete(Data, true);
        }
    }
}
