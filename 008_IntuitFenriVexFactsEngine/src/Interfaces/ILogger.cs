namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// Logging of the facts engine: the event uploader's logging (LogDebug / LogInfo / LogWarning / LogError, with
    /// message a format string for args).
    /// </summary>
    public interface ILogger : EventUploader.Interface.ILogger
    {
    }
}
