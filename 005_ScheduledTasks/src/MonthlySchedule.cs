using System;
using System.Collections;
using System.Linq;
using System.Xml;

namespace ScheduledTasks
{
    public class MonthlySchedule : Schedule
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public MonthlySchedule()
            : base()
        {
            ScheduledTaskTrace.Info("MonthlySchedule() : Initializing a monthly schedule now");
            // Defaults describe an active, never-run monthly schedule; ID -1 marks one not yet
            // stored.
            MonthRecurrence = 1;
            LastScheduleSuccess = LastStatus.Idle;
            RetryCount = 0;
            IsActive = true;
            ID = -1;

        }
        //number of months to recur on
        public int MonthRecurrence { get; set; }

        //specific dates to recur on:
        public BitArray RecurringDates { get; set; }

        /// <summary>
        /// Indicate whether it is the time to run a task . 
        /// </summary>
        /// <returns>true if it is the time to run otherwise false.</returns>
        public override bool IsDue()
        {
            bool isDue = false;
            ScheduledTaskTrace.Info("MonthlySchedule : IsDue - recurrence value is : " + MonthRecurrence.ToString());
            if (!IsActive)
            {
                ScheduledTaskTrace.Info("MonthlySchedule IsDue : Schedule is not active.");
                return false;
            }

            //a null start date indicates an error in schedule information 
            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Info("MonthlySchedule IsDue : StartDateTime is null");
                return false;
            }

            if (LastScheduleSuccess == LastStatus.Success)
            {
                //if the last attempt was a success and the last attempted time is 
                //greater than or equal to the scheduled time of the current 
                //occurrence, isDue is true

                DateTime? currentScheduledTime = GetCurrentScheduledTime();

                ScheduledTaskTrace.Info("MonthlySchedule : IsDue : case Success - currentScheduledTime is : " + currentScheduledTime);
                ScheduledTaskTrace.Info("MonthlySchedule : IsDue : case Success - LastAttemptActual is : " + LastAttemptActual);
                // Due once the current occurrence has arrived and the last success happened no
                // later than it. A success after the occurrence time keeps it not due until the
                // next one.
                if (LastAttemptActual <= currentScheduledTime &&
                    GetCurrentTime() >= currentScheduledTime)
                {
                    isDue = true;
                }
            }
            else if (LastScheduleSuccess == LastStatus.Idle)
            {
                //if the task has never been executed successfully and the current time 
                //is greater than the scheduled time of the current occurence, isDue is true.
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                ScheduledTaskTrace.Info("MonthlySchedule : IsDue : case Idle - currentScheduledTime is : " + currentScheduledTime);

                // An Idle schedule has no last attempt to compare, so reaching the current
                // occurrence is enough.
                if (GetCurrentTime() >= currentScheduledTime)
                {
                    isDue = true;
                }
            }
            else
            {
                //if the last attempt was a failure , isDue is true as long as
                //current retry is not over allowed max retry.
                ScheduledTaskTrace.Info("MonthlySchedule : IsDue : case Fail ");
                // With <= the task stays due while RetryCount equals GetMaxRetries(), allowing one
                // more attempt at the limit.
                if (RetryCount <= GetMaxRetries())
                {
                    isDue = true;
                }
            }
            ScheduledTaskTrace.Info("MonthlySchedule IsDue : Schedule isDue is : " + isDue.ToString() + " now");
            return isDue;
        }

        /// <summary>
        /// Get the most recent past scheduled time which already occurred.
        /// </summary>
        /// <returns>current scheduled time</returns>
        public override DateTime? GetCurrentScheduledTime()
        {
            DateTime? currentSchedule = DateTime.MinValue;

            DateTime? current = GetCurrentTime();

            int monthDays = 30 * MonthRecurrence;
            if (current.Value.Month == 2)
            {
                // February alone uses its real day count; every other month is treated as 30 days,
                // so the period estimate is approximate. With MonthRecurrence 3 in a leap-year
                // February, monthDays is 29 * 3 = 87.
                int monthDayCount = DateTime.DaysInMonth(current.Value.Year, 2);
                monthDays = monthDayCount * MonthRecurrence;
            }

            ScheduledTaskTrace.Info("WeeklySchedule : GetCurrentScheduledTime(), current time is : " + current.Value.ToString());
            ScheduledTaskTrace.Info("WeeklySchedule : GetCurrentScheduledTime(), StartDateTime is : " + StartDateTime);

            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }

            //if now is the first time the schedule is attempted the return schedule
            if (current < StartDateTime)
            {
                currentSchedule = StartDateTime;
            }
            else
            {
                //compute the number of months to recur based on the current time .
                //and get the actual scheduled time the recurrence interval above
                TimeSpan timeSpan = current.Value.Subtract(StartDateTime.Value);
                int days = timeSpan.Days;
                int count = 0;
                if (monthDays > 0)
                {
                    // Integer division counts whole periods already elapsed. With a start of Jan
                    // 15 and now Apr 20, days is 95 and monthDays is 30, so count is 3.
                    count = days / monthDays;
                }
                else
                {
                    ScheduledTaskTrace.Error("Month recurrence value is not set properly.");
                }
                int monthRecurrence = count * MonthRecurrence;
                currentSchedule = StartDateTime.Value.AddMonths(monthRecurrence);

                //for the case when month recurrence is like
                //one, two, three...eleven
                while (current < currentSchedule &&
                    currentSchedule != StartDateTime)
                {
                    monthRecurrence -= MonthRecurrence;
                    currentSchedule = StartDateTime.Value.AddMonths(monthRecurrence);
                }

            }

            //set the scheduled time to start with the begining of the minute
            currentSchedule = currentSchedule.Value.AddMinutes(-currentSchedule.Value.Minute);
            currentSchedule = currentSchedule.Value.AddSeconds(-currentSchedule.Value.Second);
            currentSchedule = currentSchedule.Value.AddMilliseconds(-currentSchedule.Value.Millisecond);

            return currentSchedule;
        }
        /// <summary>
        /// Get the current system time.
        /// </summary>
        /// <returns>Current system time.</returns>
        public override DateTime? GetCurrentTime()
        {
            return DateTime.Now;
        }
        /// <summary>
        /// Get the next schedule occurrence after current time.
        /// </summary>
        /// <returns>next schedule after current time</returns>
        public override DateTime? NextOccurence()
        {
            DateTime? nextSchedule = DateTime.MinValue;
            DateTime? current = GetCurrentTime();

            int monthDays = 30 * MonthRecurrence;
            if (current.Value.Month == 2)
            {
                int monthDayCount = DateTime.DaysInMonth(current.Value.Year, 2);
                monthDays = monthDayCount * MonthRecurrence;
            }


            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }
            if (current < StartDateTime)
            {
                nextSchedule = StartDateTime;
            }

            else
            {
                TimeSpan timeSpan = current.Value.Subtract(StartDateTime.Value);
                int days = timeSpan.Days;
                int count = 0;
                if (monthDays > 0)
                {
                    count = days / monthDays;
                }
                else
                {
                    ScheduledTaskTrace.Error("Month recurrence value is not set correctly.");
                }
                // One recurrence beyond the elapsed periods, so the result should fall after now.
                int monthRecurrence = count * MonthRecurrence + MonthRecurrence;



                nextSchedule = StartDateTime.Value.AddMonths(monthRecurrence);

                //case : Exactly at scheduled time
                if (current > nextSchedule)
                {
                    nextSchedule = StartDateTime.Value.AddMonths(monthRecurrence + MonthRecurrence);
                }

                //case schedule = every month.
                DateTime? currentSchedule = GetCurrentScheduledTime();
                // GetCurrentScheduledTime returns null only for a null StartDateTime, which is
                // already rejected above, so Value is present here.
                TimeSpan timeSpan1 = nextSchedule.Value.Subtract(currentSchedule.Value);
                int days1 = timeSpan1.Days;
                int count1 = 1;
                if (monthDays > 0)
                {
                    // When the gap from the current occurrence spans more than one period, the
                    // estimate overshot and is pulled back a recurrence at a time.
                    count1 = days1 / monthDays;
                }

                while (count1 > 1)
                {
                    //this is the case of monthRecurrence
                    monthRecurrence -= MonthRecurrence;
                    nextSchedule = StartDateTime.Value.AddMonths(monthRecurrence);
                    count1 = nextSchedule.Value.Subtract(currentSchedule.Value).Days / monthDays;
                }

            }

            nextSchedule = nextSchedule.Value.AddMinutes(-nextSchedule.Value.Minute);
            nextSchedule = nextSchedule.Value.AddSeconds(-nextSchedule.Value.Second);
            nextSchedule = nextSchedule.Value.AddMilliseconds(-nextSchedule.Value.Millisecond);

            return nextSchedule;
        }

        /// <summary>
        /// Retrieves the next possible time this runtime should attempt to
        /// run according to the schedule's specifications. This function is
        /// used when the last attempt was a failure or when the task has to
        /// retry to run at another time.
        /// </summary>
        /// <returns>next retry.</returns>
        public override DateTime? GetNextRetry()
        {
            DateTime? next = DateTime.MinValue;

            DateTime? current = GetCurrentTime();

            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null.");
                return null;
            }

            if (LastScheduleSuccess == LastStatus.Idle)
            {
                //if the task has never been run and current time is earlier than schedule start date.
                if (current < StartDateTime)
                {
                    next = StartDateTime;
                }
                else
                {
                    //if the task has never been run and current time is after schedule start date.
                    next = current.Value.AddHours(1);
                }
            }
            else if (LastScheduleSuccess == LastStatus.Success)
            {
                //if the last try is successful and is before current scheduled time.
                if (LastAttemptActual < GetCurrentScheduledTime())
                {
                    next = current.Value.AddHours(1);
                }
                else
                {
                    //if the last try is successful and is after current scheduled time.
                    next = NextOccurence();
                }
            }
            else if (RetryCount >= GetMaxRetries())
            {
                //if program has retried more than 5 times, schedule to retry at next schedule.
                next = NextOccurence();
            }
            else
            {
                //if last try is a failure and retried less than 5 times, schedule to retry 1 hour later.
                current = current.Value.AddHours(1);
                next = current;
            }
            // Unlike the other methods, milliseconds are not cleared here.
            next = next.Value.AddMinutes(-next.Value.Minute);
            next = next.Value.AddSeconds(-next.Value.Second);
            return next;
        }

        /// <summary>
        /// See if the task is due in the next number of hours
        /// </summary>
        /// <param name="hours">in the next number of hours</param>
        /// <returns>true is the task is due in the next number of hours</returns>
        public override bool IsDueIn(int hours)
        {
            bool isIn = false;

            if (!IsActive)
            {
                ScheduledTaskTrace.Info("MonthlySchedule IsDueIn : Schedule is not active.");
                return false;
            }

            DateTime? next = GetNextRetry();
            if (next == null)
            {
                ScheduledTaskTrace.Error("An error occurred because StartDateTime is null.");
                return isIn;
            }

            DateTime? current = GetCurrentTime();

            TimeSpan timeSpan = next.Value.Subtract(current.Value);

            //observe the case where days and hours both need to be considered.
            if (timeSpan.Days == 0 &&
                timeSpan.Hours <= hours)
            {
                isIn = true;
            }

            return isIn;
        }
        /// <summary>
        /// Get the schedule in human readable string.
        /// </summary>
        /// <returns>A human readable string indicates this schedule.</returns>
        public override string GetDescription()
        {
            if (StartDateTime == null)
            {
                return String.Empty;
            }

            string day = GetOrdinal(StartDateTime.Value.Day);
            string runFrequency;

            if (MonthRecurrence == 1)
            {
                runFrequency = "Monthly";
            }
            else if (MonthRecurrence == 3)
            {
                runFrequency = "Quarterly";
            }
            else
            {
                runFrequency = String.Format("{0} months", MonthRecurrence);
            }

            int hour = StartDateTime.Value.Hour;

            string ampm = hour < 12 ? AM : PM;
            // Converts to a 12-hour clock; midnight and noon give 0 and are shown as 12.
            hour = hour % 12;
            if (hour == 0)
            {
                hour = 12;
            }


            // Minutes are not shown, because occurrences are truncated to the whole hour.
            return String.Format("{0}, on the {1} {2}:00 {3}", runFrequency, day, hour, ampm.ToLower());
        }

        /// <summary>
        /// Retrieves the maximum retries total as defined in the schedule
        /// </summary>
        /// <returns>Max retry as defined in schedule</returns>
        public override int GetMaxRetries()
        {
            // The retry limit is fixed, not read from the schedule data.
            return 5;
        }

        /// <summary>
        /// serialize schedule in memory to xml element.
        /// </summary>
        /// <param name="doc">owner of element</param>
        /// <param name="outNode">output node</param>
        /// <returns>true if successfully serialized otherwise false</returns>
        public override bool Serialize(XmlDocument doc, ref XmlNode outNode)
        {
            bool status = false;
            try
            {
                status = base.Serialize(doc, ref outNode);

                if (status == true)
                {
                    //serialize MonthlySchedule specific properties.
                    XmlNode monthExecutionNode = doc.CreateNode(XmlNodeType.Element, SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE, null);
                    // The recurrence is written as a plain integer, which Deserialize reads back.
                    monthExecutionNode.InnerText = MonthRecurrence.ToString();
                    outNode.AppendChild(monthExecutionNode);
                }
            }
            catch (XmlException e1)
            {
                ScheduledTaskTrace.Error("MonthlySchedule:Serialize()" + e1.Message);
                status = false;
            }

            return status;
        }

        /// <summary>
        /// deserialize data from xml node to memory.
        /// </summary>
        /// <param name="selectedNode">data source node</param>
        /// <returns>true if successfully deserialized otherwise false</returns>
        public override bool Deserialize(XmlNode selectedNode)
        {
            bool status = false;
            try
            {
                status = base.Deserialize(selectedNode);
                if (status == true)
                {
                    //deserialize MonthlySchedule specific properties.
                    XmlNode monthExecutionNode = selectedNode.SelectSingleNode(SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE);
                    if (monthExecutionNode != null)
                    {
                        String val = monthExecutionNode.InnerText;
                        int thisval = 1;
                        // An unparsable value leaves the MonthRecurrence already set, 1 after
                        // construction, unchanged.
                        bool success = Int32.TryParse(val, out thisval);
                        if (success)
                        {
                            this.MonthRecurrence = thisval;
                        }

                    }
                    else
                    {
                        // A missing recurrence node is only logged; status stays true and the
                        // earlier value remains.
                        ScheduledTaskTrace.Error("Schedule:Deserialize()" + SchedulerDBNameString.SCHEDULE_RECURRENCE_VALUE + ":node is null");
                    }

                }
            }
            catch (XmlException e1)
            {
                ScheduledTaskTrace.Error("MonthlySchedule:Deserialize()" + e1.Message);
                status = false;
            }
            return status;
        }
        /// <summary>
        /// Get schedule type.
        /// </summary>
        /// <returns>schedule type.</returns>
        public override ScheduleType GetScheduleType()
        {
            return ScheduleType.MonthlySchedule;
        }

    }
}
