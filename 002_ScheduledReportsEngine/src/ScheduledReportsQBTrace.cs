/*
 * Adapts the scheduled-task trace interface to TraceMessage, sending each level to the
 * TraceMessage method of the same level. Because the interface is implemented explicitly, these
 * methods can be called only through an IScheduledTaskTrace reference.
 */
using ScheduledTasks;
using ManagedCommon.Utils.Tracing;

namespace ScheduledReports.Engine
{
    public class ScheduledReportsQBTrace : IScheduledTaskTrace
    {
        void IScheduledTaskTrace.Info(string message)
        {
            TraceMessage.Info(message);
        }
        void IScheduledTaskTrace.Error(string message)
        {
            TraceMessage.Error(message);
        }
        void IScheduledTaskTrace.Debug(string message)
        {
            TraceMessage.Debug(message);
        }
        void IScheduledTaskTrace.Warning(string message)
        {
            TraceMessage.Warning(message);
        }
    }
}
