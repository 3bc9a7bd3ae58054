/*
 * Routes browser-core log calls to HelpLog at the matching severity. Debug messages are dropped
 * because Debug has an empty body.
 */
using BrowserCore.Interfaces;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Logging;

namespace QBHelpNativeShell.Utils
{
    public class AppShellV2Logger : IBrowserLogger
    {
        public void Debug(string message)
        {
        }

        public void Error(string message)
        {
            HelpLog.LogError(message);
        }

        public void Info(string message)
        {
            HelpLog.LogInfo(message);
        }

        public void Warning(string message)
        {
            HelpLog.LogWarning(message);
        }
    }
}
