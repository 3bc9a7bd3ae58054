using System;
using System.Collections.Generic;

namespace SRModel
{
    /// <summary>
    /// A row of abmc_scheduled_report_schedule in the company file: one scheduled report with its e-mail setup, and
    /// its report rows (abmc_scheduled_report_task).
    /// </summary>
    public class abmc_scheduled_report_schedule
    {
        public abmc_scheduled_report_schedule()
        {
            abmc_scheduled_report_task = new List<abmc_scheduled_report_task>();
        }

        public int schedule_id { get; set; }
        public string schedule_name { get; set; }
        /// <summary>The schedule's kind, Schedule.Type.</summary>
        public short schedule_frequency { get; set; }
        /// <summary>Weeks or months between runs; 1 for a daily schedule.</summary>
        public short schedule_recurrence { get; set; }
        public bool schedule_is_active_bool { get; set; }
        public DateTime? start_datetime { get; set; }
        public DateTime? last_attempted_datetime { get; set; }
        /// <summary>Schedule.LastStatus of the last attempt.</summary>
        public short schedule_last_attempt_status { get; set; }
        public short retry_count { get; set; }
        /// <summary>Recipients joined with ';'.</summary>
        public string email_ids { get; set; }
        public string email_subject { get; set; }
        public string email_body { get; set; }
        /// <summary>Password of the attached PDF.</summary>
        public string email_password { get; set; }
        public bool email_notify_before_send_required_bool { get; set; }

        public virtual ICollection<abmc_scheduled_report_task> abmc_scheduled_report_task { get; set; }
    }
}
