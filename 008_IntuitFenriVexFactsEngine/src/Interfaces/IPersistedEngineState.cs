namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// Engine state kept between runs, by context (the company) and identifier.
    /// </summary>
    public interface IPersistedEngineState
    {
        bool TryGetEntry(string context, string identifier, out string value);

        void AddEntry(string context, string identifier, string value);

        void Save();
    }
}
