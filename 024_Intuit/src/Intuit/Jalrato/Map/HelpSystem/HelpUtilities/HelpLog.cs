using System.Diagnostics;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.TraceProviders;

namespace Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Logging
{
    /// <summary>
    /// The help system's log; the messages go to its trace provider.
    /// </summary>
    public static class HelpLog
    {
        public static void LogError(string message)
        {
            HelpTraceProvider.Trace(TraceEventType.Error, message);
        }

        public static void LogWarning(string message)
        {
            HelpTraceProvider.Trace(TraceEventType.Warning, message);
        }

        public static void LogInfo(string message)
        {
            HelpTraceProvider.Trace(TraceEventType.Information, message);
        }
    }
}

namespace Intuit.Jalrato.Map.HelpSystem.HelpUtilities.TraceProviders
{
    /// <summary>
    /// The trace source "QBHelp" that the help system's log writes to; the host (or a test) adds its listeners.
    /// </summary>
    public static class HelpTraceProvider
    {
        public static TraceSource Source { get; } = new TraceSource("QBHelp", SourceLevels.All);

        public static void Trace(TraceEventType eventType, string message)
        {
            Source.TraceEvent(eventType, 0, message);
        }
    }
}
