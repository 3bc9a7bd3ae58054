using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// The default configuration, used when the context is initialized without one.
    /// </summary>
    internal class UploaderConfig : IUploaderConfig
    {
    }
}
