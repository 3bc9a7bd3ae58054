using System;
using System.Xml;

namespace ScheduledTasks
{
    /// <summary>
    /// A schedule which is due once every day at a specified time.
    /// Start and End dates are irrelevant. If date is given in the schedule, 
    /// only the time portion is taken.
    /// </summary>
    public class DailySchedule : Schedule
    {
        /// <summary>
        /// Constructor.
        /// Initializes the DailySchedule by setting default values, making it 
        /// active and indicating that it has not hit a successful attempt
        /// </summary>
        public DailySchedule()
        {
            ScheduledTaskTrace.Info("DailySchedule() : Initializing a daily schedule now");
            // Idle marks a schedule with no attempt since start-up. IsDue and GetNextRetry take
            // their first-run branches while it holds.
            LastScheduleSuccess = Schedule.LastStatus.Idle;
            RetryCount = 0;
            IsActive = true;
            //set the ID to -1, -1 means that the schedule has never been run before
            ID = -1;
        }

        /// <summary>
        /// Returns true if the schedule will be due later than the current time. 
        /// Returns false otherwise.
        /// Call GetCurrentTime() if current machine time needs to be overridden
        /// </summary>
        /// <returns>true for schedule due, false otherwise</returns>
        public override bool IsDue()
        {
            bool bIsDue = false;
            ScheduledTaskTrace.Info("DailySchedule : IsDue - CurrentTime is : " + GetCurrentTime().ToString());
            if (!IsActive)
            {
                ScheduledTaskTrace.Info("DailySchedule IsDue : Schedule is not active.");
                return false;
            }
            // Without a start time no occurrence can be computed, so the schedule is never due.
            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Info("DailySchedule IsDue : StartDateTime is null");
                return false;
            }

            if (LastScheduleSuccess == Schedule.LastStatus.Success)
            {
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                ScheduledTaskTrace.Info("DailySchedule : IsDue : case Success - currentScheduledTime is : " 
                    + currentScheduledTime.ToString());
                ScheduledTaskTrace.Info("DailySchedule : IsDue : case Success - LastAttemptActual is : "
                    + LastAttemptActual.ToString());
                // Due only when the last successful run was at or before this occurrence and the
                // clock has reached it. A run stamped after the occurrence blocks a second run on
                // the same day.
                if (Nullable.Compare(LastAttemptActual, currentScheduledTime) <= 0 && Nullable.Compare(GetCurrentTime(), currentScheduledTime) >= 0)
                {
                    bIsDue = true;
                }
            }
            else if (LastScheduleSuccess == Schedule.LastStatus.Idle)
            {
                //No attempts were made/we have just restarted the scheduler; in this case we 
                //return IsDue = true if the previous attempt was before the current scheduled time.
                DateTime? currentScheduledTime = GetCurrentScheduledTime();
                ScheduledTaskTrace.Info("DailySchedule : IsDue : case Idle - currentScheduledTime is : "
                   + currentScheduledTime.ToString());
                // After a restart with no attempts, any time at or after today's slot counts as
                // due, whatever ran before the restart.
                if (GetCurrentTime() >= currentScheduledTime)
                {
                    bIsDue = true;
                }
            }
            else //LastScheduleSuccess == Schedule.LastStatus.Fail
            {
                //if the schedule is still trying to retry
                //only retry for hours for "DailySchedule"
                ScheduledTaskTrace.Info("DailySchedule : IsDue : case Fail ");
                // The comparison is inclusive, so with a maximum of 5 the schedule still reports
                // due when RetryCount is 5. GetNextRetry stops retrying at that same count.
                if (RetryCount <= GetMaxRetries())
                {
                    bIsDue = true;
                }
            }
            ScheduledTaskTrace.Info("DailySchedule IsDue : Schedule isDue is : " + bIsDue.ToString() + " now");
            return bIsDue;
        }

        /// <summary>
        /// Get the time for the current scheduled occurence.
        /// The time should be restricted within the current date and should be hours prior to the current time.
        /// For example, if the schedule is set for 2007/06/06 3am, and the current time is 2007/06/06 3:15am, 
        /// then GetCurrentScheduledTime() should return 2007/06/06 3:00am(NOT 2007/06/05 3:00am!!!!)
        /// </summary>
        /// <returns></returns>
        public override DateTime? GetCurrentScheduledTime()
        {
            DateTime? currentScheduledTime = new Nullable<DateTime>();
            if (StartDateTime != null)
            {
                DateTime? currentTime = GetCurrentTime();
                ScheduledTaskTrace.Info("DailySchedule : GetCurrentScheduledTime(), current time is : " + currentTime.Value.ToString());
                ScheduledTaskTrace.Info("DailySchedule : GetCurrentScheduledTime(), StartDateTime is : " + StartDateTime.Value.ToString());
                
                // A start still in the future is returned as it is, with its own date, and is then
                // trimmed to the hour below.
                if ( StartDateTime.Value >= currentTime.Value)
                {
                    //if StartTime is currently set to 09 but current hour is 07, the last scheduled occurence was on 09
                    //semantics of the previous schedule (sticked to StartTime) will be satisfied
                    //(spec says last scheduled occurence is 09, not 09:15)
                    currentScheduledTime = StartDateTime;
                }
                else //startTime.Value < currentTime.Value
                {
                    // Only the Hours component of the gap is used, so the result keeps
                    // StartDateTime's hour but today's date. Example: start 2007/06/01 03:00, now
                    // 2007/06/06 05:20, gap 5d 2h 20m, Hours = 2, giving 2007/06/06 03:20 before
                    // minutes and seconds are stripped.
                    TimeSpan   timeDifference = currentTime.Value.Subtract((DateTime)(StartDateTime));
                    currentScheduledTime = currentTime.Value.AddHours( -timeDifference.Hours );
                }
                // Minutes, seconds and milliseconds are cleared so the occurrence falls on the hour;
                // any minutes in StartDateTime are dropped.
                currentScheduledTime = currentScheduledTime.Value.AddMinutes( -currentScheduledTime.Value.Minute );
                currentScheduledTime = currentScheduledTime.Value.AddSeconds( -currentScheduledTime.Value.Second );
                currentScheduledTime = currentScheduledTime.Value.AddMilliseconds( -currentScheduledTime.Value.Millisecond );
            }
            else
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }
            ScheduledTaskTrace.Info("DailySchedule : GetCurrentScheduledTime() : CurrentScheduledTime is : " + currentScheduledTime.Value.ToString());

            return currentScheduledTime;
        }

        /// <summary>
        /// Get current time.
        /// This function can be overridden. Use your time component to get current time.
        /// (override it in this manner :
        ///        return DateTime.Now;
        /// )
        /// </summary>
        /// <returns>Current Time</returns>
        public override DateTime? GetCurrentTime()
        {
            // Local time is used, so daylight saving changes shift the hour arithmetic in the
            // methods above.
            return DateTime.Now;
        }

        /// <summary>
        /// Get the next time this schedule is due.
        /// </summary>
        /// <returns></returns>
        public override DateTime? NextOccurence()
        {
            DateTime? nextOccurrence = new Nullable<DateTime>();
            DateTime? currentTime = GetCurrentTime();
            ScheduledTaskTrace.Info("DailySchedule : NextOccurence(), current time is : " + currentTime.Value.ToString());
            if (StartDateTime != null)
            {
                if (currentTime < StartDateTime)
                {
                    nextOccurrence = StartDateTime;
                }
                else //startTime < currentTime, for example, startTime is 08:00 but current time is 09:00, we need to schedule for tomorrow on 08
                {
                    TimeSpan timeDifference = currentTime.Value.Subtract(StartDateTime.Value);
                    //currentTime need to subtract the time difference, since the time portion of currentTime is irrelevant
                    nextOccurrence = currentTime.Value.AddHours((24 - timeDifference.Hours));
                }
                // Clearing minutes, seconds and milliseconds keeps the result on the hour, so
                // repeated calls within the same hour return the same value.
                nextOccurrence = nextOccurrence.Value.AddMinutes(-nextOccurrence.Value.Minute);
                nextOccurrence = nextOccurrence.Value.AddSeconds(-nextOccurrence.Value.Second);
                nextOccurrence = nextOccurrence.Value.AddMilliseconds(-nextOccurrence.Value.Millisecond);
                ScheduledTaskTrace.Info("DailySchedule : NextOccurence() : nextOccurrence is : " + nextOccurrence.Value.ToString());
                return nextOccurrence;
            }
            else
            {
                ScheduledTaskTrace.Error("StartDateTime is null!");
                return null;
            }
        }

        /// <summary>
        /// Get the exact date and time of the next retry.
        /// For Daily schedule we will retry every hour until the number of retries equal to the maximum number of 
        /// retries (that is, 5 retries = 5 hours)
        /// </summary>
        /// <returns></returns>
        public override DateTime? GetNextRetry()
        {
            DateTime? nextRetry = new Nullable<DateTime>();
            DateTime? currentTime = GetCurrentTime();
            ScheduledTaskTrace.Info("DailySchedule : GetNextRetry(), current time is : " + currentTime.Value.ToString());
            ScheduledTaskTrace.Info("DailySchedule : GetNextRetry(), last status of schedule is : " + LastScheduleSuccess.ToString());
            if (StartDateTime == null)
            {
                ScheduledTaskTrace.Error("StartDateTime is null.");
                return null;
            }
            //case 1 : no attempts have been made since the scheduler started, there is currently no retries
            //The retry time is StartDateTime unless the current time has already passed the StartDateTime
            if (LastScheduleSuccess == Schedule.LastStatus.Idle)
            {
                // Before the first start the retry is the start itself. After it, the retry is one
                // hour from now, rounded down below.
                if (currentTime < StartDateTime)
                {
                    nextRetry = StartDateTime;
                }
                else //the current time has already passed the startDateTime
                {
                    //retry one hour later
                    nextRetry = currentTime.Value.AddHours(1);
                }
            }

            //case 2 : the last attempt was a success, 
            //1) if the last success was before the currentScheduledTime, retry one hour later, that is : on the same schedule
            //2) if the last sucess was on the current schedule, the next retry is the next schedule
            else if (LastScheduleSuccess == Schedule.LastStatus.Success)
            {
                // Less than zero means the last success came before today's slot, so today's
                // occurrence has not run yet and is retried an hour from now.
                if (Nullable.Compare(LastAttemptActual, GetCurrentScheduledTime()) < 0)
                {
                    nextRetry = currentTime.Value.AddHours(1);
                }
                else
                {
                    nextRetry = NextOccurence();
                }
            }
            //Case 3 - the last attempt failed, if we can retry, try and retry it one hour later
            else if (RetryCount >= GetMaxRetries())
            {
                //cannot retry anymore, depends on the primitive "NextOccurence"
                nextRetry = NextOccurence();
            }
            else
            {
                //retry one hour later
                nextRetry = currentTime.Value.AddHours(1);
            }
            // Retry times are rounded down to the hour. For example, a failure at 10:42 gives a
            // retry at 11:00, not 11:42.
            nextRetry = nextRetry.Value.AddMinutes(-nextRetry.Value.Minute);
            nextRetry = nextRetry.Value.AddSeconds(-nextRetry.Value.Second);
            ScheduledTaskTrace.Info("DailySchedule : GetNextRetry(), next retry time is : " + nextRetry.Value.ToString());
            return nextRetry;
        }

        /// <summary>
        /// Check if the schedule is due in the next specified hours.
        /// If the next scheduled run is due in specified number of hours, the schedule will be due after 
        /// <remarks>
        /// for weekly schedule, this will return true if the schedule is due in the next n hours. (the user should specify
        /// 168 as n to test if the schedule will be due within one week.)
        /// for all other schedule, the schedule is due only if the user of the current master scheduler will check. This
        /// is achieved by indicating that this schedule is due in the next 24 hours (or 25? not sure of the accuracy, but
        /// almost impossible for the master scheduler to run twice within one hour).
        /// </remarks>
        /// </summary>
        /// <param name="hours">Number of hours from now the schedule will be due</param>
        /// <returns>true if schedule is due in the next n hours, false otherwise</returns>
        public override bool IsDueIn(int hours)
        {
            bool isDue = false;

            if (!IsActive)
            {
                ScheduledTaskTrace.Info("DailySchedule IsDueIn : Schedule is not active.");
                return false;
            }

            DateTime? nextRetry = GetNextRetry();
            ScheduledTaskTrace.Info("DailySchedule : IsDueIn(), next retry time is : " + nextRetry.ToString());
            // GetNextRetry returns null only when StartDateTime is null.
            if (nextRetry == null)
            {
                ScheduledTaskTrace.Error("DailySchedule : IsDueIn, An error occurred because StartDateTime is null.");
                return isDue;
            }
            DateTime? currentTime = GetCurrentTime();
            ScheduledTaskTrace.Info("DailySchedule : IsDueIn, current time is: " + currentTime.Value.ToString());
            // The gap is measured from the time on the clock now. GetNextRetry reads the clock on
            // its own, so the two readings can differ slightly.
            TimeSpan timeDiff = nextRetry.Value.Subtract( currentTime.Value );

            // Days must be zero, so a next retry a day or more away is never within range, even
            // when hours is 168. A negative gap (retry time already past) gives Days 0 or below
            // and usually passes.
            if (timeDiff.Days == 0 && timeDiff.Hours <= hours)
            {
                isDue = true;
            }
            ScheduledTaskTrace.Info("DailySchedule : IsDueIn(" + hours + ") is : " + isDue.ToString());
            return isDue;
        }

        /// <summary>
        /// Get a description for this type of schedule
        /// </summary>
        /// <returns></returns>
        public override string GetDescription()
        {
            //if the start date/time is null for some reason, return empty description
            if (StartDateTime == null)
            {
                return string.Empty;
            }
            // Converts 0 to 23 into a 12-hour clock: 0 becomes 12 am, 13 becomes 1 pm, and 12
            // stays 12 pm.
            int hours = StartDateTime.Value.Hour;
            string am_pm = (hours < 12) ? Schedule.AM : Schedule.PM;
            hours %= 12;
            if (hours == 0) 
            {
                hours = 12;
            }	
            // Minutes are always shown as 00, which matches the occurrence methods because they
            // drop minutes.
            return string.Format("Daily, at {0}:00 {1}", hours, am_pm.ToLower());
        }

        public override int GetMaxRetries()
        {
            //hard-coded to 5 because no maxRetries is specified (hours can be specified) in the spec.
            //assume there are tons of opportunities for this schedule to try to run during one day
            return 5;
        }

        public override bool Serialize(XmlDocument doc, ref XmlNode outNode)
        {
            bool serializeSucceeds = false;

            try
            {
                // Only XmlException is caught and logged, giving false. Any other exception from
                // the base class is passed to the caller.
                serializeSucceeds = base.Serialize(doc, ref outNode);
            }
            catch (XmlException e)
            {
                ScheduledTaskTrace.Error("DailySchedule:Serialize()" + e.Message);
            }
            return serializeSucceeds;
        }

        public override bool Deserialize(XmlNode selectedNode)
        {
            bool deserializeSucceeds = false;

            try
            {
                // Only XmlException is turned into a false result. Other exceptions are passed to
                // the caller.
                deserializeSucceeds = base.Deserialize(selectedNode);
            }
            catch (XmlException e)
            {
                ScheduledTaskTrace.Error("DailySchedule:Deserialize()" + e.Message);
            }
            return deserializeSucceeds;
        }

        /// <summary>
        /// Get the type of schedule.
        /// For DailySchedule type, return type Schedule.DailySchedule
        /// </summary>
        /// <returns></returns>
        public override Schedule.ScheduleType GetScheduleType()
        {
            return Schedule.ScheduleType.DailySchedule;
        }
    }
}
