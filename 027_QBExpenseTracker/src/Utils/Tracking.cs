// Stand-in for the usage-tracking service the tracker reports its events to: the events are recorded in the process
// (RecordedEvents) and written to the log; nothing is sent anywhere.
using System.Collections.Generic;
using ManagedCommon.Utils.Tracing;

namespace QBExpenseTracker.Utils
{
    public static class Tracking
    {
        private static readonly List<Constant.TrackingCode> s_recordedEvents = new List<Constant.TrackingCode>();

        /// <summary>The events tracked so far, oldest first.</summary>
        public static IList<Constant.TrackingCode> RecordedEvents
        {
            get { return s_recordedEvents; }
        }

        public static void TrackEvent(Constant.TrackingCode code)
        {
            lock (s_recordedEvents)
            {
                s_recordedEvents.Add(code);
            }
            TraceMessage.Info("Tracking event " + code);
        }
    }
}
