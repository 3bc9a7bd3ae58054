using System;

namespace ScheduledReports.Engine
{
    /// <summary>
    /// One memorized report of a scheduled report and the outcome of its last run; Id -1 until it is stored.
    /// </summary>
    public class ReportsExecutionEntity
    {
        public enum StatusCode
        {
            Idle,
            Success,
            Fail
        }

        public enum ErrorCode
        {
            None
        }

        public ReportsExecutionEntity()
        {
            Id = -1;
        }

        public int Id { get; set; }
        public string MemorizedReportName { get; set; }
        public StatusCode Status { get; set; }
        public ErrorCode Error { get; set; }
        public DateTime? LastAttemptedTime { get; set; }
    }
}
