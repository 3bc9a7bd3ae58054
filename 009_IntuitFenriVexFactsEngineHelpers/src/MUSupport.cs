/*
 * Reads and writes the shared table abmc_cf_facts through QBDatabaseAccess. One row, keyed
 * FactsEngineRunTime, holds the last run time as text. Rows with an empty fact_type hold the
 * facts. Every public method opens its own connection through WithDatabase and closes it before
 * returning.
 */
namespace Intuit.FenriVex.FactsEngine.Helpers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using Intuit.FenriVex.FactsEngine.Helpers.Interfaces;
    using Intuit.FenriVex.FactsEngine.Interfaces;

    /// <summary>
    /// Shares the engine's work between the users of a company file through its table abmc_cf_facts: the time of the
    /// last evaluation and the facts it stored.
    /// </summary>
    internal class MUSupport : IMUSupport
    {
        private const string RunTimeKey = "FactsEngineRunTime";
        private const string RunTimeType = "EngineRun";
        /// <summary>
        /// 24-hour clock, to the second, with no time zone. The kind of a parsed DateTime is
        /// therefore unspecified, and callers must keep to one zone. Invariant culture on both
        /// format and parse keeps the text round-tripping.
        /// </summary>
        private const string RunTimeFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Only rows with an empty fact_type, which leaves out the run-time row (type EngineRun).
        /// </summary>
        private const string FactsQuery = "SELECT fact_key, fact_value, fact_type FROM abmc_cf_facts WHERE fact_type = ''";

        private readonly string connectionString;
        private readonly ICFLockCheck cfLockCheck;
        private readonly ILogger logger;

        public MUSupport(string dbConnString, ICFLockCheck cfLockCheck, ILogger logger)
        {
            this.connectionString = dbConnString;
            this.cfLockCheck = cfLockCheck;
            this.logger = logger;
        }

        /// <summary>
        /// The last evaluation time; MinValue when none was stored.
        /// </summary>
        public DateTime GetFactEngineRunDBTimeStamp()
        {
            // RunTimeKey is a constant, so the concatenation always builds the same query.
            string runTime = this.WithDatabase(db => db.ExecuteSQLQuery(
                "SELECT fact_value FROM abmc_cf_facts WHERE fact_key = '" + RunTimeKey + "'"));
            // Null or empty text, for example when no run was stored yet, gives MinValue. Text
            // that does not match RunTimeFormat makes ParseExact throw FormatException.
            return string.IsNullOrEmpty(runTime)
                ? DateTime.MinValue
                : DateTime.ParseExact(runTime, RunTimeFormat, CultureInfo.InvariantCulture);
        }

        public void SetFactEngineRunDBTimeStamp(DateTime timeStamp)
        {
            string runTime = timeStamp.ToString(RunTimeFormat, CultureInfo.InvariantCulture);
            this.WithDatabase(db =>
            {
                // An update that reports "0" changed no row, so the run-time row is inserted
                // instead.
                if (db.ExecuteSQLQuery("UPDATE abmc_cf_facts SET fact_value = ? WHERE fact_key = ?", runTime, RunTimeKey) == "0")
                {
                    db.ExecuteSQLQuery("INSERT INTO abmc_cf_facts (fact_key, fact_value, fact_type) VALUES (?, ?, ?)",
                        RunTimeKey, runTime, RunTimeType);
                }
                // The result is returned only because WithDatabase requires one.
                return runTime;
            });
        }

        /// <summary>
        /// Updates the stored facts of the same keys and adds the others.
        /// </summary>
        public void PersistFacts(List<AbmcCFFacts> facts)
        {
            this.WithDatabase(db =>
            {
                // Loads the existing fact rows so that UpdateDataSource writes known keys back as
                // updates and new keys as inserts.
                DataSet dataSet = db.FillDataSource(FactsQuery);
                DataTable table = dataSet.Tables[0];
                var rows = new Dictionary<string, DataRow>();
                foreach (DataRow row in table.Rows)
                {
                    // If two rows share a key, the later one wins the lookup and only that row
                    // gets updated.
                    rows[(string)row["fact_key"]] = row;
                }
                foreach (AbmcCFFacts fact in facts)
                {
                    DataRow row;
                    if (!rows.TryGetValue(fact.FactKey, out row))
                    {
                        row = table.NewRow();
                        row["fact_key"] = fact.FactKey;
                        table.Rows.Add(row);
                        // The new row also goes into the lookup, so a key that appears twice in
                        // facts updates this row instead of adding a second one.
                        rows[fact.FactKey] = row;
                    }
                    // A null value is stored as DBNull. A null type is stored as an empty string,
                    // which keeps the row visible to FactsQuery.
                    row["fact_value"] = (object)fact.FactValue ?? DBNull.Value;
                    row["fact_type"] = fact.FactType ?? string.Empty;
                }
                return db.UpdateDataSource(dataSet);
            });
        }

        public List<AbmcCFFacts> GetPersistedFacts()
        {
            return this.WithDatabase(db =>
            {
                var facts = new List<AbmcCFFacts>();
                foreach (DataRow row in db.FillDataSource(FactsQuery).Tables[0].Rows)
                {
                    facts.Add(new AbmcCFFacts
                    {
                        FactKey = (string)row["fact_key"],
                        FactValue = row["fact_value"] as string,
                        FactType = (string)row["fact_type"]
                    });
                }
                return facts;
            });
        }

        /// <summary>
        /// Opening happens before the try, so a failed open closes nothing. Once the connection is
        /// open, the adapter and connection are closed even if the work throws.
        /// </summary>
        private T WithDatabase<T>(Func<QBDatabaseAccess, T> work)
        {
            var databaseAccess = new QBDatabaseAccess(this.connectionString, this.cfLockCheck, this.logger);
            databaseAccess.OpenDBConnection();
            try
            {
                return work(databaseAccess);
            }
            finally
            {
                databaseAccess.CloseDataAdapter();
                databaseAccess.CloseDBConnection();
            }
        }
    }
}
