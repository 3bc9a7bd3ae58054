/*
 * Holds the node names and the date-time pattern used when schedules are written to and read from
 * XML, so that serializing and deserializing code look up matching names.
 */
using System;

namespace ScheduledTasks
{
    public class SchedulerDBNameString
    {
        //schedules root node
        public static String SCHEDULE_ROOT_NAME = "Schedules";
        //schedule node
        public static String SCHEDULE_NODE_NAME = "Schedule";

        public static String SCHEDULE_ID = "id";

        public static String SCHEDULE_TYPE = "type";

        public static String SCHEDULE_TIME = "Time";

        public static String SCHEDULE_ISACTIVE = "IsActive";

        public static String SCHEDULE_ISDUE = "IsDue";

        public static String SCHEDULE_STARTDATE = "StartDate";

        public static String SCHEDULE_NAME = "name";

        public static String SCHEDULE_RETRY_COUNT = "RetryCount";

        /// <summary>
        /// MonthlySchedule writes its MonthRecurrence under this name and reads it back by the same
        /// name, so changing it leaves stored values unread and the recurrence stays at its
        /// constructor default of 1.
        /// </summary>
        public static String SCHEDULE_RECURRENCE_VALUE = "RecurrenceValue";

        public static String SCHEDULE_LAST_ATTEMPT = "LastAttempt";

        public static String SCHEDULE_LAST_STATUS = "LastStatus";

        public static String SCHEDULE_INSTALLATION_PATH = "InstallationPath";

        public static String SCHEDULE_COMPANY_FILE_PATH = "CompanyFilePath";

        public static String SCHEDULE_COMPANY_FILE_ID = "CompanyFileId";

        public static String SCHEDULE_SHOW_REMINDER = "ShowReminder";

        public static String SCHEDULE_QB_VERSION_INFO = "QBVersion";

        /// <summary>
        /// HH is the 24-hour clock, so 3 PM is written as 15:00:00, and the month comes before the
        /// day.
        /// </summary>
        public static String SCHEDULE_DATE_TIME_PATTERN = "MM/dd/yyyy HH:mm:ss";

    }
}
