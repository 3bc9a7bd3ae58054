using System.Collections.Generic;

namespace OnlineBackup.Utilities
{
    /// <summary>
    /// Usage tracking of the online backup. The tracking service is not here: the events are recorded in the process
    /// (Events) and the log.
    /// </summary>
    public static class OmnitureTracking
    {
        public enum AccessPoint
        {
            HelpSelectOtherFolders
        }

        /// <summary>The events tracked so far, "name: value".</summary>
        public static readonly List<string> Events = new List<string>();

        public static void trackEvent(string eventName, string value, string detail)
        {
            Record(eventName + ": " + value + (string.IsNullOrEmpty(detail) ? "" : " (" + detail + ")"));
        }

        public static void track(AccessPoint accessPoint)
        {
            Record("AccessPoint: " + accessPoint);
        }

        private static void Record(string text)
        {
            lock (Events)
            {
                Events.Add(text);
            }
            Logger.WriteToLog("Tracked {0}", text, Logger.OLBULogLevel.INFO);
        }
    }
}
