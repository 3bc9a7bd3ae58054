/*
 * Exercises the schedule model through the same string arguments the Host commands parse. Each
 * test builds a daily, weekly or monthly Schedule with a fixed start, recurrence count and current
 * time, and sometimes a last status, retry count and last attempt. It then checks IsDue,
 * NextOccurence, GetNextRetry, IsDueIn and GetDescription against dates worked out by hand. The
 * last test sends a schedule through Serialize and Deserialize on an XmlDocument. Because the
 * current time is an argument, every expected date is fixed and no result depends on the clock.
 */
using System;
using System.Xml;
using Host.Commands;
using ScheduledTasks;
using Xunit;

namespace Tests
{
    public class ScheduledTasksTests
    {
        // kind, start, recurrence, now [, status [, retries [, last attempt]]], as the Host commands take them
        private static Schedule At(params string[] args)
        {
            return ScheduledTasksCommands.Create(args);
        }

        [Fact]
        public void IsDueFollowsTheLastStatus()
        {
            // An Idle schedule whose start is two months back is due; the same schedule starting
            // the day after now, on the next line, is not.
            Assert.True(At("daily", "2024-01-01 09:00", "1", "2024-03-05 10:30", "Idle").IsDue());
            Assert.False(At("daily", "2024-03-06 09:00", "1", "2024-03-05 10:30", "Idle").IsDue());
            // after a success: due again only once the slot after the last run has come
            Assert.True(At("daily", "2024-01-01 09:00", "1", "2024-03-05 10:30", "Success", "0", "2024-03-04 09:10").IsDue());
            // The last run was 5 March 09:10, so the next slot is 6 March 09:00, still ahead of
            // 10:30 on 5 March; on the line above, a 4 March run leaves the 5 March slot passed.
            Assert.False(At("daily", "2024-01-01 09:00", "1", "2024-03-05 10:30", "Success", "0", "2024-03-05 09:10").IsDue());
            // Weekly from Monday 1 January, a run on Monday 4 March leaves the next slot on Monday
            // 11 March, so a day later the schedule is not due.
            Assert.False(At("weekly", "2024-01-01 09:00", "1", "2024-03-05 10:30", "Success", "0", "2024-03-04 09:10").IsDue());
            // a run that succeeded within the first second of its slot is not due again later in the period
            Assert.False(At("daily", "2024-01-01 09:00", "1", "2024-03-05 10:30:00.500", "Success", "0", "2024-03-05 09:00:00.300").IsDue());
            // 4 March 2024 is a Monday, so this weekly run at 09:00:00.300 falls in the first
            // second of that day's slot.
            Assert.False(At("weekly", "2024-01-01 09:00", "1", "2024-03-04 10:30:00.500", "Success", "0", "2024-03-04 09:00:00.300").IsDue());
            // a monthly schedule started years ago is due in February, when a period counts 29 days
            Assert.True(At("monthly", "2021-01-15 09:00", "1", "2024-02-20 10:30", "Idle").IsDue());
            // a failed schedule stays due up to and including the fifth retry
            Assert.True(At("monthly", "2024-01-01 09:00", "1", "2024-03-05 10:30", "Fail", "5").IsDue());
            // Six retries end the due state even though the 1 March slot of this monthly schedule
            // has passed.
            Assert.False(At("monthly", "2024-01-01 09:00", "1", "2024-03-05 10:30", "Fail", "6").IsDue());
            // This is the same schedule as the first assertion, which is due while active;
            // clearing IsActive alone makes IsDue false.
            Schedule inactive = At("daily", "2024-01-01 09:00", "1", "2024-03-05 10:30");
            inactive.IsActive = false;
            Assert.False(inactive.IsDue());
        }

        [Fact]
        public void NextOccurenceKeepsHourWeekdayAndMonthEnd()
        {
            // Daily at 09:00 with now at 10:30 on 5 March, today's slot has gone, so the next one
            // is 6 March.
            Assert.Equal(new DateTime(2024, 3, 6, 9, 0, 0), At("daily", "2024-01-01 09:00", "1", "2024-03-05 10:30").NextOccurence());
            // biweekly from Monday 1 January: the Monday of the next two-week period
            Assert.Equal(new DateTime(2024, 3, 11, 9, 0, 0), At("weekly", "2024-01-01 09:00", "2", "2024-03-05 10:30").NextOccurence());
            // the 31st falls on the last day of a shorter month
            Assert.Equal(new DateTime(2024, 2, 29, 9, 0, 0), At("monthly", "2024-01-31 09:00", "1", "2024-02-10 10:30").NextOccurence());
            // Every three months from 15 January gives 15 April and 15 July; with now on 20 May,
            // the July slot is next.
            Assert.Equal(new DateTime(2024, 7, 15, 9, 0, 0), At("monthly", "2024-01-15 09:00", "3", "2024-05-20 10:30").NextOccurence());
            // A start that is still ahead of now is itself the next occurrence.
            Assert.Equal(new DateTime(2024, 6, 1, 9, 0, 0), At("monthly", "2024-06-01 09:00", "1", "2024-05-20 10:30").NextOccurence());
            // Counted from a 2021 start, the slot after 20 February 2024 is 15 March, so the day
            // of month holds across years of months of different lengths.
            Assert.Equal(new DateTime(2024, 3, 15, 9, 0, 0), At("monthly", "2021-01-15 09:00", "1", "2024-02-20 10:30").NextOccurence());
        }

        [Fact]
        public void NextRetryIsHourlyUntilTheFifthThenTheNextOccurrence()
        {
            // After the fourth failed retry at 10:42, the next retry is the top of the next hour,
            // 11:00.
            Assert.Equal(new DateTime(2024, 3, 5, 11, 0, 0), At("daily", "2024-01-01 09:00", "1", "2024-03-05 10:42", "Fail", "4").GetNextRetry());
            // At five retries the hourly retry stops, and the next daily slot, 6 March 09:00, is
            // returned.
            Assert.Equal(new DateTime(2024, 3, 6, 9, 0, 0), At("daily", "2024-01-01 09:00", "1", "2024-03-05 10:42", "Fail", "5").GetNextRetry());
            // Without a failure, GetNextRetry returns the next occurrence, which here is the
            // future start.
            Assert.Equal(new DateTime(2024, 3, 8, 9, 0, 0), At("weekly", "2024-03-08 09:00", "1", "2024-03-05 10:42", "Idle").GetNextRetry());
            // A success on 1 March moves the monthly retry to 1 April.
            Assert.Equal(new DateTime(2024, 4, 1, 9, 0, 0), At("monthly", "2024-01-01 09:00", "1", "2024-03-05 10:42", "Success", "0", "2024-03-01 09:05").GetNextRetry());
        }

        [Fact]
        public void IsDueInComparesTheNextRetryWithTheHours()
        {
            // The next slot at 12:00 with now at 10:30 is 1.5 hours away, inside 2; the 14:00 slot
            // on the next line is 3.5 hours away.
            Assert.True(At("daily", "2024-03-05 12:00", "1", "2024-03-05 10:30").IsDueIn(2));
            Assert.False(At("daily", "2024-03-05 14:00", "1", "2024-03-05 10:30").IsDueIn(2));
            Assert.False(At("weekly", "2024-03-08 09:00", "1", "2024-03-05 10:30").IsDueIn(168));
        }

        [Fact]
        public void DescriptionNamesRecurrenceDayAndTwelveHourTime()
        {
            // Midnight is written as 12:00 am rather than 0:00.
            Assert.Equal("Daily, at 12:00 am", At("daily", "2024-01-01 00:00", "1", "2024-03-05 10:30").GetDescription());
            // A recurrence of 2 weeks reads as Biweekly, and the weekday comes from the start
            // date, 1 January 2024, a Monday.
            Assert.Equal("Biweekly, on Mondays 3:00 pm", At("weekly", "2024-01-01 15:00", "2", "2024-03-05 10:30").GetDescription());
            // Three weeks reads as "3 weekly", and noon is written 12:00 pm.
            Assert.Equal("3 weekly, on Tuesdays 12:00 pm", At("weekly", "2024-01-02 12:00", "3", "2024-03-05 10:30").GetDescription());
            // Three months reads as Quarterly, and 22 takes "nd".
            Assert.Equal("Quarterly, on the 22nd 9:00 am", At("monthly", "2024-01-22 09:00", "3", "2024-03-05 10:30").GetDescription());
            Assert.Equal("Monthly, on the 11th 9:00 am", At("monthly", "2024-01-11 09:00", "1", "2024-03-05 10:30").GetDescription());
            // Two months reads as "2 months", and 3 takes "rd".
            Assert.Equal("2 months, on the 3rd 9:00 am", At("monthly", "2024-01-03 09:00", "2", "2024-03-05 10:30").GetDescription());
        }

        [Fact]
        public void XmlRoundTripKeepsTheFieldsAndRejectsABadValue()
        {
            // Every field is set to a non-default value, so the comparison below shows each one
            // surviving the round trip.
            Schedule schedule = At("monthly", "2024-01-31 09:00", "3", "2024-03-05 10:30", "Fail", "2", "2024-03-05 10:00");
            schedule.Name = "Month end";
            schedule.ID = 7;
            XmlDocument doc = new XmlDocument();
            XmlNode node = null;
            // The node starts as null and is passed by ref; Serialize leaves the node it built
            // there, and the rest of the test reads it.
            Assert.True(schedule.Serialize(doc, ref node));

            MonthlySchedule copy = new MonthlySchedule();
            // A fresh MonthlySchedule is used, so each value compared below can only have come
            // from the XML.
            Assert.True(copy.Deserialize(node));
            Assert.Equal(new object[] { 7, "Month end", new DateTime(2024, 1, 31, 9, 0, 0), Schedule.LastStatus.Fail, 2, new DateTime(2024, 3, 5, 10, 0, 0), 3 },
                new object[] { copy.ID, copy.Name, copy.StartDateTime, copy.LastScheduleSuccess, copy.RetryCount, copy.LastAttemptActual, copy.MonthRecurrence });

            // The start date element loses its time part; Deserialize then reports failure by
            // returning false rather than throwing.
            node.SelectSingleNode(SchedulerDBNameString.SCHEDULE_STARTDATE).InnerText = "2024-01-31";
            Assert.False(new WeeklySchedule().Deserialize(node));
        }
    }
}
