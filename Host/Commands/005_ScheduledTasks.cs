/*
 * Builds schedules of three kinds from command-line arguments and prints what the scheduling
 * library computes from them. The results are: whether a schedule is due, its next occurrence, its
 * next retry, whether it is due within some hours, its description, and an XML round trip. Create
 * is the one argument parser, and ScheduledReportsCommands reuses it together with Usage. Each
 * kind is subclassed so GetCurrentTime returns a fixed Now, so computations use the given "now".
 * When "now" is omitted, DateTime.Now is captured once when the schedule is made.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using ScheduledTasks;

namespace Host.Commands
{
    /// <summary>
    /// 005 schedules. The host gives each schedule its clock: the kinds read "now" through GetCurrentTime, which they
    /// leave to be overridden, so the host's schedules answer with the time given on the command line.
    /// Arguments: kind (daily, weekly, monthly), start, recurrence (weeks or months; daily ignores it), then optionally
    /// now (default: the clock), the last status (Idle, Success, Fail), the retry count and the last attempt.
    /// </summary>
    public static class ScheduledTasksCommands
    {
        /// <summary>
        /// A const string, so it can be concatenated into the HostCommand attribute arguments
        /// below, which must be compile-time constants.
        /// </summary>
        public const string Usage = "<daily|weekly|monthly> <start> <recurrence> [now [Idle|Success|Fail [retries [last-attempt]]]]";

        /// <summary>
        /// The clock is a plain field set at construction; it never advances, so repeated queries
        /// on one schedule all see the same instant.
        /// </summary>
        public sealed class HostDailySchedule : DailySchedule
        {
            public DateTime Now;
            public override DateTime? GetCurrentTime() { return Now; }
        }

        public sealed class HostWeeklySchedule : WeeklySchedule
        {
            public DateTime Now;
            public override DateTime? GetCurrentTime() { return Now; }
        }

        public sealed class HostMonthlySchedule : MonthlySchedule
        {
            public DateTime Now;
            public override DateTime? GetCurrentTime() { return Now; }
        }

        /// <summary>A schedule of the kind named, with its clock at now.</summary>
        public static Schedule NewSchedule(string kind, DateTime now)
        {
            // Matching ignores case and also accepts class-style names such as "WeeklySchedule";
            // schedule-xml passes the serialized type attribute here.
            switch (kind.ToLowerInvariant())
            {
                case "daily":
                case "dailyschedule":
                    return new HostDailySchedule { Now = now };
                case "weekly":
                case "weeklyschedule":
                    return new HostWeeklySchedule { Now = now };
                case "monthly":
                case "monthlyschedule":
                    return new HostMonthlySchedule { Now = now };
                default:
                    throw new ArgumentException("unknown schedule kind: " + kind);
            }
        }

        /// <summary>The schedule the command line describes (see the class comment).</summary>
        public static Schedule Create(string[] args)
        {
            // Fewer than three arguments throw with the usage text; arguments beyond the seventh
            // are ignored.
            if (args.Length < 3)
            {
                throw new ArgumentException("usage: " + Usage);
            }
            // The kind is created with its clock, args[3] when given; the start time is set
            // separately right after.
            Schedule schedule = NewSchedule(args[0], args.Length > 3 ? ParseTime(args[3]) : DateTime.Now);
            schedule.StartDateTime = ParseTime(args[1]);
            // The recurrence is parsed for daily schedules too, so a non-numeric value throws
            // there even though it is never stored.
            int recurrence = int.Parse(args[2], CultureInfo.InvariantCulture);
            // The host subclasses derive from the library kinds, so these checks send the
            // recurrence to weeks or months; daily schedules get none.
            if (schedule is WeeklySchedule)
            {
                ((WeeklySchedule)schedule).WeekRecurrence = recurrence;
            }
            else if (schedule is MonthlySchedule)
            {
                ((MonthlySchedule)schedule).MonthRecurrence = recurrence;
            }
            if (args.Length > 4)
            {
                // The status name is case-insensitive, so "success" works; an unknown name throws
                // ArgumentException.
                schedule.LastScheduleSuccess = (Schedule.LastStatus)Enum.Parse(typeof(Schedule.LastStatus), args[4], true);
            }
            if (args.Length > 5)
            {
                schedule.RetryCount = int.Parse(args[5], CultureInfo.InvariantCulture);
            }
            if (args.Length > 6)
            {
                schedule.LastAttemptActual = ParseTime(args[6]);
            }
            return schedule;
        }

        private static DateTime ParseTime(string text)
        {
            // The invariant culture keeps day and month order independent of the machine's locale;
            // text without an offset gives a time of unspecified kind.
            return DateTime.Parse(text, CultureInfo.InvariantCulture);
        }

        private static string Show(DateTime? time)
        {
            // The invariant day name is added to make weekly and monthly results easy to check; a
            // missing time prints "(none)".
            return time.HasValue ? time.Value.ToString("yyyy-MM-dd HH:mm:ss dddd", CultureInfo.InvariantCulture) : "(none)";
        }

        [HostCommand("schedule-due", "schedule-due " + Usage, "005 is the schedule due now")]
        private static int Due(string[] args)
        {
            Console.WriteLine(Create(args).IsDue());
            return 0;
        }

        [HostCommand("schedule-next", "schedule-next " + Usage, "005 next occurrence of the schedule")]
        private static int Next(string[] args)
        {
            Console.WriteLine(Show(Create(args).NextOccurence()));
            return 0;
        }

        [HostCommand("schedule-retry", "schedule-retry " + Usage, "005 next retry (hourly, at most 5, then the next occurrence)")]
        private static int Retry(string[] args)
        {
            Console.WriteLine(Show(Create(args).GetNextRetry()));
            return 0;
        }

        [HostCommand("schedule-due-in", "schedule-due-in <hours> " + Usage, "005 is the schedule due within the hours")]
        private static int DueIn(string[] args)
        {
            // The hours come first, and dropping that argument keeps Create's positions unchanged
            // for the rest.
            int hours = int.Parse(args[0], CultureInfo.InvariantCulture);
            Console.WriteLine(Create(args.Skip(1).ToArray()).IsDueIn(hours));
            return 0;
        }

        [HostCommand("schedule-describe", "schedule-describe " + Usage, "005 description of the schedule")]
        private static int Describe(string[] args)
        {
            Console.WriteLine(Create(args).GetDescription());
            return 0;
        }

        [HostCommand("schedule-xml", "schedule-xml " + Usage, "005 XML of the schedule, read back into a new schedule")]
        private static int Xml(string[] args)
        {
            Schedule schedule = Create(args);
            schedule.Name = "Host schedule";
            XmlDocument doc = new XmlDocument();
            XmlNode node = null;
            // Serialize builds the node through the document passed in and signals failure by
            // returning false, which ends the command with exit code 1.
            if (!schedule.Serialize(doc, ref node))
            {
                Console.Error.WriteLine("Serialize failed");
                return 1;
            }
            // The node goes under a new root element that becomes the document element, so
            // SelectSingleNode below finds it as a direct child by name.
            doc.AppendChild(doc.CreateElement(SchedulerDBNameString.SCHEDULE_ROOT_NAME)).AppendChild(node);
            Console.WriteLine(doc.OuterXml);

            XmlNode read = doc.DocumentElement.SelectSingleNode(SchedulerDBNameString.SCHEDULE_NODE_NAME);
            // The copy's kind comes from the serialized type attribute, and it gets the original's
            // fixed clock, so its description and times refer to the same instant.
            Schedule copy = NewSchedule(read.Attributes[SchedulerDBNameString.SCHEDULE_TYPE].Value, schedule.GetCurrentTime().Value);
            if (!copy.Deserialize(read))
            {
                Console.Error.WriteLine("Deserialize failed");
                return 1;
            }
            Console.WriteLine("read back: {0} \"{1}\" id {2}, start {3}, active {4}, {5}, retries {6}, last attempt {7}",
                copy.GetScheduleType(), copy.Name, copy.ID, Show(copy.StartDateTime), copy.IsActive,
                copy.LastScheduleSuccess, copy.RetryCount, Show(copy.LastAttemptActual));
            Console.WriteLine(copy.GetDescription());
            return 0;
        }
    }
}
