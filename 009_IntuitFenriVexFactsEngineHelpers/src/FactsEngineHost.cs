/*
 * Builds the facts engine for one company file. Initialize installs the EngineContext, creates
 * each component once, registers a creator for it that returns that same object, and then
 * constructs the Engine. Run and Abort forward to that engine, so they depend on Initialize having
 * run first.
 */
namespace Intuit.FenriVex.FactsEngine.Helpers
{
    using FactsAnalytics;
    using Intuit.FenriVex.FactsEngine.Interfaces;

    /// <summary>
    /// Starts the facts engine for the program: builds its context and registers the engine's parts over the company
    /// database (fact source, multi-user support, fact store, definitions, metadata) and the analytics reporter.
    /// </summary>
    public class FactsEngineHost : IEngineHost
    {
        private Engine engine;

        public void Initialize(QBContext qbContext)
        {
            // One lock checker shared by the fact source and MUSupport, both on the same
            // connection string.
            var cfLockCheck = new CFLockCheck(qbContext.DBConnectionString);
            // Initialize makes this the current context, so it has to come before anything that
            // reads EngineContext.CurrentContext. Each GetFactSource call for the database source
            // type builds a new QBDatabaseFactSource.
            new EngineContext()
                .WithTrackingEnabled(qbContext.TrackingStatus == TrackingStatus.OptedIn)
                .WithFolderForPersistence(QBExternMethods.GetQBDataFolder())
                .WithFactSource(QBDatabaseFactSource.SourceTypeName, () => new QBDatabaseFactSource(qbContext.DBConnectionString, cfLockCheck))
                .Initialize();

            IFactDefinitionsProvider factDefinitionsProvider = new FactDefinitionsProvider(qbContext.FactDefinitionsFile);
            IFactStore factStore = new FactStore();
            IMUSupport muSupport = new MUSupport(qbContext.DBConnectionString, cfLockCheck, Factory.GetInstance<ILogger>());
            ICFMetadataProvider cfMetadataProvider = new CFMetadataProvider(qbContext.CompanyGUID);
            IAnalyticsReporter analyticsReporter = new FactsAnalyticsReporter();
            // Each creator returns the captured local, so repeated calls give back one instance
            // per type, not a new one each time.
            Factory.SetCreator(() => factDefinitionsProvider);
            Factory.SetCreator(() => factStore);
            Factory.SetCreator(() => muSupport);
            Factory.SetCreator(() => cfMetadataProvider);
            Factory.SetCreator(() => analyticsReporter);

            IFactEvaluator factEvaluator = new FactEvaluator();
            IFactPersistor factPersistor = new FactPersistor();
            Factory.SetCreator(() => factEvaluator);
            Factory.SetCreator(() => factPersistor);

            // Created last, after the context and every creator above are in place.
            this.engine = new Engine();
        }

        public void Run()
        {
            this.engine.Run();
        }

        public void Abort()
        {
            this.engine.Abort();
        }
    }
}
