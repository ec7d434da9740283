// Stand-in for the Umeng analytics SDK (Umeng: Analytics, GA), written from the game's calls. No
// network: every call is recorded in Umeng.Analytics.Recorded ("Method arg, arg...") for tests,
// cleared when the engine resets.
using System.Collections.Generic;
using System.Linq;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>Every call made, in order, as "Method arg1, arg2".</summary>
        public static readonly List<string> Recorded = new List<string>();

        internal static void Record(string method, params object[] args)
        {
            UnityEngine.EngineHost.Resetting -= Clear;
            UnityEngine.EngineHost.Resetting += Clear;
            Recorded.Add(args.Length == 0 ? method : method + " " + string.Join(", ", args.Select(Format)));
        }

        static void Clear()
        {
            Recorded.Clear();
        }

        static string Format(object a)
            => a is IDictionary<string, string> d ? "{" + string.Join(", ", d.Select(kv => kv.Key + ": " + kv.Value)) + "}" : a?.ToString() ?? "null";

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) => Record("StartWithAppKeyAndChannelId", appKey, channelId);

        public static void SetLogEnabled(bool value) => Record("SetLogEnabled", value);

        public static void Event(string eventId) => Record("Event", eventId);

        public static void Event(string eventId, string label) => Record("Event", eventId, label);

        public static void Event(string eventId, Dictionary<string, string> attributes) => Record("Event", eventId, attributes);

        public static void onPause() => Record("onPause");

        public static void onResume() => Record("onResume");

        public static void onKillProcess() => Record("onKillProcess");
    }

    public class GA : Analytics
    {
        public static void StartLevel(string level) => Record("StartLevel", level);

        public static void FinishLevel(string level) => Record("FinishLevel", level);

        public static void SetUserLevel(int level) => Record("SetUserLevel", level);

        public static void Buy(string item, int amount, double price) => Record("Buy", item, amount, price);
    }
}
