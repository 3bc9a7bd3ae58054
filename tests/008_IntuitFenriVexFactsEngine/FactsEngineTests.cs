/*
 * Runs the facts engine host end to end against a database built fresh for each test. The
 * constructor writes the schema and company data into a new database file and points
 * QBHOST_QBDataFolder at the shared folder. StartHost resets Factory and initializes a
 * FactsEngineHost with a QBContext, and Run evaluates the facts in facts.xml. Results are read
 * from the fact store held by Factory, from the analytics reporter's recorded pushes, and from the
 * abmc_cf_facts table. Other tests cover database access, the company file lock check, the
 * uploader context, the shared UID and CryptUtil.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using FactsAnalytics;
using iAnywhere.Data.SQLAnywhere;
using Intuit.FenriVex.EventUploader.Utils;
using Intuit.FenriVex.FactsEngine;
using Intuit.FenriVex.FactsEngine.Helpers;
using Intuit.FenriVex.FactsEngine.Interfaces;
using Xunit;
using Uploader = Intuit.FenriVex.EventUploader;

namespace Tests
{
    /// <summary>
    /// 008 / 009 facts engine and 026 event uploader. The engines' factories, contexts and the per-machine UID are
    /// process-wide, so these tests share one folder for persistence (setting QBDataFolder) and run one at a time.
    /// </summary>
    public class FactsEngineTests : IDisposable
    {
        /// <summary>
        /// This is the company GUID given to every host; the persisted state file and its entries
        /// are keyed by it, as checked at 239 and 265.
        /// </summary>
        private const string CompanyGuid = "5D1D4C1E-0000-4000-8000-000000000001";
        /// <summary>
        /// The folder is static, so every test instance in the run uses the same one; the GUID
        /// suffix keeps it apart from other runs.
        /// </summary>
        private static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "FactsEngineTests" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own database file, which
        /// Dispose deletes.
        /// </summary>
        private readonly string companyFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
        private readonly string connectionString;

        public FactsEngineTests()
        {
            Directory.CreateDirectory(DataFolder);
            // Removing the saved state makes every test start with a run that the machine's state
            // counts as due.
            File.Delete(Path.Combine(DataFolder, "FactsEngineState.xml"));
            Environment.SetEnvironmentVariable("QBHOST_QBDataFolder", DataFolder);
            connectionString = "UID=DBA;PWD=sql;DBF=" + companyFile;
            // The schema script and the company data are concatenated and run as one batch.
            Execute(File.ReadAllText(Path.Combine("Schema", "abmc_cf_facts.sql")) + File.ReadAllText(Data("company.sql")));
        }

        public void Dispose()
        {
            File.Delete(companyFile);
        }

        [Fact]
        public void DueRunEvaluatesStoresReportsAndPersistsState()
        {
            FactsEngineHost host = StartHost(TrackingStatus.OptedIn);
            // The host is opted in, with no saved state and nothing stored, so everything due is
            // evaluated, stored and reported.
            host.Run();

            var facts = Facts();
            Assert.Equal("2", facts["Lists_ActiveCustomers"].Value);
            Assert.Equal("160.75", facts["Sales_OpenInvoices_Amount"].Value);
            Assert.Equal("2", facts["Client_Users"].Value);
            // A fact whose evaluation fails stays in the store with Failed status instead of
            // stopping the run.
            Assert.Equal(FactValueStatus.Failed, facts["Lists_Payroll"].Status);
            Assert.Equal(4, ((FactStore)Factory.GetInstance<IFactStore>()).FactCache.Count);
            // Client facts are not stored; the evaluation time is.
            var stored = StoredFacts();
            Assert.Equal("2", stored["Lists_ActiveCustomers"]);
            Assert.Equal("160.75", stored["Sales_OpenInvoices_Amount"]);
            Assert.False(stored.ContainsKey("Client_Users"));
            Assert.True(stored.ContainsKey("FactsEngineRunTime"));
            // There is exactly one push, and Client_Users is in it although it is not stored in
            // the table.
            var push = Assert.Single(((FactsAnalyticsReporter)Factory.GetInstance<IAnalyticsReporter>()).Pushes);
            Assert.Equal("1.2", push.Item1);
            Assert.Equal("2", push.Item2["Client_Users"]);
            Assert.Contains(CompanyGuid, File.ReadAllText(Path.Combine(DataFolder, "FactsEngineState.xml")));
        }

        [Fact]
        public void RunsInsideTheUploadFrequencyEvaluateOnlyWhatIsDue()
        {
            // Not opted in, the run completes but nothing is pushed.
            StartHost(TrackingStatus.NotOptedIn).Run();
            Assert.Empty(Pushes());
            // This makes all three customers active, so a fresh evaluation would give 3 instead of
            // 2.
            Execute("UPDATE customer SET is_active = 1");

            // Same machine: the persisted state says the run is not due.
            StartHost(TrackingStatus.OptedIn).Run();
            Assert.Empty(Facts());
            Assert.Equal("2", StoredFacts()["Lists_ActiveCustomers"]);

            // Another machine: due by its state, not by the database's time; client facts are evaluated, the
            // others come from the database, nothing is reported or stored.
            File.Delete(Path.Combine(DataFolder, "FactsEngineState.xml"));
            StartHost(TrackingStatus.OptedIn).Run();
            var facts = Facts();
            Assert.Equal("2", facts["Client_Users"].Value);
            Assert.Equal("2", facts["Lists_ActiveCustomers"].Value);
            // Lists_ActiveCustomers reads 2, not 3, because its value was taken from the table, as
            // the DB source type shows.
            Assert.Equal("DB", Factory.GetInstance<IFactStore>().FactKeyValues.Keys.Single(f => f.IdentifierName == "Lists_ActiveCustomers").SourceTypeName);
            Assert.Empty(Pushes());
            Assert.Equal("2", StoredFacts()["Lists_ActiveCustomers"]);
            string lastUpdated;
            // No LastUpdatedTime entry is written for a run that only read from the database.
            Assert.False(Factory.GetInstance<IPersistedEngineState>().TryGetEntry(CompanyGuid, "LastUpdatedTime", out lastUpdated));
        }

        [Fact]
        public void AbortStopsTheRun()
        {
            FactsEngineHost host = StartHost(TrackingStatus.OptedIn);
            var run = new Thread(host.Run);
            run.Start();
            // Waits until the first fact lands in the store or the thread ends, so the test cannot
            // hang if Run finishes before storing anything.
            SpinWait.SpinUntil(() => Factory.GetInstance<IFactStore>().FactKeyValues.Count > 0 || !run.IsAlive);
            host.Abort();
            run.Join();

            // Exactly one fact is in the store, the table holds only the run time, nothing is
            // pushed, and no state file is written.
            Assert.Single(Facts());
            Assert.Equal(new[] { "FactsEngineRunTime" }, StoredFacts().Keys);
            Assert.Empty(Pushes());
            Assert.False(File.Exists(Path.Combine(DataFolder, "FactsEngineState.xml")));
        }

        [Fact]
        public void DatabaseAccessQueriesUpdatesAndRefusesALockedCompanyFile()
        {
            var lockCheck = new CFLockCheck(connectionString);
            var db = new QBDatabaseAccess(connectionString, lockCheck, Factory.GetInstance<ILogger>());
            db.OpenDBConnection();
            // ExecuteSQLQuery returns the first value of the result as a string, and an empty
            // string when there is no row.
            Assert.Equal("3", db.ExecuteSQLQuery("SELECT COUNT(*) FROM customer"));
            Assert.Equal(string.Empty, db.ExecuteSQLQuery("SELECT name FROM customer WHERE customer_id = 99"));
            // The two ? markers are filled in order from the extra arguments; for an update, the
            // result is the affected row count, here customer 1's two invoices.
            Assert.Equal("2", db.ExecuteSQLQuery("UPDATE invoice SET is_paid = ? WHERE customer_id = ?", "1", "1"));
            // UpdateDataSource throws on an empty DataSet that did not come from FillDataSource.
            Assert.Throws<Exception>(() => db.UpdateDataSource(new DataSet()));

            DataSet users = db.FillDataSource("SELECT user_name FROM company_user");
            users.Tables[0].Rows.Add("Payroll clerk");
            // The row added to the filled table is written back, taking company_user from 2 rows
            // to 3.
            Assert.True(db.UpdateDataSource(users));
            db.CloseDataAdapter();
            Assert.Equal("3", db.ExecuteSQLQuery("SELECT COUNT(*) FROM company_user"));
            db.CloseDBConnection();

            using (var other = new SAConnection(connectionString))
            {
                other.Open();
                // A second connection holds an exclusive transaction with an uncommitted change,
                // which the lock check sees as the file being locked and in use.
                new SACommand("BEGIN EXCLUSIVE; DELETE FROM company_user", other).ExecuteNonQuery();
                Assert.True(lockCheck.IsCompanyFileLockedAndInUse());
                Assert.Equal("Company file is locked for exclusive access", Assert.Throws<Exception>(() => db.OpenDBConnection()).Message);
                // Rolling back ends the exclusive transaction without deleting anything, so the
                // check reports unlocked again.
                new SACommand("ROLLBACK", other).ExecuteNonQuery();
            }
            Assert.False(lockCheck.IsCompanyFileLockedAndInUse());
        }

        [Fact]
        public void UploaderContextSharesTheEnginesUidAndRoundTripsEncryptedText()
        {
            // The host is started to reset Factory and initialize the engine before the uploader
            // context is built on the same folder.
            StartHost(TrackingStatus.NotOptedIn);
            new Uploader.EventUploaderContext(null)
                .WithCFMetadataProvider(new Uploader.CFMetadataProvider(CompanyGuid, "9130350000000000"))
                .WithFolderForPersistence(DataFolder)
                .Initialize();
            var context = Uploader.EventUploaderContext.CurrentContext;
            Assert.NotNull(context.EventUploaderConfig);
            // Changing the GUID updates the metadata provider's GUID, while the realm ID given at
            // construction stays.
            context.SetCompanyFileGUID("NEW-GUID");
            Assert.Equal("NEW-GUID", context.CFMetadataProvider.CompanyGUID);
            Assert.Equal("9130350000000000", context.CFMetadataProvider.CompanyRealmID);

            // The uploader's UID matches the one written to FactsEngine.UID and the one the engine
            // returns, so both sides share one ID per machine.
            string uid = Uploader.FactsEngineUid.Instance.GetUid();
            Assert.Equal(uid, File.ReadAllText(Path.Combine(DataFolder, "FactsEngine.UID")));
            Assert.Equal(uid, FactsEngineUid.Instance.GetUid());

            var cryptUtil = new CryptUtil();
            byte[] encrypted = cryptUtil.EncryptData(Encoding.UTF8.GetBytes("hello facts"));
            Assert.NotEqual(Encoding.UTF8.GetBytes("hello facts"), encrypted);
            Assert.Equal("hello facts", Encoding.UTF8.GetString(cryptUtil.DecryptData(encrypted)));
        }

        private static string Data(string name)
        {
            return Path.Combine("008_IntuitFenriVexFactsEngine", name);
        }

        private FactsEngineHost StartHost(TrackingStatus trackingStatus)
        {
            // Factory holds process-wide instances, so it is reset before each host to drop the
            // previous store, reporter and state.
            Factory.Reset();
            var host = new FactsEngineHost();
            host.Initialize(new QBContext
            {
                DBConnectionString = connectionString,
                CompanyGUID = CompanyGuid,
                TrackingStatus = trackingStatus,
                FactDefinitionsFile = Data("facts.xml")
            });
            return host;
        }

        private static Dictionary<string, FactValue> Facts()
        {
            return Factory.GetInstance<IFactStore>().FactKeyValues.ToDictionary(f => f.Key.GetPersistedFactName(), f => f.Value);
        }

        private static IList<Tuple<string, IDictionary<string, string>>> Pushes()
        {
            return ((FactsAnalyticsReporter)Factory.GetInstance<IAnalyticsReporter>()).Pushes;
        }

        private Dictionary<string, string> StoredFacts()
        {
            var stored = new Dictionary<string, string>();
            using (var connection = new SAConnection(connectionString))
            {
                connection.Open();
                using (SADataReader reader = new SACommand("SELECT fact_key, fact_value FROM abmc_cf_facts", connection).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The "as string" cast turns a NULL column value into null instead of
                        // throwing.
                        stored.Add(reader.GetString(0), reader[1] as string);
                    }
                }
            }
            return stored;
        }

        private void Execute(string sql)
        {
            using (var connection = new SAConnection(connectionString))
            {
                connection.Open();
                new SACommand(sql, connection).ExecuteNonQuery();
            }
        }
    }
}
