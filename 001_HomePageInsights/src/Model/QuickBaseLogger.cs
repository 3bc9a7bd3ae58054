// Plain stand-in for the usage-tracking service that the insights widgets report to: it keeps each event in memory, in
// the order received, and traces it; nothing is sent anywhere.
using System.Collections.Generic;
using System.Linq;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Model
{
    public static class QuickBaseLogger
    {
        private static readonly List<TrackingInfo> s_trackedEvents = new List<TrackingInfo>();

        public static void TrackInsightsUsingIpd(TrackingInfo trackingInfo)
        {
            lock (s_trackedEvents)
            {
                s_trackedEvents.Add(trackingInfo);
            }
            TraceMessage.Info(string.Format("QuickBaseLogger::TrackInsightsUsingIpd {0} {1}{2}", trackingInfo.TrackingEvent, trackingInfo.FilterName, trackingInfo.TimeSpent));
        }

        /// <summary>The events tracked so far.</summary>
        public static List<TrackingInfo> TrackedEvents
        {
            get
            {
                lock (s_trackedEvents)
                {
                    return s_trackedEvents.ToList();
                }
            }
        }
    }
}
