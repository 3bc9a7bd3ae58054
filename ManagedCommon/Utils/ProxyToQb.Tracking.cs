namespace ManagedCommon.Utils
{
    public partial class ProxyToQb
    {
        /// <summary>Reports a usage-tracking event (e.g. a ribbon button's track id) to the host.</summary>
        public void TrackEvent(string eventName)
        {
            SendToHost("TrackEvent " + eventName);
        }
    }
}
