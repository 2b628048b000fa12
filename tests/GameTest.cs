using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the game from the example host, on a save of its own, and drives it as a player would.</summary>
    public abstract class GameTest : IDisposable
    {
        readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

        protected GameTest()
        {
            Umeng.Analytics.Calls.Clear();
            Host.Start(data, true);
        }

        public void Dispose()
        {
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }

        protected static void Wait(float seconds) => Host.Wait(seconds);
        protected static object Call(string spec, string method, params object[] args) =>
            Host.Call(spec, method, args.Select(a => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture)).ToArray());
        protected static T Get<T>(string spec) => Host.Find(spec).GetComponent<T>();
        protected static int Scene => Application.loadedLevel;
        protected static Attributes Attributes => Get<Attributes>("PlayerAndEnemyAttributes");
        protected static AdsManager Ads => AdsManager.inst;

        /// <summary>Through the splash to the furthest level.</summary>
        protected static void Open() => Wait(4);

        /// <summary>Calls a GameManager method that loads a scene, and lets the load finish.</summary>
        protected static void Load(string method, params object[] args)
        {
            Call("GameManager", method, args);
            Wait(1);
        }

        protected static void Near(Vector3 expected, Vector3 actual) =>
            Assert.True(Vector3.Distance(expected, actual) < 0.01f, $"expected {expected}, got {actual}");

        protected static void Save<T>(string key, T value) => ES3.Save(key, value);
    }
}
