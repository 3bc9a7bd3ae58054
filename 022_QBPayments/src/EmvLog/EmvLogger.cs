/*
 * Passes each IEmvLogger level straight to the matching TraceMessage call, unchanged, so EMV
 * workflow messages land in the program's shared trace log.
 */
using ManagedCommon.Utils.Tracing;

namespace QBPayments.EmvLog
{
    /// <summary>The EMV workflow's log: the program's log (TraceMessage).</summary>
    public class EmvLogger : IEmvLogger
    {
        public void Info(string str)
        {
            TraceMessage.Info(str);
        }

        public void Warning(string str)
        {
            TraceMessage.Warning(str);
        }

        public void Error(string str)
        {
            TraceMessage.Error(str);
        }
    }
}
