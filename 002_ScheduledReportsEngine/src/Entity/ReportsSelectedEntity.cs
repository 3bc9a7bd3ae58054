namespace ScheduledReports.Engine.Entity
{
    /// <summary>
    /// A report chosen into a reports group (ReportsGroupEntity.ReportList).
    /// </summary>
    public class ReportsSelectedEntity
    {
    }
}
