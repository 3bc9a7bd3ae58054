namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// Sends the facts of the store to the analytics service, with the version of their definitions.
    /// </summary>
    public interface IAnalyticsReporter
    {
        void Push(IFactStore factStore, string version);
    }
}
