using Intuit.FenriVex.FactsEngine.Interfaces;

namespace Intuit.FenriVex.FactsEngine
{
    /// <summary>
    /// The default logger: writes each message to the console, as the event uploader's DebugLogger does.
    /// </summary>
    internal class DebugLogger : EventUploader.DebugLogger, ILogger
    {
    }
}
