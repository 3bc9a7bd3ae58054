namespace HomePageInsights.Model
{
    /// <summary>
    /// One usage event of the widgets: what happened, the filter chosen or the time the queries took.
    /// </summary>
    public class TrackingInfo
    {
        public EventType TrackingEvent { get; set; }

        public string FilterName { get; set; }

        public string TimeSpent { get; set; }
    }
}
