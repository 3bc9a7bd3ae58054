namespace Intuit.FenriVex.FactsEngine.Helpers
{
    using Intuit.FenriVex.FactsEngine.Interfaces;

    /// <summary>
    /// The metadata of the current company file, as the event uploader keeps it, for the facts engine.
    /// </summary>
    internal class CFMetadataProvider : EventUploader.CFMetadataProvider, ICFMetadataProvider
    {
        public CFMetadataProvider(string companyGUID)
            : base(companyGUID, string.Empty)
        {
        }
    }
}
