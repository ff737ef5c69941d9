/*
 * Base for the analytics trackers. It holds the id of the shared analytics data packet and
 * forwards events to Analytics.AnalyticsBackEnd.Send; the name-only overload sends null as the
 * event data.
 */
using System.Collections.Generic;
using UnityEngine;
using Fenralor.Utils.Services;

namespace Game
{
    public abstract class BaseAnalyticsTrackerService : IService
    {
        public const string ANALYTICS_DATA_PACKET_ID = "analyticsData";

        protected BaseAnalyticsTrackerService()
        {
        }

        protected void SendEvent(string eventName, bool forcePush = false)
        {
            SendEvent(eventName, null, forcePush);
        }

        protected void SendEvent(string eventName, Dictionary<string, object> eventData, bool forcePush = false)
        {
            Analytics.AnalyticsBackEnd.Send(eventName, eventData, forcePush);
        }
    }
}
