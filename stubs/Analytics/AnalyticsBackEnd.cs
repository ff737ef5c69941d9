// Stand-in for the analytics back end the game's trackers send their events to: it can't be reached here, so it
// logs each event it is sent, with its data, and whether it was to be pushed at once.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
    public static class AnalyticsBackEnd
    {
        public static void Send(string eventName, Dictionary<string, object> eventData, bool forcePush)
        {
            string data = eventData == null ? "" : " " + string.Join(" ", eventData.Select(entry => entry.Key + "=" + entry.Value));
            Debug.Log("[Analytics] " + eventName + data + (forcePush ? " (pushed)" : ""));
        }
    }
}
