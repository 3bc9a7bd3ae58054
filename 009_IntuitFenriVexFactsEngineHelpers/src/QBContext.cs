namespace Intuit.FenriVex.FactsEngine.Helpers
{
    /// <summary>
    /// What the program hands the facts engine host: the company database, the company file's GUID, the user's
    /// tracking opt-in and the file of fact definitions.
    /// </summary>
    public class QBContext
    {
        public string DBConnectionString { get; set; }

        public string CompanyGUID { get; set; }

        public TrackingStatus TrackingStatus { get; set; }

        public string FactDefinitionsFile { get; set; }
    }
}
