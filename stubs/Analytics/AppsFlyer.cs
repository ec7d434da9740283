// Stand-in for the AppsFlyer attribution SDK (global AppsFlyer class), written from the game's
// calls. No network: the events go nowhere.
using System.Collections.Generic;

public class AppsFlyer
{
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
    }
}
