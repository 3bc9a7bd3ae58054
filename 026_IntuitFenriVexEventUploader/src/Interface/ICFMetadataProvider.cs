namespace Intuit.FenriVex.EventUploader.Interface
{
    /// <summary>
    /// The metadata of the current company file.
    /// </summary>
    public interface ICFMetadataProvider
    {
        string CompanyGUID { get; }

        string CompanyRealmID { get; }

        void UpdateCompanyGUID(string companyFileGUID);
    }
}
