using System.Collections.Generic;

namespace ManagedCommon.Utils.Tracking
{
    /// <summary>
    /// The usage-tracking service's queue: a feature's action with its properties, handed to the host, which sends it.
    /// </summary>
    public static class TrinityTracker
    {
        public static void AddTrackingTask(string feature, string action, Dictionary<string, string> properties)
        {
            ProxyToQb.SendToHost(string.Format("TrackingTask {0} {1} {2}", feature, action, properties.ToJsonString()));
        }
    }
}
