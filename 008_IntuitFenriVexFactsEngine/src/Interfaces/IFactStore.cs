using System.Collections.Generic;

namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// The facts of a run with their values, and the cache that serves them to clients.
    /// </summary>
    public interface IFactStore
    {
        IDictionary<FactDefinition, FactValue> FactKeyValues { get; }

        void Put(FactDefinition factDefinition, FactValue factValue);

        void PutFactsToCache();
    }
}
