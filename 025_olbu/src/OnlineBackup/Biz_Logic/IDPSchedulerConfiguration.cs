using System;
using System.IO;

namespace OnlineBackup.Biz_Logic
{
    /// <summary>
    /// The backup scheduler's configuration on this machine: the next scheduled backup, kept in IDPScheduler.txt in the
    /// data folder.
    /// </summary>
    public sealed class IDPSchedulerConfiguration
    {
        public static readonly IDPSchedulerConfiguration Instance = new IDPSchedulerConfiguration();

        private static string FilePath
        {
            get { return Path.Combine(OLBUPersistedSettings.DataFolder, "IDPScheduler.txt"); }
        }

        /// <summary>The next scheduled backup; false (and DateTime.MinValue) when none is scheduled.</summary>
        public bool GetNextScheduledBackup(out DateTime nextBackup)
        {
            nextBackup = File.Exists(FilePath)
                ? OLBUPersistedSettings.ParseDateTime(File.ReadAllText(FilePath).Trim(), "IDPScheduler next backup")
                : DateTime.MinValue;
            return nextBackup != DateTime.MinValue;
        }

        public void ScheduleNextBackup(DateTime nextBackup)
        {
            Directory.CreateDirectory(OLBUPersistedSettings.DataFolder);
            File.WriteAllText(FilePath, OLBUPersistedSettings.PrepareDateTimeForStorage(nextBackup));
        }
    }
}
