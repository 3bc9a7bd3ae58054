namespace QBFormNavBar.Model
{
    /// <summary>The host's approval history of a transaction (JSON): its entries, oldest first; null when it has none.</summary>
    public class EventTrailRootData
    {
        public EventTrailData[] EventTrailData { get; set; }
    }

    /// <summary>One approval step: who, when (UTC, "yyyyMMddHHmmss.fff"), what was done and the comments.</summary>
    public class EventTrailData
    {
        public string UserName { get; set; }
        public string TimeStamp { get; set; }
        public string Action_taken { get; set; }
        public string Comments { get; set; }
    }
}
