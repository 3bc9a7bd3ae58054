namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// The metadata of the current company file.
    /// </summary>
    public interface ICFMetadataProvider
    {
        string CompanyGUID { get; }
    }
}
