namespace Intuit.FenriVex.EventUploader.Interface
{
    /// <summary>
    /// Logging of the event uploader; message is a format string for args.
    /// </summary>
    public interface ILogger
    {
        void LogDebug(string source, string message, params object[] args);

        void LogInfo(string source, string message, params object[] args);

        void LogWarning(string source, string message, params object[] args);

        void LogError(string source, string message, params object[] args);
    }
}
