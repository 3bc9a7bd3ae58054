namespace Intuit.FenriVex.EventUploader.Interface
{
    /// <summary>
    /// The configuration the uploader is started with (UploaderConfig when none is given).
    /// </summary>
    public interface IUploaderConfig
    {
    }
}
