/*
 * Builds a scheduled-report object from command-line arguments and runs it through the report
 * engine. It also exercises the engine's persistence, connection-string parsing, e-mail defaults
 * and report-group construction, printing each result. CreateScheduledReport leaves the schedule
 * itself to ScheduledTasksCommands.Create, so its trailing arguments follow that Usage, and then
 * attaches one report task. The report-rows command serializes that schedule into database row
 * objects, prints them and deserializes them back, so the output shows the round trip. The static
 * constructor installs the tracer before any member of the class is first used.
 */
using System;
using System.Linq;
using ScheduledReports.Engine;
using ScheduledReports.Engine.DataAccess;
using ScheduledReports.Engine.Entity;
using ScheduledTasks;
using SRModel;

namespace Host.Commands
{
    /// <summary>
    /// 002 scheduled reports. The company name comes from the host (setting CompanyName of the host stand-in); the
    /// scheduler's messages go to the program's log through the engine's tracer.
    /// </summary>
    public static class ScheduledReportsCommands
    {
        /// <summary>
        /// The type initializer runs once, before the first use of any member, so the shared static
        /// tracer is in place before any schedule is built or serialized here.
        /// </summary>
        static ScheduledReportsCommands()
        {
            ScheduledTaskTrace.Tracer = new ScheduledReportsQBTrace();
        }

        /// <summary>
        /// A scheduled report as the program builds it: the schedule of the 005 arguments, one report task with the
        /// e-mail setup's subject and body, the recipients (';'-separated), the PDF password and the reports
        /// (','-separated names, each new: id -1).
        /// </summary>
        public static Schedule CreateScheduledReport(string recipients, string pdfPassword, string reports, string[] scheduleArgs)
        {
            // Create throws ArgumentException when fewer than three schedule arguments are given,
            // so this method fails before any task is built.
            Schedule schedule = ScheduledTasksCommands.Create(scheduleArgs);
            // The fixed name replaces whatever name Create left on the schedule.
            schedule.Name = "Scheduled reports";
            // The fresh setup entity supplies only the default subject and body here; recipients
            // and password come from the arguments instead.
            EmailSetupEntity setup = new EmailSetupEntity();
            ScheduleReportTask task = new ScheduleReportTask();
            task.schedule = schedule;
            // Split keeps empty entries, so "a@x;;b@x" gives three recipients with an empty middle
            // one, and a trailing ';' adds an empty last one.
            task.EmailRecipients = recipients.Split(';').ToList();
            task.EmailSubject = setup.SubjectLine;
            task.EmailBody = setup.BodyText;
            task.PdfPassword = pdfPassword;
            // Each comma-separated name becomes one entry with only its name set; "Sales,Aging"
            // gives two entries in that order, and duplicates are kept.
            foreach (string report in reports.Split(','))
            {
                task.ReportTasks.Add(new ReportsExecutionEntity { MemorizedReportName = report });
            }
            // Task and schedule now refer to each other: the task through its schedule field, the
            // schedule through its Tasks list.
            schedule.Tasks.Add(task);
            return schedule;
        }

        [HostCommand("report-rows", "report-rows <recipients> <pdf-password> <report,...> " + ScheduledTasksCommands.Usage,
            "002 scheduled report -> abmc_scheduled_report_* rows -> scheduled report")]
        private static int Rows(string[] args)
        {
            // args[0] to args[2] are recipients, password and report list, and the rest goes to
            // Create unchanged; fewer than three arguments throw IndexOutOfRangeException before
            // Create's own check.
            Schedule schedule = CreateScheduledReport(args[0], args[1], args[2], args.Skip(3).ToArray());
            SybaseEntityHelper helper = new SybaseEntityHelper();
            abmc_scheduled_report_schedule row = new abmc_scheduled_report_schedule();
            // Serialize fills the row passed by ref and signals failure only through its return
            // value; exit code 1 ends the command before anything is printed.
            if (!helper.Serialize(schedule, ref row))
            {
                Console.Error.WriteLine("Serialize failed");
                return 1;
            }
            Console.WriteLine("abmc_scheduled_report_schedule: frequency {0}, recurrence {1}, active {2}, start {3:yyyy-MM-dd HH:mm}, "
                + "status {4}, retry_count {5}, last attempt {6:yyyy-MM-dd HH:mm}, name \"{7}\", email_ids \"{8}\", email_password \"{9}\", "
                + "notify {10}, subject \"{11}\"",
                row.schedule_frequency, row.schedule_recurrence, row.schedule_is_active_bool, row.start_datetime,
                row.schedule_last_attempt_status, row.retry_count, row.last_attempted_datetime, row.schedule_name, row.email_ids,
                row.email_password, row.email_notify_before_send_required_bool, row.email_subject);
            // The loop prints whatever child task rows Serialize produced, one line per row.
            foreach (abmc_scheduled_report_task taskRow in row.abmc_scheduled_report_task)
            {
                Console.WriteLine("abmc_scheduled_report_task: id {0}, report \"{1}\", status {2}, error {3}",
                    taskRow.scheduled_report_task_id, taskRow.report_name, taskRow.last_status_code, taskRow.last_error_code);
            }

            Schedule read = null;
            if (!helper.DeSerialize(row, ref read))
            {
                Console.Error.WriteLine("DeSerialize failed");
                return 1;
            }
            // Single throws unless the read-back schedule holds exactly one task, matching the one
            // task CreateScheduledReport added; the cast throws for any other task type.
            ScheduleReportTask task = (ScheduleReportTask)read.Tasks.Single();
            Console.WriteLine("read back: {0} \"{1}\", {2}, {3}, retries {4}; to {5}; PDF password \"{6}\"; reports {7}",
                read.GetScheduleType(), read.Name, read.GetDescription(), read.LastScheduleSuccess, read.RetryCount,
                string.Join(", ", task.EmailRecipients), task.PdfPassword,
                string.Join(", ", task.ReportTasks.Select(r => r.MemorizedReportName + " (" + r.Status + ")")));
            return 0;
        }

        [HostCommand("db-connection", "db-connection <connection string>", "002 parts of a company-file connection string")]
        private static int Connection(string[] args)
        {
            // The parsed parts are printed as they come back, password included, together with the
            // validity flag.
            DbConnectionData data = new DbConnectionData(args[0], true);
            Console.WriteLine("UID \"{0}\", PWD \"{1}\", engine \"{2}\", file \"{3}\", valid {4}",
                data.Uid, data.Password, data.DataEngine, data.FileName, data.IsValid);
            // The data access layer is built from the parsed connection data, and its Connection
            // value is printed through string concatenation.
            Console.WriteLine("data access layer connection: " + new SRDataAccessLayer(data).Connection);
            return 0;
        }

        [HostCommand("email-setup", "email-setup", "002 e-mail setup defaults with the host's company name")]
        private static int EmailSetup(string[] args)
        {
            EmailSetupEntity setup = new EmailSetupEntity();
            Console.WriteLine("recipients \"{0}\", password protected {1}, password \"{2}\"", setup.EmailIds, setup.IsPasswordProtected, setup.Password);
            Console.WriteLine("subject: " + setup.SubjectLine);
            Console.WriteLine(setup.BodyText);
            return 0;
        }

        [HostCommand("report-group", "report-group [name]", "002 reports group: global when the name is empty")]
        private static int Group(string[] args)
        {
            // With a name, a named entity is built and passed to the constructor that takes
            // another entity, so the printed group is the one made from that template. With no
            // argument the parameterless constructor is used; any arguments after the first are
            // ignored.
            ReportsGroupEntity group = args.Length > 0 ? new ReportsGroupEntity(new ReportsGroupEntity { ReportsGroupName = args[0] }) : new ReportsGroupEntity();
            // A null name prints as (no name), while an empty-string argument prints as two
            // quotes.
            Console.WriteLine("group {0}: global {1}", group.ReportsGroupName == null ? "(no name)" : "\"" + group.ReportsGroupName + "\"", group.IsGlobal);
            return 0;
        }
    }
}
