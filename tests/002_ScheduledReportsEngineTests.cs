/*
 * Checks the scheduled-report engine's conversions without a database: a schedule built by the
 * host's command helper is written into row entities and read back, the frequency column chooses
 * which schedule class is created, connection strings split into their parts, and the e-mail setup
 * and report group entities show their defaults. The e-mail test alone sets a process variable and
 * clears it in its finally.
 */
using System;
using System.Linq;
using Host.Commands;
using ScheduledReports.Engine;
using ScheduledReports.Engine.DataAccess;
using ScheduledReports.Engine.Entity;
using ScheduledTasks;
using SRModel;
using Xunit;

namespace Tests
{
    public class ScheduledReportsEngineTests
    {
        [Fact]
        public void ScheduledReportBecomesRowsAndComesBack()
        {
            // The option array carries the frequency, start, recurrence, last attempt, last status
            // and retry count; the asserts below map them to columns, such as weekly with
            // recurrence 2, Fail stored as status 2 and 3 retries.
            Schedule schedule = ScheduledReportsCommands.CreateScheduledReport("a@example.com;b@example.com", "s3cret", "Sales,Payroll",
                new[] { "weekly", "2024-01-01 15:00", "2", "2024-03-05 10:30", "Fail", "3", "2024-03-05 10:00" });
            ScheduleReportTask task = (ScheduleReportTask)schedule.Tasks[0];
            // Only the second report gets a row id and a success status; the first keeps the
            // new-report id.
            task.ReportTasks[1].Id = 41;
            task.ReportTasks[1].Status = ReportsExecutionEntity.StatusCode.Success;
            task.ReportTasks[1].LastAttemptedTime = new DateTime(2024, 3, 5, 10, 0, 0);
            // The first report gets an attempt time too, yet its row's time stays null because the
            // report is new.
            task.ReportTasks[0].LastAttemptedTime = new DateTime(2024, 3, 5, 10, 0, 0);
            SybaseEntityHelper helper = new SybaseEntityHelper();
            abmc_scheduled_report_schedule row = new abmc_scheduled_report_schedule();

            // Serialize fills the row passed by ref and gives one task row per report, in report
            // order.
            Assert.True(helper.Serialize(schedule, ref row));
            Assert.Equal(new object[] { (short)Schedule.Type.WEEKLY, (short)2, (short)2, (short)3, "a@example.com;b@example.com", "s3cret" },
                new object[] { row.schedule_frequency, row.schedule_recurrence, row.schedule_last_attempt_status, row.retry_count, row.email_ids, row.email_password });
            // a new report (id -1) leaves the key and its last attempt unset
            var rows = row.abmc_scheduled_report_task.ToList();
            // A successful last attempt is stored as status code 1.
            Assert.Equal(new object[] { 0, null, "Sales", 41, new DateTime(2024, 3, 5, 10, 0, 0), (short)1 },
                new object[] { rows[0].scheduled_report_task_id, rows[0].last_attempted_time, rows[0].report_name, rows[1].scheduled_report_task_id, rows[1].last_attempted_time, rows[1].last_status_code });

            row.schedule_id = 12;
            // A negative schedule id on the first task row marks it to be skipped when reading
            // back.
            rows[0].schedule_id = -1;
            Schedule read = null;
            // DeSerialize creates the schedule into the ref variable and takes its ID from the
            // row's schedule_id.
            Assert.True(helper.DeSerialize(row, ref read));
            WeeklySchedule weekly = Assert.IsType<WeeklySchedule>(read);
            ScheduleReportTask readTask = (ScheduleReportTask)read.Tasks.Single();
            Assert.Equal(new object[] { 12, 2, Schedule.LastStatus.Fail, 3, new DateTime(2024, 1, 1, 15, 0, 0), "s3cret" },
                new object[] { read.ID, weekly.WeekRecurrence, read.LastScheduleSuccess, read.RetryCount, read.StartDateTime, readTask.PdfPassword });
            // The semicolon-separated e-mail ids are split back into one recipient each.
            Assert.Equal(new[] { "a@example.com", "b@example.com" }, readTask.EmailRecipients);
            // a row whose schedule id is negative is skipped
            Assert.Equal("Payroll", readTask.ReportTasks.Single().MemorizedReportName);
        }

        [Fact]
        public void DeSerializePicksTheKindByFrequency()
        {
            SybaseEntityHelper helper = new SybaseEntityHelper();
            Schedule daily = null, monthly = null;
            Assert.True(helper.DeSerialize(new abmc_scheduled_report_schedule { schedule_frequency = (short)Schedule.Type.DAILY, schedule_recurrence = 4 }, ref daily));
            // The value 9 comes back as a MonthlySchedule carrying the row's recurrence of 4.
            Assert.True(helper.DeSerialize(new abmc_scheduled_report_schedule { schedule_frequency = 9, schedule_recurrence = 4 }, ref monthly));
            Assert.IsType<DailySchedule>(daily);
            Assert.Equal(4, Assert.IsType<MonthlySchedule>(monthly).MonthRecurrence);
            // no e-mail ids keep the task's empty recipient list
            Assert.Empty(((ScheduleReportTask)daily.Tasks[0]).EmailRecipients);
        }

        [Fact]
        public void ConnectionStringGivesItsPartsWithoutQuotes()
        {
            // Keys match regardless of case (uid, PWD) and double quotes around values are
            // stripped; the second argument comes back as IsValid.
            DbConnectionData data = new DbConnectionData("uid=dba;PWD=\"sql\";ServerName=engine_34;DBF=\"/data/company.qbw\"", true);
            Assert.Equal(new object[] { "dba", "sql", "engine_34", "/data/company.qbw", true },
                new object[] { data.Uid, data.Password, data.DataEngine, data.FileName, data.IsValid });
            // The data access layer appends Pooling=false to the connection string it is given.
            Assert.Equal("ENG=e;Pooling=false", new SRDataAccessLayer(new DbConnectionData("ENG=e", false)).Connection);
        }

        [Fact]
        public void EmailSetupUsesTheHostsCompanyName()
        {
            // The company name comes from the host through this variable and is read when the
            // entity is constructed, filling the subject and the sign-off.
            Environment.SetEnvironmentVariable("QBHOST_CompanyName", "Harbor Lights Bakery");
            try
            {
                EmailSetupEntity setup = new EmailSetupEntity();
                Assert.Equal("Report(s) from Harbor Lights Bakery", setup.SubjectLine);
                Assert.EndsWith("Sincerely,\r\nHarbor Lights Bakery", setup.BodyText);
                Assert.True(setup.IsPasswordProtected);
            }
            finally
            {
                Environment.SetEnvironmentVariable("QBHOST_CompanyName", null);
            }
        }

        [Fact]
        public void OnlyAnEmptyGroupNameIsGlobal()
        {
            ReportsGroupEntity global = new ReportsGroupEntity { ReportsGroupName = string.Empty, ReportList = new System.Collections.Generic.List<ReportsSelectedEntity>() };
            // The copy constructor shares the original's report list rather than copying it.
            ReportsGroupEntity copy = new ReportsGroupEntity(global);
            Assert.True(copy.IsGlobal);
            Assert.Same(global.ReportList, copy.ReportList);
            // Only an empty name is global: a name never set and a real group name both are not.
            Assert.False(new ReportsGroupEntity().IsGlobal);
            Assert.False(new ReportsGroupEntity { ReportsGroupName = "Finance" }.IsGlobal);
        }
    }
}
