using System;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Logging;

namespace Intuit.Jalrato.Map.HelpSystem.HelpUtilities.CrashReporting
{
    /// <summary>
    /// Crash reports of the help viewer. The crash report service is not here: a report goes to the help log.
    /// </summary>
    public class HelpCrashReporting
    {
        private readonly string mAppName;
        private readonly string mDisplayName;
        private readonly string mAppVersion;
        private readonly string mBuildVersion;

        public HelpCrashReporting(string appName, string displayName, string appVersion, string buildVersion)
        {
            mAppName = appName;
            mDisplayName = displayName;
            mAppVersion = appVersion;
            mBuildVersion = buildVersion;
        }

        public void SendUnhandledExceptionReport(Exception exception)
        {
            HelpLog.LogError(string.Format("Crash report {0} ({1}) {2} {3}: {4}", mAppName, mDisplayName, mAppVersion, mBuildVersion, exception));
        }
    }
}
