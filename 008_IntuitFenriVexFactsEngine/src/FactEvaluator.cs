/*
 * Evaluates fact definitions against their fact sources, stores the results and lets another
 * thread abort the work. EvaluateFacts reloads definitions, then checks a DB timestamp: when the
 * upload frequency has passed it stamps the DB and evaluates every definition, otherwise only
 * those flagged as QBClient info, and only a full evaluation is persisted to the DB (without
 * QBClient entries). For each definition a fact source is created, initialized, registered in a
 * shared dictionary under a lock, used once and cleaned up. An auto-reset abort event is polled
 * before and after the run and before each source is created, and waited on as a throttle between
 * facts; once it is signaled, that check throws and unwinds the evaluation.
 */
using Intuit.FenriVex.FactsEngine.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Intuit.FenriVex.FactsEngine
{
    public class FactEvaluator : IFactEvaluator
    {
        /// <summary>
        /// FactEvaluator(Logger source name constant)
        /// </summary>
        public const string LoggerSourceName = "FactEvaluator";

        /// <summary>
        /// Tracks the source currently in use, case-insensitively by type name, so Abort can clean
        /// it up from another thread; entries are removed after each fact.
        /// </summary>
        private IDictionary<string, FactSourceState> factSources;

        /// <summary>
        /// Auto-reset: the first wait that sees the signal consumes it, so one Abort makes one
        /// check throw, and an Abort arriving between runs makes the next EvaluateFacts throw at
        /// its first poll.
        /// </summary>
        private EventWaitHandle engineAbortEvent;
        private bool isFactEvaluated;

        /// <summary>
        /// Guards factSources between the evaluating thread and Abort.
        /// </summary>
        private object lockObject = new object();

        private ILogger logger;

        public FactEvaluator()
        {
            engineAbortEvent = new EventWaitHandle(false, EventResetMode.AutoReset);
            factSources = new Dictionary<string, FactSourceState>(StringComparer.InvariantCultureIgnoreCase);
            // Starts true, so IsFactEvaluationDone reports true before any evaluation has run.
            isFactEvaluated = true;
            logger = Factory.GetInstance<ILogger>();
        }

        /// <summary>
        /// CheckForEngineAbort (Check to see engine stories are being aborted or not)
        /// </summary>
        private void CheckForEngineAbort()
        {
            // A zero timeout makes this a non-blocking poll of the abort event.
            ThrottleFactEvaluation(TimeSpan.Zero);
        }

        /// <summary>
        /// EvaluateFacts (Evaluate facts, put them into the fact store and persist them to the Database)
        /// </summary>
        public void EvaluateFacts()
        {
            // Stops before definitions are reloaded when an Abort is already pending.
            CheckForEngineAbort();
            var factDefinitonsProvider = Factory.GetInstance<IFactDefinitionsProvider>();
            var factStore = Factory.GetInstance<IFactStore>();
            var muSupport = Factory.GetInstance<IMUSupport>();
            factDefinitonsProvider.ReloadDefinitions();
            // The DB is stamped before evaluating, so even if evaluation fails or is aborted
            // afterwards, later checks treat it as done until the frequency passes again.
            if (IsEvaluationDue(muSupport))
            {
                isFactEvaluated = true;
                muSupport.SetFactEngineRunDBTimeStamp(DateTime.UtcNow);
            }
            else
            {
                // Not due: EvaluateFactsNow still evaluates the QBClient-info definitions, nothing
                // is persisted, and FactPersistor later fills the rest from the DB.
                isFactEvaluated = false;
            }
            EvaluateFactsNow(factDefinitonsProvider, factStore);
            if (isFactEvaluated)
            {
                PersistToDB(muSupport, factStore);
            }
            CheckForEngineAbort();
        }

        /// <summary>
        /// Abort (abort facts engine)
        /// </summary>
        public void Abort()
        {
            // Sets the event first so the evaluating thread stops at its next check, then cleans
            // up registered sources under the lock used when registering them.
            engineAbortEvent.Set();
            CleanupFactSources();
        }

        /// <summary>
        /// IsFactEvaluationDone Property
        /// </summary>
        public bool IsFactEvaluationDone
        {
            get { return isFactEvaluated; }
        }

        /// <summary>
        /// PersistToDB (Persist the facts to the Database)
        /// </summary>
        /// <param name="muSupport"></param>
        /// <param name="factStore"></param>
        private void PersistToDB(IMUSupport muSupport, IFactStore factStore)
        {
            //Maintain a list of AbmcCFFacts  object for all facts
            var abmcCFFacts = new List<AbmcCFFacts>();
            var factKeyValues = factStore.FactKeyValues;
            foreach (var keyValue in factKeyValues)
            {
                //Do not persist QBClient facts because these need to come from CF everytime
                //If these are persisted then the Restricted QBClients who should be served from the FactCache
                //will always rely on the facts in the DB and never get refreshed with the values from CF.
                if (!keyValue.Key.IsQBClientInfo)
                {
                    //Create individual AbmcCFFacts object that has the FactKey and FactValue and add it to the list
                    var abmcCFFact = new AbmcCFFacts();
                    // This persisted name is the key FactPersistor later matches DB rows against.
                    abmcCFFact.FactKey = keyValue.Key.GetPersistedFactName();
                    // Only the raw value is stored; the FactValue status is not.
                    abmcCFFact.FactValue = keyValue.Value.Value;
                    //Populate it to empty.
                    abmcCFFact.FactType = string.Empty;
                    abmcCFFacts.Add(abmcCFFact);
                }
            }
            // Called once with the whole list, even when it is empty.
            muSupport.PersistFacts(abmcCFFacts);
        }

        private void EvaluateFactsNow(IFactDefinitionsProvider factDefinitonsProvider, IFactStore factStore)
        {
            var factDefinitionsList = factDefinitonsProvider.FactDefinitionsList;
            foreach (var factDefinition in factDefinitionsList)
            {
                // With isFactEvaluated true every definition is evaluated; with false only
                // QBClient-info ones, since those are never read back from the DB.
                if (isFactEvaluated || factDefinition.IsQBClientInfo)
                {
                    ThrottleFactEvaluation();
                    EvaluateFactForEach(factStore, factDefinition);
                }
            }
        }

        private void ThrottleFactEvaluation()
        {
            var engineConfig = Factory.GetInstance<IEngineConfig>();
            if (engineConfig != null)
            {
                // The wait blocks for the full throttle time unless Abort signals earlier; for
                // example, 50 definitions with a 200 ms throttle add at least 10 seconds.
                ThrottleFactEvaluation(engineConfig.ThrottleTimeFactEvaluation);
            }
        }

        private void ThrottleFactEvaluation(TimeSpan waitTime)
        {
            // WaitOne returns true only when the event is signaled within the timeout, and then
            // resets it.
            var aborted = engineAbortEvent.WaitOne(waitTime);
            if (aborted)
            {
                // Propagates out of EvaluateFacts to Engine.Run; a throw from GetFactSource
                // happens before a source exists, so the caller's finally has nothing to clean up.
                throw new Exception("Engine was aborted while Fact Evaluation");
            }
        }

        private void EvaluateFactForEach(IFactStore factStore, FactDefinition factDefinition)
        {
            FactSourceState factSourceState = null;
            try
            {
                // A new source is created for every definition, even when consecutive definitions
                // share a source type.
                factSourceState = GetFactSource(factDefinition.SourceTypeName);
                FactValue factValue = null;

                if (factSourceState.FactSource != null)
                {
                    factValue = EvaluateFact(factSourceState.FactSource, factDefinition);

                }
                else
                {
                    // When creation failed, the stored message becomes the Failed value's message,
                    // so the definition still gets an entry in the store.
                    factValue = new FactValue(null, FactValueStatus.Failed, factSourceState.StatusMessage);
                }

                factStore.Put(factDefinition, factValue);
            }
            finally
            {
                // Cleanup runs even if evaluation or Put throws; a failed creation leaves nothing
                // to clean up.
                if (factSourceState != null && factSourceState.FactSource != null)
                {
                    CleanupFactSource(factDefinition.SourceTypeName, factSourceState.FactSource);
                }
            }
        }

        private FactValue EvaluateFact(IFactSource factSource, FactDefinition factDefinition)
        {
            FactValue factValue = null;
            try
            {
                // Exceptions from the source become a Failed value with the exception message, so
                // one bad fact does not stop the rest; the query itself is logged only at debug
                // level.
                factValue = factSource.Evaluate(factDefinition);
            }
            catch (Exception e)
            {
                logger.LogWarning(LoggerSourceName, "Error evaluating fact:{0}; Error:{1}",
                                  factDefinition, e.ToString());
                logger.LogDebug(LoggerSourceName, "Query:{0}", factDefinition.Query);
                factValue = new FactValue(null, FactValueStatus.Failed, e.Message);
            }
            return factValue;
        }

        private FactSourceState GetFactSource(string factSourceType)
        {
            FactSourceState factSource;
            lock (lockObject)
            {
                // Abort sets the event before taking this lock, so either this poll sees the
                // signal and throws, or Abort's cleanup waits for the lock and then finds the new
                // source registered.
                ThrottleFactEvaluation(TimeSpan.Zero);
                factSource = CreateFactSource(factSourceType);
                // The indexer overwrites any earlier entry for the same type.
                factSources[factSourceType] = factSource;
            }
            return factSource;
        }

        private FactSourceState CreateFactSource(string factSourceType)
        {
            // Default failure state, returned when the context yields no source for this type.
            FactSourceState factSourceState = new FactSourceState() { FactSource = null, StatusMessage = string.Format("Unable to get factSource:{0}", factSourceType) };
            try
            {
                var factSource = EngineContext.CurrentContext.GetFactSource(factSourceType);
                if (factSource != null)
                {
                    factSource.Initialize(logger);
                    factSourceState = new FactSourceState() { FactSource = factSource, StatusMessage = null };
                }
            }
            catch (Exception e)
            {
                logger.LogError(LoggerSourceName, "Error initializing fact source {0}; Error:{1}", factSourceType, e.ToString());
                // If Initialize throws, the state records the exception message and no source, so
                // the fact is stored as Failed.
                factSourceState = new FactSourceState() { FactSource = null, StatusMessage = e.Message };
            }
            return factSourceState;
        }

        private void CleanupFactSources()
        {
            lock (lockObject)
            {
                foreach (var factSourceInfo in factSources)
                {
                    if (factSourceInfo.Value != null && factSourceInfo.Value.FactSource != null)
                    {
                        // Passes false because removing entries while enumerating the dictionary
                        // would throw; Clear removes them all afterwards.
                        CleanupFactSource(factSourceInfo.Key, factSourceInfo.Value.FactSource, false);
                    }
                }
                factSources.Clear();
            }
        }

        private void CleanupFactSource(string factSourceType, IFactSource factSource, bool removeFromFactSources = true)
        {
            try
            {
                // Monitor locks are reentrant, so taking the lock again while CleanupFactSources
                // holds it does not block.
                lock (lockObject)
                {
                    // If Cleanup throws, Remove is skipped and the entry stays until
                    // CleanupFactSources or the next registration for the type.
                    factSource.Cleanup();
                    if (removeFromFactSources)
                    {
                        factSources.Remove(factSourceType);
                    }
                }
            }
            catch (Exception e)
            {
                logger.LogWarning(LoggerSourceName, "Error cleaning up fact source:{0}; Error:{1}",
                                  factSourceType, e.ToString());
            }
        }

        private bool IsEvaluationDue(IMUSupport muSupport)
        {
            bool isFactEvaluationDue = true;
            try
            {
                DateTime dbtimeStamp = muSupport.GetFactEngineRunDBTimeStamp();
                //check if persisted fact is past UploadFrequency
                var engineConfig = Factory.GetInstance<IEngineConfig>(); 
                // Example: a DB stamp of 08:00 UTC with a 12-hour frequency makes evaluation due
                // only after 20:00 UTC.
                if (DateTime.UtcNow > (dbtimeStamp + engineConfig.UploadFrequency))
                {
                    //start Evaluation and update time in DB
                    isFactEvaluationDue = true;
                    logger.LogInfo(LoggerSourceName, "Evaluation is due as per DB timestamp; Last DB time:{0}; Current UTC time:{1}",
                                    dbtimeStamp.ToString(), DateTime.UtcNow.ToString());

                }
                else
                {
                    isFactEvaluationDue = false;
                    logger.LogInfo(LoggerSourceName, "Evaluation is not due as per DB timestamp; Last DB time:{0}; Current UTC time:{1}",
                                                        dbtimeStamp.ToString(), DateTime.UtcNow.ToString());
                }
            }
            catch (Exception e)
            {
                logger.LogError(LoggerSourceName, "Error in IsEvaluationRequired: Error:{0}", e.ToString());
                // Any failure reading the timestamp or config counts as due.
                isFactEvaluationDue = true;
            }

            return isFactEvaluationDue;
        }

        /// <summary>
        /// A set FactSource means creation succeeded; a null one means StatusMessage says why.
        /// </summary>
        private class FactSourceState
        {
            public IFactSource FactSource { get; set; }
            public string StatusMessage { get; set; }
        }
    }

}
