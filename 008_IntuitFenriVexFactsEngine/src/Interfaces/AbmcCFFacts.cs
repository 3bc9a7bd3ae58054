namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// A fact as the company database stores it.
    /// </summary>
    public class AbmcCFFacts
    {
        public string FactKey { get; set; }

        public string FactValue { get; set; }

        public string FactType { get; set; }
    }
}
