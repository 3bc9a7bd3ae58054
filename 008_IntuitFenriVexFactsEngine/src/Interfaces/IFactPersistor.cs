namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    public interface IFactPersistor
    {
        /// <summary>
        /// Completes the fact store (from the database when no evaluation was done) and puts it into the cache.
        /// </summary>
        void Persist();
    }
}
