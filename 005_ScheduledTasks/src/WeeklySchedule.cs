/*
 * Works out when a schedule that repeats every WeekRecurrence weeks from StartDateTime should run,
 * retry and be described, and adds that recurrence to the base Schedule XML.
 * GetCurrentScheduledTime finds the latest slot at or before now, and NextOccurence finds the slot
 * after it; both trim the result to the hour. IsDue and GetNextRetry choose between those slots
 * and hourly retries, based on LastScheduleSuccess, LastAttemptActual and RetryCount, which this
 * class reads but never changes. IsDueIn builds on GetNextRetry, and all time math reads the clock
 * through GetCurrentTime.
 */
using System;
using System.Collections;
using System.Xml;

namespace ScheduledTasks
{
    public class WeeklySchedule : Schedule
    {
        /// <summary>
        /// Defaults are a one-week period, an Idle status, no retries, active, and ID -1. With
        /// Idle, the first IsDue only waits for the start slot to pass.
        /// </summary>
        public WeeklySchedule()
            : base()
        {
            ScheduledTaskTrace.Info("WeeklySchedule() : Initializing a weekly schedule now");
            this.WeekRecurrence = 1;
            this.LastScheduleSuccess = Schedule.LastStatus.Idle;
            this.RetryCount = 0;
            this.IsActive = true;
            this.ID = -1;
        }

        /// <summary>
        /// Length of the cycle in weeks, multiplied by 7 to give days. A value of 0 or less skips
        /// the modulo step in the slot math, which then only traces an error.
        /// </summary>
        public int WeekRecurrence
        {
            get;
            set;
        }

        public BitArray RecurringDays
        {
            get;
            set;
        }

        /// <summary>
        /// Returns false when the schedule is inactive or has no start time. Otherwise the answer
        /// depends on how the last run ended.
        /// </summary>
        public override bool IsDue()
        {
            bool isDue = false;
            ScheduledTaskTrace.Info("WeeklySchedule : IsDue - recurrence value is : " + WeekRecurrence.ToString());
            if (!IsActive)
            {
                ScheduledTaskTrace.Info("WeeklySchedule IsDue : Schedule is not active.");
                return false;
            }

            if (this.StartDateTime == null)
            {
                ScheduledTaskTrace.Info("WeeklySchedule IsDue : StartDateTime is null");
                return false;
            }

            if (this.LastScheduleSuccess == Schedule.LastStatus.Success)
            {
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                ScheduledTaskTrace.Info("WeeklySchedule : IsDue : case Success - currentScheduledTime is : " + currentScheduledTime.ToString());
                ScheduledTaskTrace.Info("WeeklySchedule : IsDue : case Success - LastAttemptActual is : " + this.LastAttemptActual.ToString());
                // A successful run is due again only once a newer slot has begun, that is, when
                // the last attempt is not after the current slot and now has reached it.
                if (this.LastAttemptActual <= currentScheduledTime && this.GetCurrentTime() >= currentScheduledTime)
                {
                    isDue = true;
                }
            }
            else if (this.LastScheduleSuccess == Schedule.LastStatus.Idle)
            {
                // A schedule that has never run becomes due as soon as the clock reaches its
                // current slot, which is StartDateTime itself before the first cycle ends.
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                ScheduledTaskTrace.Info("WeeklySchedule : IsDue : case Idle - currentScheduledTime is : " + currentScheduledTime.ToString());
                if (this.GetCurrentTime() >= currentScheduledTime)
                {
                    isDue = true;
                }
            }
            else
            {
                ScheduledTaskTrace.Info("WeeklySchedule : IsDue : case Fail ");
                // Any other status counts as a failure. It stays due while RetryCount is at most
                // GetMaxRetries, so counts 0 through 5 all return true.
                if (this.RetryCount <= GetMaxRetries())
                {
                    isDue = true;
                }
            }
            ScheduledTaskTrace.Info("WeeklySchedule IsDue : Schedule isDue is : " + isDue.ToString() + " now");
            return isDue;
        }

        /// <summary>
        /// Returns the start of the cycle that contains now, or StartDateTime while that is still
        /// in the future. Returns null without a start time.
        /// </summary>
        public override DateTime? GetCurrentScheduledTime()
        {
            DateTime? currentScheduledTime = new DateTime?();
            if (this.StartDateTime != null)
            {
                int recurrenceDays = 7 * this.WeekRecurrence;
                DateTime? currentTime = GetCurrentTime();
                ScheduledTaskTrace.Info("WeeklySchedule : GetCurrentScheduledTime(), current time is : " + currentTime.Value.ToString());
                ScheduledTaskTrace.Info("WeeklySchedule : GetCurrentScheduledTime(), StartDateTime is : " + this.StartDateTime.ToString());
                if (StartDateTime.Value >= currentTime)
                {
                    currentScheduledTime = this.StartDateTime;
                }
                else
                {
                    // Example: start Monday 10:00, now Wednesday 15:30 nine days later, period 7.
                    // The elapsed time is 9d 5h 30m, so days = 2 and hours = 5. Now minus those is
                    // Monday 10:30, and trimming gives Monday 10:00.
                    TimeSpan elapsed = currentTime.Value.Subtract(StartDateTime.Value);
                    int days = 0;
                    int hours = 0;
                    if (recurrenceDays > 0)
                    {
                        days = elapsed.Days % recurrenceDays;
                        hours = elapsed.Hours;
                    }
                    else
                    {
                        // Here days and hours stay 0, so the result is just the current time
                        // trimmed to the hour.
                        ScheduledTaskTrace.Error("Week recurrence value is not set correctly.");
                    }

                    currentScheduledTime = currentTime.Value.AddDays(-days);
                    currentScheduledTime = currentScheduledTime.Value.AddHours(-hours);
                }
                // Minutes, seconds and milliseconds are cleared, as in NextOccurence, so the result
                // lies exactly on the hour mark.
                currentScheduledTime = currentScheduledTime.Value.AddMinutes(-currentScheduledTime.Value.Minute);
                currentScheduledTime = currentScheduledTime.Value.AddSeconds(-currentScheduledTime.Value.Second);
                currentScheduledTime = currentScheduledTime.Value.AddMilliseconds(-currentScheduledTime.Value.Millisecond);
            }
            else
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }
            ScheduledTaskTrace.Info("WeeklySchedule : GetCurrentScheduledTime() : CurrentScheduledTime is : " + currentScheduledTime.Value.ToString());
            return currentScheduledTime;
        }

        /// <summary>
        /// Local wall-clock time. Every calculation in this class reads the clock through this
        /// method, so an override changes all of them together.
        /// </summary>
        public override DateTime? GetCurrentTime()
        {
            return System.DateTime.Now;
        }

        /// <summary>
        /// Returns the first slot after the current cycle, or StartDateTime if it has not arrived
        /// yet. Returns null without a start time.
        /// </summary>
        public override DateTime? NextOccurence()
        {
            DateTime? nextOccurrence = new DateTime?();
            DateTime? currentTime = GetCurrentTime();
            ScheduledTaskTrace.Info("WeeklySchedule : NextOccurence(), current time is : " + currentTime.Value.ToString());
            int recurrenceDays = 7 * this.WeekRecurrence;
            ScheduledTaskTrace.Info("WeeklySchedule : NextOccurrence(), schedule recurrence period is : " + recurrenceDays.ToString() + " days");
            if (this.StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }
            else
            {
                if (currentTime < this.StartDateTime)
                {
                    nextOccurrence = this.StartDateTime;
                }
                else
                {
                    TimeSpan elapsed = currentTime.Value.Subtract(this.StartDateTime.Value);
                    int days = elapsed.Days;
                    int diff = 0;
                    if (recurrenceDays > 0)
                    {
                        diff = days % recurrenceDays;
                    }
                    else
                    {
                        ScheduledTaskTrace.Error("Week recurrence value is not set correctly.");
                    }

                    // Using the same Monday 10:00 start and Wednesday 15:30 time, diff = 2. Now
                    // plus 5 days is Monday 15:30, minus 5 hours is Monday 10:30, and trimming
                    // gives Monday 10:00 a week after the first run. When now falls right on a
                    // slot, diff is 0 and a full period is added.
                    nextOccurrence = currentTime.Value.AddDays(recurrenceDays - diff);
                    nextOccurrence = nextOccurrence.Value.AddHours(-elapsed.Hours);
                }
                nextOccurrence = nextOccurrence.Value.AddMinutes(-nextOccurrence.Value.Minute);
                nextOccurrence = nextOccurrence.Value.AddSeconds(-nextOccurrence.Value.Second);
                nextOccurrence = nextOccurrence.Value.AddMilliseconds(-nextOccurrence.Value.Millisecond);
                ScheduledTaskTrace.Info("WeeklySchedule : NextOccurence() : nextOccurrence is : " + nextOccurrence.Value.ToString());
                return nextOccurrence;
            }
        }

        public override DateTime? GetNextRetry()
        {
            DateTime? nextRetry = new DateTime?();
            DateTime? currentTime = GetCurrentTime();
            ScheduledTaskTrace.Info("WeeklySchedule : GetNextRetry(), current time is : " + currentTime.Value.ToString());
            ScheduledTaskTrace.Info("WeeklySchedule : GetNextRetry(), last status of schedule is : " + this.LastScheduleSuccess.ToString());
            if (this.StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null.");
                return null;
            }
            else
            {
                // Before any run, the start time is used while it is ahead. After that, retries
                // come hourly until a run succeeds.
                if (this.LastScheduleSuccess == Schedule.LastStatus.Idle)
                {
                    if (currentTime < this.StartDateTime)
                    {
                        nextRetry = this.StartDateTime;
                    }
                    else
                    {
                        nextRetry = currentTime.Value.AddHours(1);
                    }
                }
                else if (this.LastScheduleSuccess == Schedule.LastStatus.Success)
                {
                    // A success from an earlier cycle means the current slot has not run yet, so
                    // it is retried in an hour. Otherwise the wait is for the next slot.
                    if (this.LastAttemptActual < this.GetCurrentScheduledTime())
                    {
                        nextRetry = currentTime.Value.AddHours(1);
                    }
                    else
                    {
                        nextRetry = NextOccurence();
                    }
                }
                else
                {
                    // Once RetryCount reaches GetMaxRetries, failures stop producing hourly
                    // retries and fall back to the next regular slot.
                    if (this.RetryCount >= GetMaxRetries())
                    {
                        nextRetry = NextOccurence();
                    }
                    else
                    {
                        currentTime = currentTime.Value.AddHours(1);
                        nextRetry = currentTime;
                    }
                }

                // Only minutes and seconds are cleared here, so a retry from 15:30 lands at 16:00
                // but keeps its milliseconds.
                nextRetry = nextRetry.Value.AddMinutes(-nextRetry.Value.Minute);
                nextRetry = nextRetry.Value.AddSeconds(-nextRetry.Value.Second);
                ScheduledTaskTrace.Info("WeeklySchedule : GetNextRetry(), next retry time is : " + nextRetry.Value.ToString());
                return nextRetry;
            }
        }

        /// <summary>
        /// Checks whether GetNextRetry lies within the given number of whole hours. Returns false
        /// when the schedule is inactive or has no start time.
        /// </summary>
        public override bool IsDueIn(int hours)
        {
            bool isDueIn = false;
            if (!IsActive)
            {
                ScheduledTaskTrace.Info("WeeklySchedule IsDueIn : Schedule is not active.");
                return false;
            }

            DateTime? nextRetry = GetNextRetry();
            ScheduledTaskTrace.Info("WeeklySchedule : IsDueIn(), next retry time is : " + nextRetry.ToString());
            if (nextRetry == null)
            {
                ScheduledTaskTrace.Error("An error occurred because StartDateTime is null.");
                return isDueIn;
            }

            DateTime? currentTime = GetCurrentTime();
            TimeSpan timeLeft = nextRetry.Value.Subtract(currentTime.Value);
            // TimeSpan.Hours ignores minutes, and Days must be 0. A retry 30 minutes ahead
            // therefore passes even for hours = 0, while a gap of 24 hours or more never passes. A
            // retry time already in the past gives a negative span, which also passes.
            if (timeLeft.Days == 0 && timeLeft.Hours <= hours)
            {
                isDueIn = true;
            }

            ScheduledTaskTrace.Info("WeeklySchedule : IsDueIn(" + hours.ToString() + ") is : " + isDueIn.ToString());
            return isDueIn;
        }

        /// <summary>
        /// Builds text such as "Biweekly, on Mondays 3:00 pm" from the start time. It is empty when
        /// no start time is set, and the minutes are always shown as 00.
        /// </summary>
        public override string GetDescription()
        {
            if (this.StartDateTime == null)
                return string.Empty;

            // Periods other than 1 and 2 give text like "3 weekly".
            var recurrence = WeekRecurrence == 1 ? "Weekly" :
                             WeekRecurrence == 2 ? "Biweekly" : string.Format("{0} weekly", WeekRecurrence);

            var weekday = this.StartDateTime.Value.DayOfWeek.ToString();

            var scheduledHour = this.StartDateTime.Value.Hour;
            var amPm = scheduledHour < 12 ? AM : PM;
            // Converts the hour to a 12-hour clock: hour 15 becomes 3 with PM, and hour 0 becomes
            // 12 with AM.
            scheduledHour %= 12;
            if (scheduledHour == 0)
            {
                scheduledHour = 12;
            }
            return string.Format("{0}, on {1}s {2}:00 {3}", recurrence, weekday, scheduledHour, amPm.ToLower());
        }

        /// <summary>
        /// The fixed retry limit that both IsDue and GetNextRetry compare RetryCount against.
        /// </summary>
        public override int GetMaxRetries()
        {
            return 5;
        }

        public override bool Serialize(XmlDocument doc, ref XmlNode outNode)
        {
            bool ret = false;
            try
            {
                // The recurrence element is appended only after the base fields serialize, and
                // only XmlException is turned into false.
                ret = base.Serialize(doc, ref outNode);

                if (ret)
                {
                    XmlNode scheduleNode = doc.CreateNode(XmlNodeType.Element, SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE, null);
                    scheduleNode.InnerText = this.WeekRecurrence.ToString();
                    outNode.AppendChild(scheduleNode);
                }
            }
            catch (XmlException xe)
            {
                ScheduledTaskTrace.Error("WeeklySchedule:Serialize()" + xe.Message);
                ret = false;
            }
            return ret;
        }

        public override bool Deserialize(XmlNode selectedNode)
        {
            bool ret = false;
            try
            {
                ret = base.Deserialize(selectedNode);

                // A missing recurrence node is traced but still returns true. Text that fails to
                // parse leaves WeekRecurrence at its current value, because TryParse overwrites
                // intValue either way.
                if (ret)
                {
                    //SCHEDULE_RECURRENCE_VALUE
                    XmlNode node = selectedNode.SelectSingleNode(SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE);
                    if (node != null)
                    {
                        string val = node.InnerText;
                        int intValue = 1;
                        bool success = int.TryParse(val, out intValue);
                        if (success)
                        {
                            this.WeekRecurrence = intValue;
                        }
                    }
                    else
                    {
                        ScheduledTaskTrace.Error("Schedule:Deserialize()" + SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE + ":node is null");
                    }
                }
            }

            catch (XmlException xe)
            {
                ScheduledTaskTrace.Error("WeeklySchedule:Deserialize()" + xe.Message);
                ret = false;
            }
            return ret;
        }

        public override Schedule.ScheduleType GetScheduleType()
        {
            // Reports the type as weekly for code that handles schedules through the base class.
            return ScheduleType.WeeklySchedule;
        }
    }
}
