/*
 * Implements the logger interface by writing each message to the console as one line, whatever its
 * level, with no level marker.
 */
using System;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// class to handle Debug logging for eventuploader
    /// </summary>
    internal class DebugLogger : ILogger
    {
        public void LogDebug(string source, string message, params object[] args)
        {
            WriteLog(source, message, args);
        }

        public void LogInfo(string source, string message, params object[] args)
        {
            WriteLog(source, message, args);
        }

        public void LogWarning(string source, string message, params object[] args)
        {
            WriteLog(source, message, args);
        }

        public void LogError(string source, string message, params object[] args)
        {
            WriteLog(source, message, args);
        }

        private void WriteLog(string source, string message, object[] args)
        {
            string toWrite = this.GetLogMessage(source, message, args);
            Console.WriteLine(toWrite);
        }

        private string GetLogMessage(string source, string message, params object[] args)
        {
            string toWrite = message;
            // Formatting happens only when arguments are given. "a {0}" with no arguments is
            // printed as is, while "a {0}" with 5 prints "a 5".
            if (args != null && args.Length > 0)
            {
                toWrite = string.Format(message, args);
            }
            return toWrite;
        }
    }
}
