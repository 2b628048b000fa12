// Stand-in for the Umeng analytics SDK (namespace Umeng): the analytics service is not reached
// from here. Every call is appended to Calls, which a test can read, and logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static readonly List<string> Calls = new List<string>();

        internal static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("Umeng " + call);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Record($"Start {appKey} {channelId}");
        public static void SetLogEnabled(bool value) => Record($"SetLogEnabled {value}");
        public static void Event(string eventId) => Record($"Event {eventId}");
        public static void Event(string eventId, string label) => Record($"Event {eventId} {label}");
        public static void Event(string eventId, Dictionary<string, string> attributes) =>
            Record($"Event {eventId} {string.Join(",", attributes.Select(kv => kv.Key + "=" + kv.Value))}");
        /// <summary>
        /// In this stub these three calls only record their names; in the Umeng SDK they pause,
        /// resume and save the session tracking.
        /// </summary>
        public static void onPause() => Record("onPause");
        public static void onResume() => Record("onResume");
        public static void onKillProcess() => Record("onKillProcess");
    }

    public static class GA
    {
        public enum PaySource { AppStore }

        public static void Pay(double cash, PaySource source, double coin) => Analytics.Record($"Pay {cash} {source} {coin}");
        public static void Buy(string item, int amount, double price) => Analytics.Record($"Buy {item} {amount} {price}");
        public static void Use(string item, int amount, double price) => Analytics.Record($"Use {item} {amount} {price}");
        public static void StartLevel(string level) => Analytics.Record($"StartLevel {level}");
        public static void FinishLevel(string level) => Analytics.Record($"FinishLevel {level}");
        public static void FailLevel(string level) => Analytics.Record($"FailLevel {level}");
    }
}
