namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// The map that decodes the uploader's events, handed in through EventUploaderContext.WithEventMap.
    /// </summary>
    public class EventMap
    {
    }
}
