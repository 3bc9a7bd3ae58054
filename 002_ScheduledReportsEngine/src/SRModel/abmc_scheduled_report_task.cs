using System;

namespace SRModel
{
    /// <summary>
    /// A row of abmc_scheduled_report_task: one memorized report sent by a scheduled report (schedule_id), with the
    /// outcome of its last run.
    /// </summary>
    public class abmc_scheduled_report_task
    {
        public int scheduled_report_task_id { get; set; }
        public int schedule_id { get; set; }
        public string report_name { get; set; }
        public short last_status_code { get; set; }
        public short last_error_code { get; set; }
        public DateTime? last_attempted_time { get; set; }
    }
}
