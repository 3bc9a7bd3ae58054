/*
 * Runs one cycle of the facts engine and signals its end through a named manual-reset event: Run
 * resets the event, runs the cycle, and sets it again in a finally block whatever happens. The
 * cycle creates a session id, logs the start, and returns early unless the locally stored last-run
 * time plus the upload frequency has passed. When due, it has the evaluator compute facts, reports
 * them only if tracking is on and evaluation was done, stores the new run time and persists the
 * facts. Start time, end time, session id and the dump flag go into engine diagnostics, which are
 * written to a file when a path is configured.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Intuit.FenriVex.FactsEngine.Interfaces;

namespace Intuit.FenriVex.FactsEngine
{

    /// <summary>
    /// Abort may be called from another thread while Run is in progress: it signals the evaluator
    /// fetched in the constructor, whose next check throws; the exception passes through
    /// RunInternal's finally to Run's catch, so the last-run time is not updated and facts are not
    /// persisted for that cycle.
    /// </summary>
    public class Engine
    {

        /// <summary>
        /// Used both to write and to parse the stored LastUpdatedTime, so changing it makes earlier
        /// stored values fail to parse, and IsEngineRunDue then treats the engine as never run.
        /// </summary>
        private const string PersistedDateTimeFormat = "dd-MM-yyyy HH:mm:ss";
        
        /// <summary>
        /// Name of the event created in the constructor; every EventWaitHandle opened with this
        /// name refers to the same event, and the field not being readonly means a change only
        /// affects engines constructed afterwards.
        /// </summary>
        public static string EngineCompletedEventName = "{EE3A7B4E-2772-41F9-A8EC-EA93726B1680}";

        public static readonly string DiagnosticSourceName = "Engine";

        private ILogger logger;
        private IFactDefinitionsProvider factDefinitionsProvider;
        private IFactEvaluator factEvaluator;
        private IFactPersistor factPesistor;
        private IFactStore factStore;
        private EventWaitHandle engineCompletedEvent;
        private string sessionId;

        /// <summary>
        /// Constructor for initializing the main thread of Facts EngineCompletedEvent to driver the different instances created in Logger, factsEngine, factEvaluator etc.
        /// </summary>
        public Engine()
        {
            // If an event with this name already exists, it is opened and keeps its current state,
            // so engines in the same or other processes share one completion signal.
            engineCompletedEvent = new EventWaitHandle(false, EventResetMode.ManualReset, EngineCompletedEventName);
            // GetInstance throws when no creator is registered for the interface, so creators for
            // all five interfaces must be registered before an Engine is constructed.
            logger = Factory.GetInstance<ILogger>();
            factDefinitionsProvider = Factory.GetInstance<IFactDefinitionsProvider>();
            factEvaluator = Factory.GetInstance<IFactEvaluator>();
            factPesistor = Factory.GetInstance<IFactPersistor>();
            factStore = Factory.GetInstance<IFactStore>();
        }

        /// <summary>
        /// Run() Method is intiating factsEngine with the SetEngineStarte case, and proceed with the RunInternal(),  SetEngineStarte, RunInternal methods covered below.
        /// </summary>
        public void Run()
        {
            // Exceptions from the cycle, including the one raised after Abort, are logged and not
            // rethrown, so Run always returns normally.
            try
            {
                SetEngineStarted();
                RunInternal();
            }
            catch (Exception e)
            {
                // we had trouble with the whole thing
               logger.LogError(DiagnosticSourceName, "Error running facts engine; Error:{0}", e.ToString());
            }
            finally
            {
                // Set in finally so waiters on the named event are released after success, an
                // early return or a failure alike.
                SetEngineCompleted();
            }

        }

        /// <summary>
        /// Abort() Method to abort factEvaluation.
        /// </summary>
        public void Abort()
        {
            logger.LogInfo(DiagnosticSourceName, "Setting flag for abort");
            factEvaluator.Abort();
        }

        /// <summary>
        /// RunInternal() Method will perform call the EvaluateFacts and ReportFactsToServer
        /// </summary>
        private void RunInternal()
        {
            try
            {
                // Created first so LogEngineStart can include the session id in its log line.
                CreateSessionId();
                LogEngineStart();
                if (!IsEngineRunDue())
                {

                    // The early return still runs the finally below, so end time and diagnostics
                    // are recorded and Run still sets the completion event; nothing is evaluated
                    // or persisted.
                    return;
                }
                FactsEngineUid.Instance.EnsureAvailable();
                // EvaluateFacts may itself find evaluation not due by its DB timestamp;
                // IsFactEvaluationDone is then false, which skips reporting and the local time
                // update, and makes Persist load stored facts from the DB.
                factEvaluator.EvaluateFacts();
                if (FactsCanBeReported())
                {
                    ReportFactsToServer(factStore, factDefinitionsProvider);
                }
                // Runs before Persist, so a later failure in Persist still leaves the new run time
                // stored.
                UpdateLastRunTimeLocally();
                factPesistor.Persist();
            }
            finally
            {
                // Runs on every path, including exceptions, so the end time is in the diagnostics
                // before they are dumped.
                LogEngineEnd();
                DumpDiagnostics();
            }
        }

        /// <summary>
        /// Method will return True if EngineRun time exceeds the upload frequency
        /// </summary>
        /// <returns></returns>
        private bool IsEngineRunDue()
        {
            var isRunDue = false;
            // A missing or unparseable entry keeps MinValue, and MinValue plus the frequency is
            // long past, so such a case always counts as due.
            var lastUpdatedTime = DateTime.MinValue;
            var persistEngineState = Factory.GetInstance<IPersistedEngineState>();
            var metadataProvider = Factory.GetInstance<ICFMetadataProvider>();
            var engineConfig = Factory.GetInstance<IEngineConfig>();

            //get company guid
            string companyGuid = metadataProvider.CompanyGUID;
            string persistedTime = string.Empty;
            DateTime persistedDateTime;
            // Keyed by the company GUID, so each company has its own last-run time.
            if (persistEngineState.TryGetEntry(companyGuid, "LastUpdatedTime", out persistedTime))
            {
                if(DateTime.TryParseExact(persistedTime, PersistedDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out persistedDateTime))
                    lastUpdatedTime = persistedDateTime;
            }

            // Example: a stored time of 10:00:00 with a 6-hour frequency gives 16:00:00; a check
            // at 15:59 UTC is not due, and one just after 16:00 is due.
            var nextRunTime = lastUpdatedTime + engineConfig.UploadFrequency;
            // Strictly greater, so a check at exactly the next run time is still not due.
            if (DateTime.UtcNow > nextRunTime)
            {
                isRunDue = true;
                logger.LogInfo(DiagnosticSourceName, "Engine run is due; Last run time:{0}",
                               lastUpdatedTime.ToString(PersistedDateTimeFormat, CultureInfo.InvariantCulture));
            }
            else
            {
                logger.LogInfo(DiagnosticSourceName, "Engine run is not due; Last run time:{0}",
                               lastUpdatedTime.ToString(PersistedDateTimeFormat, CultureInfo.InvariantCulture));
            }
            return isRunDue;
        }

        /// <summary>
        /// UpdateLastRunTimeLocally() Method - Updating the Lastupdated time for new Facts in "Persisted"
        /// </summary>
        private void UpdateLastRunTimeLocally()
        {
            // Asks Factory for an evaluator rather than using the field; the result reflects this
            // cycle only when the registered creator returns the instance that ran.
            if (!Factory.GetInstance<IFactEvaluator>().IsFactEvaluationDone)
            {
                return;
            }
            var persistEngineState = Factory.GetInstance<IPersistedEngineState>();
            var metadataProvider = Factory.GetInstance<ICFMetadataProvider>();
            string CId = metadataProvider.CompanyGUID;
            // Stored as UTC in the shared format, which IsEngineRunDue parses back and compares
            // with UtcNow.
            string time = DateTime.UtcNow.ToString(PersistedDateTimeFormat, CultureInfo.InvariantCulture);
            persistEngineState.AddEntry(CId, "LastUpdatedTime", time);
            persistEngineState.Save();
        }

        /// <summary>
        /// Method will check whether facts can be reported (tracking enabled and fact evaluation done this cycle).
        /// When this Method returns false, ReportFactsToServer is not called.
        /// </summary>
        /// <returns></returns>
        private bool FactsCanBeReported()
        {
            //FactsCanBeReported depends on tracking enabled and fact evaluation done this cycle
            return EngineContext.CurrentContext.TrackingEnabled &&
                    Factory.GetInstance<IFactEvaluator>().IsFactEvaluationDone;
        }

        /// <summary>
        /// ReportFactsToServer() Method pushes the facts from the fact store to the analytics reporter.
        /// </summary>
        /// <param name="factStore"></param>
        /// <param name="factDefinitonsProvider"></param>
        private void ReportFactsToServer(IFactStore factStore, IFactDefinitionsProvider factDefinitonsProvider)
        {
            var analyticsreproter = Factory.GetInstance<IAnalyticsReporter>();
            // Receives the store as filled by EvaluateFacts together with the version read from
            // this definitions provider.
            analyticsreproter.Push(factStore, factDefinitonsProvider.Version);
        }

        private void SetEngineStarted()
        {
            // Reset before any work so waiters on the named event block until this run finishes.
            engineCompletedEvent.Reset();
        }

        private void SetEngineCompleted()
        {
            engineCompletedEvent.Set();
        }

        private void CreateSessionId()
        {
            // Format "D" gives the 36-character hyphenated form, then upper-cased so the logged
            // and diagnostic ids look the same.
            sessionId = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
            sessionId = sessionId.ToUpperInvariant();
            var engineDiagnostics = Factory.GetInstance<IEngineDiagnostics>();
            engineDiagnostics.AddEntry(DiagnosticSourceName, DiagnosticIdentifiers.SessionId, sessionId);
        }

        private void LogEngineStart()
        {
            var currentLocalTime = DateTime.Now;
            // Local time with milliseconds, unlike the UTC, seconds-only format used for the
            // stored last-run time.
            var timeString = currentLocalTime.ToString("dd-MM-yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture);
            var engineDiagnostics = Factory.GetInstance<IEngineDiagnostics>();
            engineDiagnostics.AddEntry(DiagnosticSourceName, DiagnosticIdentifiers.StartTime, timeString);
            logger.LogInfo(DiagnosticSourceName, "FactEngine started; Start time:{0}; SessionId:{1}", timeString, sessionId);
        }

        private void LogEngineEnd()
        {
            var timeString = DateTime.Now.ToString("dd-MM-yyyy HH:mm:ss.fff", CultureInfo.InvariantCulture);
            var engineDiagnostics = Factory.GetInstance<IEngineDiagnostics>();
            engineDiagnostics.AddEntry(DiagnosticSourceName, DiagnosticIdentifiers.EndTime, timeString);
            logger.LogInfo(DiagnosticSourceName, "FactEngine ended; End time:{0}", timeString);
        }

        private void DumpDiagnostics()
        {
            var engineDiagnostics = Factory.GetInstance<IEngineDiagnostics>();
            var engineConfig = Factory.GetInstance<IEngineConfig>();
            // A null or empty path turns dumping off; the decision is added as an entry before the
            // dump so it appears in the file itself.
            var dumpToFile = !string.IsNullOrEmpty(engineConfig.DiagnosticsFilePath);
            engineDiagnostics.AddEntry(DiagnosticSourceName, DiagnosticIdentifiers.DumpDiagnosticsToFile, dumpToFile.ToString());
            if (dumpToFile)
            {
                try
                {
                    // FileMode.Create truncates an earlier dump, so the file holds only the latest
                    // cycle; ReadWrite sharing lets other readers keep it open.
                    using (var stream = File.Open(engineConfig.DiagnosticsFilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                    {
                        engineDiagnostics.DumpToStream(stream);
                    }
                }
                catch (Exception e)
                {
                    // Only logged, because this runs inside RunInternal's finally, and throwing
                    // here would replace an exception already leaving the cycle.
                    logger.LogWarning(DiagnosticSourceName, "Error while dumping diagnostics:{0}", e.ToString());
                }
            }
        }

        /// <summary>
        /// Entry keys used with the "Engine" diagnostic source.
        /// </summary>
        private static class DiagnosticIdentifiers
        {
            public static readonly string StartTime = "StartTime";
            public static readonly string EndTime = "EndTime";
            public static readonly string DumpDiagnosticsToFile = "DumpDiagnosticsToFile";
            public static readonly string SessionId = "SessionId";
        }
    }
}
