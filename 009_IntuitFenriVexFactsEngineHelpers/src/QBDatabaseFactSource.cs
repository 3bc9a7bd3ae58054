/*
 * Evaluates facts over one open connection. Initialize opens it, Evaluate runs a definition's
 * query, and Cleanup closes it, so Evaluate works only between those two calls.
 */
namespace Intuit.FenriVex.FactsEngine.Helpers
{
    using Intuit.FenriVex.FactsEngine.Helpers.Interfaces;
    using Intuit.FenriVex.FactsEngine.Interfaces;

    /// <summary>
    /// Evaluates a fact by its query on the company database: the first value of the first row.
    /// </summary>
    internal class QBDatabaseFactSource : IFactSource
    {
        /// <summary>
        /// The host registers this source under this name, and EngineContext looks it up ignoring
        /// case.
        /// </summary>
        public const string SourceTypeName = "QBDatabase";

        private readonly string connectionString;
        private readonly ICFLockCheck cfLockCheck;
        private QBDatabaseAccess databaseAccess;

        public QBDatabaseFactSource(string dbConnString, ICFLockCheck cfLockCheck)
        {
            this.connectionString = dbConnString;
            this.cfLockCheck = cfLockCheck;
        }

        public void Initialize(ILogger logger)
        {
            this.databaseAccess = new QBDatabaseAccess(this.connectionString, this.cfLockCheck, logger);
            this.databaseAccess.OpenDBConnection();
        }

        public FactValue Evaluate(FactDefinition factDefinition)
        {
            // Whatever the query returns becomes an Evaluated value. Nothing here sets Failed, so
            // an exception from the query passes up to the caller.
            return new FactValue(this.databaseAccess.ExecuteSQLQuery(factDefinition.Query));
        }

        public void Cleanup()
        {
            this.databaseAccess.CloseDBConnection();
        }
    }
}
