namespace Intuit.FenriVex.EventUploader.Interface
{
    /// <summary>
    /// Sends the uploader's events to the analytics service.
    /// </summary>
    public interface IAnalyticsReporter
    {
    }
}
