using System.Collections.Generic;
using ScheduledTasks;

namespace ScheduledReports.Engine
{
    /// <summary>
    /// The scheduler task of a scheduled report: the memorized reports to run and the e-mail that sends them.
    /// </summary>
    public class ScheduleReportTask : ScheduleTask
    {
        public ScheduleReportTask()
        {
            EmailRecipients = new List<string>();
            ReportTasks = new List<ReportsExecutionEntity>();
        }

        public List<string> EmailRecipients { get; set; }
        public string EmailSubject { get; set; }
        public string EmailBody { get; set; }
        /// <summary>Password of the attached PDF.</summary>
        public string PdfPassword { get; set; }
        public List<ReportsExecutionEntity> ReportTasks { get; set; }
    }
}
