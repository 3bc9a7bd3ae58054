/*
 * Completes and caches the fact store after evaluation. When the evaluator reports that evaluation
 * was not done this cycle, it loads stored facts from the DB, drops any whose persisted name
 * matches a fact already in the store, and adds the rest under definitions with source "DB".
 * Afterwards it always asks the store to put its facts into the cache.
 */
using Intuit.FenriVex.FactsEngine.Interfaces;
using System.Collections.Generic;

namespace Intuit.FenriVex.FactsEngine
{
    public class FactPersistor : IFactPersistor
    {
        public void Persist()
        {
            var factStore = Factory.GetInstance<IFactStore>();
            var muSupport = Factory.GetInstance<IMUSupport>();
            var factEvaluator = Factory.GetInstance<IFactEvaluator>();
            var logger = Factory.GetInstance<ILogger>();

            // if we couldn't evaluate the facts we will read the
            // stored facts from the DB and put them into the cache
            if (!factEvaluator.IsFactEvaluationDone)
            {
                // Only QBClient-info facts were evaluated in this case, so the DB supplies the
                // rest.
                var abmcCFFacts = muSupport.GetPersistedFacts();
                var abmcCFFactsDictionary = CreateDBFactDictionary(abmcCFFacts);

                //Iterate through the list of facts in FactStore for a match in the abmcCFFactCaches
                foreach (var factDef in factStore.FactKeyValues.Keys)
                { 
                    string DBFactName = factDef.GetPersistedFactName();
                    AbmcCFFacts fact;
                    // A match is a fact evaluated this cycle; it keeps its fresh value and the DB
                    // copy is dropped.
                    if (abmcCFFactsDictionary.TryGetValue(DBFactName, out fact))
                    {
                        logger.LogWarning("FactoryPersistor", "Duplicate fact found in DB for factname : {0}", DBFactName);
                        abmcCFFactsDictionary.Remove(DBFactName);
                    }
                }

                foreach (var abmcFact in abmcCFFactsDictionary)
                {
                    var cacheFact = abmcFact.Value;
                    // The rebuilt definition carries only the stored key and the source "DB".
                    var factDef = new FactDefinition(cacheFact.FactKey, "DB");
                    var CFVal = new FactValue(cacheFact.FactValue);
                    factStore.Put(factDef, CFVal);
                }
            }
            Factory.GetInstance<IFactStore>().PutFactsToCache();
        }

        private Dictionary<string, AbmcCFFacts> CreateDBFactDictionary(List<AbmcCFFacts> abmcCFFacts)
        {
            var factDictionary = new Dictionary<string, AbmcCFFacts>();
            foreach (var abmcCFFact in abmcCFFacts)
            {
                // Add throws ArgumentException if the DB returns two rows with the same FactKey;
                // keys are compared case-sensitively.
                factDictionary.Add(abmcCFFact.FactKey, abmcCFFact);
            }
            return factDictionary;
        }
    }
}
