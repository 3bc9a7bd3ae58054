namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    public interface IFactEvaluator
    {
        /// <summary>
        /// Whether the last EvaluateFacts evaluated all facts (it was due), rather than only the client facts.
        /// </summary>
        bool IsFactEvaluationDone { get; }

        void EvaluateFacts();

        void Abort();
    }
}
