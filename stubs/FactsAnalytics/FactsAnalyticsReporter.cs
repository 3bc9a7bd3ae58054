// Stand-in for the analytics service that the facts engine reports to (stubs/FactsAnalytics): nothing is sent; each
// push is recorded (the definitions' version and each fact's persisted name and value) for the caller to read.
using System;
using System.Collections.Generic;
using System.Linq;
using Intuit.FenriVex.FactsEngine.Interfaces;

namespace FactsAnalytics
{
    public class FactsAnalyticsReporter : IAnalyticsReporter
    {
        private readonly List<Tuple<string, IDictionary<string, string>>> pushes = new List<Tuple<string, IDictionary<string, string>>>();

        /// <summary>
        /// Each push: the version, and the facts by name.
        /// </summary>
        public IList<Tuple<string, IDictionary<string, string>>> Pushes
        {
            get { return pushes; }
        }

        public void Push(IFactStore factStore, string version)
        {
            IDictionary<string, string> facts = factStore.FactKeyValues.ToDictionary(fact => fact.Key.GetPersistedFactName(), fact => fact.Value.Value);
            pushes.Add(Tuple.Create(version, facts));
        }
    }
}
