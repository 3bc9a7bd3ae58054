/*
 * Appends timestamped lines, "<local time> <LEVEL> <text>", to olbu.log in the data folder. All
 * four overloads funnel into Write; the two that take an exception force ERROR and append the
 * exception's ToString().
 */
using System;
using System.IO;

namespace OnlineBackup.Utilities
{
    /// <summary>The online backup's log: olbu.log in the data folder.</summary>
    public static class Logger
    {
        public enum OLBULogLevel
        {
            INFO,
            ERROR
        }

        /// <summary>
        /// One lock serializes writers within the process, so lines from different threads do not
        /// interleave.
        /// </summary>
        private static readonly object s_lock = new object();

        public static void WriteToLog(string message, OLBULogLevel level)
        {
            Write(level, message);
        }

        public static void WriteToLog(string message, Exception e)
        {
            Write(OLBULogLevel.ERROR, message + ": " + e);
        }

        public static void WriteToLog(string format, object arg, OLBULogLevel level)
        {
            // Only {0} is filled; a format that uses {1} makes string.Format throw
            // FormatException.
            Write(level, string.Format(format, arg));
        }

        public static void WriteToLog(string format, object arg, Exception e)
        {
            Write(OLBULogLevel.ERROR, string.Format(format, arg) + ": " + e);
        }

        private static void Write(OLBULogLevel level, string text)
        {
            lock (s_lock)
            {
                try
                {
                    // The folder is created on every write because the log may be the first file
                    // written. IOException is swallowed so that a failed write never stops the
                    // caller; other exceptions, such as UnauthorizedAccessException, propagate.
                    Directory.CreateDirectory(OLBUPersistedSettings.DataFolder);
                    File.AppendAllText(Path.Combine(OLBUPersistedSettings.DataFolder, "olbu.log"),
                        DateTime.Now.ToString("s") + " " + level + " " + text + Environment.NewLine);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
