namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// Evaluates the facts of one source type; initialized before and cleaned up after each fact.
    /// </summary>
    public interface IFactSource
    {
        void Initialize(ILogger logger);

        FactValue Evaluate(FactDefinition factDefinition);

        void Cleanup();
    }
}
