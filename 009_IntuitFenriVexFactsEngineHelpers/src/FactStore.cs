/*
 * Keeps the facts of a run in a dictionary keyed by persisted fact name, ignoring case. On request
 * it copies them into a separate cache dictionary for clients. Put and PutFactsToCache lock the
 * same dictionary, so a copy is never taken in the middle of a replacement.
 */
namespace Intuit.FenriVex.FactsEngine.Helpers
{
    using System;
    using System.Collections.Generic;
    using Intuit.FenriVex.FactsEngine.Interfaces;

    /// <summary>
    /// The facts of the engine by their persisted name (a later value of a fact replaces the earlier one), and the
    /// cache that serves the last complete set to clients.
    /// </summary>
    public class FactStore : IFactStore
    {
        private readonly IDictionary<FactDefinition, FactValue> factKeyValues =
            new Dictionary<FactDefinition, FactValue>(new FactNameComparer());

        /// <summary>
        /// Starts empty and with the default comparer. The first PutFactsToCache replaces it with a
        /// copy that uses the name comparer.
        /// </summary>
        private IDictionary<FactDefinition, FactValue> factCache = new Dictionary<FactDefinition, FactValue>();

        public IDictionary<FactDefinition, FactValue> FactKeyValues
        {
            get { return this.factKeyValues; }
        }

        public IDictionary<FactDefinition, FactValue> FactCache
        {
            get { return this.factCache; }
        }

        public void Put(FactDefinition factDefinition, FactValue factValue)
        {
            lock (this.factKeyValues)
            {
                // Remove then Add means a definition whose name differs only in case (for example
                // "Sales" after "SALES") replaces both the key object and the value. An indexer
                // assignment would keep the old key object.
                this.factKeyValues.Remove(factDefinition);
                this.factKeyValues.Add(factDefinition, factValue);
            }
        }

        public void PutFactsToCache()
        {
            lock (this.factKeyValues)
            {
                // A new dictionary each time, so a caller that already holds the earlier FactCache
                // keeps an unchanging set.
                this.factCache = new Dictionary<FactDefinition, FactValue>(this.factKeyValues, new FactNameComparer());
            }
        }

        private class FactNameComparer : IEqualityComparer<FactDefinition>
        {
            public bool Equals(FactDefinition x, FactDefinition y)
            {
                // Names match ignoring case, and GetHashCode upper-cases the name so that equal
                // names give equal hashes.
                return string.Equals(x.GetPersistedFactName(), y.GetPersistedFactName(), StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(FactDefinition obj)
            {
                return obj.GetPersistedFactName().ToUpperInvariant().GetHashCode();
            }
        }
    }
}
