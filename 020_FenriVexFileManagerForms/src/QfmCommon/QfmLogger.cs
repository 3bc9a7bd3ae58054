using System;
using System.Diagnostics;

namespace QfmCommon.Utilities
{
    /// <summary>
    /// The file manager's log: each message goes to System.Diagnostics.Trace with its time, so whatever listener the
    /// host adds receives it.
    /// </summary>
    public static class QfmLogger
    {
        public static void LogMessage(string message)
        {
            Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [QFM] {1}", DateTime.Now, message));
        }
    }
}
