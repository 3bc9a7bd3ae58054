using ManagedCommon.Utils.Tracing;

namespace FenriVex.Browser.AuthUtils
{
    /// <summary>
    /// The browser sign-in utilities' log: the program's trace log.
    /// </summary>
    class QBBrowserLogger
    {
        public void Info(string message)
        {
            TraceMessage.Info(message);
        }

        public void Error(string message)
        {
            TraceMessage.Error(message);
        }
    }
}
