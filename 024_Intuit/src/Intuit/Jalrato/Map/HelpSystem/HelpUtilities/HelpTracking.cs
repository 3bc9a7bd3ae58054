using System.Collections.Generic;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Logging;

namespace Intuit.Jalrato.Map.HelpSystem.HelpUtilities.TelemetryProviders
{
    /// <summary>
    /// Usage tracking of the help system. The tracking service is not here: each event is recorded in the process
    /// (RecordedEvents, as <c>name attributes</c>) and written to the log.
    /// </summary>
    public class HelpTracking
    {
        private readonly List<string> mRecordedEvents = new List<string>();

        public static HelpTracking TrackingInstance { get; } = new HelpTracking();

        /// <summary>The events tracked so far, oldest first (a copy).</summary>
        public List<string> RecordedEvents
        {
            get
            {
                lock (mRecordedEvents)
                {
                    return new List<string>(mRecordedEvents);
                }
            }
        }

        public void DoTracking(string eventName, string attributes)
        {
            lock (mRecordedEvents)
            {
                mRecordedEvents.Add(eventName + " " + attributes);
            }
            HelpLog.LogInfo("Tracking " + eventName + " " + attributes);
        }
    }
}
