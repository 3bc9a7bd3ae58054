using System;
using System.Diagnostics;

namespace ManagedCommon.Utils.Tracing
{
    /// <summary>
    /// The program's log: each message goes to System.Diagnostics.Trace with its level and time, so whatever
    /// listener the host (or a test) adds receives it.
    /// </summary>
    public static class TraceMessage
    {
        public static void Error(string message)
        {
            Write("ERROR", message);
        }

        public static void Warning(string message)
        {
            Write("WARNING", message);
        }

        public static void Info(string message)
        {
            Write("INFO", message);
        }

        public static void Debug(string message)
        {
            Write("DEBUG", message);
        }

        private static void Write(string level, string message)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, message));
        }
    }
}
