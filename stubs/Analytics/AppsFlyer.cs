// Stand-in for the AppsFlyer attribution SDK (global AppsFlyer class), written from the game's
// calls. No network: every event is recorded in AppsFlyer.Recorded for tests (cleared when
// the engine resets).
using System.Collections.Generic;

public class AppsFlyer
{
    /// <summary>Every event tracked, in order: its name and a copy of its values.</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> Recorded = new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        UnityEngine.EngineHost.Resetting -= Clear;
        UnityEngine.EngineHost.Resetting += Clear;
        var copy = eventValues != null ? new Dictionary<string, string>(eventValues) : new Dictionary<string, string>();
        Recorded.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, copy));
    }

    static void Clear() => Recorded.Clear();
}
