using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using QBSearchIndexer;
using QBSearchIndexer.DataSearcher;
using Sap.Data.SQLAnywhere;

namespace Host.Commands
{
    /// <summary>
    /// 032 company-file search. The Host plays the native core: it creates a company file (a SQLite file through
    /// stubs/SQLAnywhere, from 032's CompanyFile.sql), tells the host stand-in which file is open (DBConnectionString),
    /// takes the refresh lock and starts the indexer, and hands the searchers the index's key and IV from the file.
    /// </summary>
    public static class SearchIndexerCommands
    {
        private const string RefreshLock = "QBSearch Refresh";
        private const string KeyPreference = "QBSEARCH.INDEXSECURITYKEY";
        private const string IVPreference = "QBSEARCH.INDEXSECURITYIV";

        /// <summary>
        /// A company file with the search tables and view, a new index key (32 characters) and IV (16), and the rows of
        /// a tab-separated file: entity type (name or number), entity id, amount (empty: none), date, search data.
        /// </summary>
        public static void CreateCompanyFile(string companyFile, string rowsFile)
        {
            using (SAConnection connection = OpenCompanyFile(companyFile))
            using (SATransaction transaction = (SATransaction)connection.BeginTransaction())
            {
                Execute(connection, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CompanyFile.sql")));
                string[] preferences = { KeyPreference, NewSecret(16), IVPreference, NewSecret(8) };
                for (int id = 1; id <= 2; id++)
                {
                    Execute(connection, "INSERT INTO cf_pref_attribute (preference_id, preference_name) VALUES (?, ?)", id, preferences[2 * id - 2]);
                    Execute(connection, "INSERT INTO cf_pref_attribute_value (preference_id, preference_value) VALUES (?, ?)", id, preferences[2 * id - 1]);
                }
                foreach (string line in File.ReadAllLines(rowsFile))
                {
                    if (line.Length == 0 || line.StartsWith("#"))
                    {
                        continue;
                    }
                    string[] row = line.Split('\t');
                    Execute(connection, "INSERT INTO search_entity (entity_type, entity_id, amount_amt, transaction_date, search_data) VALUES (?, ?, ?, ?, ?)",
                        (short)(EntityTypes)Enum.Parse(typeof(EntityTypes), row[0]), int.Parse(row[1]),
                        row[2].Length == 0 ? (object)DBNull.Value : decimal.Parse(row[2], CultureInfo.InvariantCulture),
                        DateTime.Parse(row[3], CultureInfo.InvariantCulture), row[4]);
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// One index refresh as the program runs it: the open company file given to the host stand-in, the refresh
        /// lock taken (a lock that is already there refuses the refresh), QBSearchIndexer.StartIndexer, and the
        /// host's thread running the indexer's completion until IndexingCompleted; then the session's search-user
        /// connection is closed. Gives the completion's arguments (Error holds a failure).
        /// </summary>
        public static RunWorkerCompletedEventArgs BuildIndex(string companyFile)
        {
            OpenInHost(companyFile);
            using (SAConnection connection = OpenCompanyFile(companyFile))
            {
                Execute(connection, "INSERT INTO LOCKS (lock_key, lock_recval) VALUES (?, 0)", RefreshLock);
            }
            RunWorkerCompletedEventArgs completed = null;
            EventHandler onCompleted = (sender, e) => completed = (RunWorkerCompletedEventArgs)e;
            SynchronizationContext previous = SynchronizationContext.Current;
            var hostThread = new HostThread();
            SynchronizationContext.SetSynchronizationContext(hostThread);
            QBSearchIndexer.QBSearchIndexer.IndexingCompleted += onCompleted;
            try
            {
                QBSearchIndexer.QBSearchIndexer.StartIndexer(companyFile);
                hostThread.RunUntil(() => completed != null);
            }
            finally
            {
                QBSearchIndexer.QBSearchIndexer.IndexingCompleted -= onCompleted;
                SynchronizationContext.SetSynchronizationContext(previous);
                ConnectionManager.Instance.CloseSearchIndexUserConnection();
            }
            return completed;
        }

        /// <summary>
        /// The rows of the refresh lock left in the company file.
        /// </summary>
        public static long RefreshLockRows(string companyFile)
        {
            using (SAConnection connection = OpenCompanyFile(companyFile))
            using (SACommand command = new SACommand("SELECT COUNT(*) FROM LOCKS WHERE lock_key = ?", connection))
            {
                command.Parameters.Add(new SAParameter { Value = RefreshLock });
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// A keyword search with the filter (null: none), the matches decrypted: entity type, id, date, amount and
        /// search data of each, grouped by entity type.
        /// </summary>
        public static List<Hashtable> Search(string companyFile, string keyword, FilterData filter)
        {
            var searcher = new QBIndexSearcher(companyFile);
            var found = new List<Hashtable>();
            if (!searcher.IsIndexValid())
            {
                throw new InvalidOperationException("No search index beside " + companyFile);
            }
            searcher.InitializeComponents();
            try
            {
                searcher.InitializeDataSecurity(Preference(companyFile, KeyPreference), Preference(companyFile, IVPreference));
                searcher.SearchKeyword(keyword, filter);
                var results = (QBIndexSearcherResultSet)searcher.GetEnumerator();
                foreach (EntityTypes type in Enum.GetValues(typeof(EntityTypes)))
                {
                    while (results.MoveNext(type))
                    {
                        // a record that can't be read back comes as null and is left out
                        var item = (Hashtable)results.Current;
                        if (item != null)
                        {
                            found.Add(item);
                        }
                    }
                }
            }
            finally
            {
                searcher.ReleaseComponents();
            }
            return found;
        }

        /// <summary>
        /// Up to count words of the suggestion index that start with the prefix.
        /// </summary>
        public static List<string> Suggest(string companyFile, string prefix, int count)
        {
            var searcher = new QBSuggestionSearcher(companyFile);
            var words = new List<string>();
            if (!searcher.IsIndexValid())
            {
                throw new InvalidOperationException("No suggestion index beside " + companyFile);
            }
            searcher.InitializeComponents();
            try
            {
                if (searcher.SearchSuggestions(prefix + "*", count))
                {
                    foreach (string word in searcher)
                    {
                        words.Add(word);
                    }
                }
            }
            finally
            {
                searcher.ReleaseComponents();
            }
            return words;
        }

        public static string LastRefreshTime(string companyFile)
        {
            var searcher = new QBIndexSearcher(companyFile);
            searcher.InitializeComponents();
            try
            {
                return searcher.GetLastIndexRefreshTime();
            }
            finally
            {
                searcher.ReleaseComponents();
            }
        }

        [HostCommand("search-company", "search-company <company-file> <rows.tsv>", "032 create a company file with search data")]
        private static int CreateCompany(string[] args)
        {
            CreateCompanyFile(args[0], args[1]);
            Console.WriteLine("created {0}", args[0]);
            return 0;
        }

        [HostCommand("search-index", "search-index <company-file>", "032 build the search and suggestion indexes of a company file")]
        private static int Index(string[] args)
        {
            RunWorkerCompletedEventArgs completed = BuildIndex(args[0]);
            if (completed.Error != null)
            {
                Console.WriteLine("indexing failed: {0}", completed.Error.Message);
            }
            Console.WriteLine("search index {0}: {1}", args[0] + ".SearchIndex", new QBIndexSearcher(args[0]).IsIndexValid() ? "built" : "none");
            Console.WriteLine("suggestion index {0}: {1}", Path.Combine(args[0] + ".SearchIndex", "SuggestionIndex"),
                new QBSuggestionSearcher(args[0]).IsIndexValid() ? "built" : "none");
            Console.WriteLine("refresh lock rows left: {0}", RefreshLockRows(args[0]));
            return completed.Error == null ? 0 : 1;
        }

        [HostCommand("search-keyword", "search-keyword <company-file> <keyword> [<from yyyyMMdd> <to yyyyMMdd> [EqualTo|GreaterThan|LesserThan <amount> | InBetween <low> <high>]]",
            "032 keyword search with date and amount filters")]
        private static int Keyword(string[] args)
        {
            FilterData filter = null;
            if (args.Length > 2)
            {
                FilterType type = args.Length > 4 ? (FilterType)Enum.Parse(typeof(FilterType), args[4]) : FilterType.None;
                float[] amounts = { 0, 0 };
                for (int i = 5; i < args.Length; i++)
                {
                    amounts[type == FilterType.InBetween ? i - 5 : 1] = float.Parse(args[i], CultureInfo.InvariantCulture);
                }
                filter = new FilterData(args[2], args[3], type, amounts[0], amounts[1]);
            }
            List<Hashtable> found = Search(args[0], args[1], filter);
            Console.WriteLine("{0} found", found.Count);
            foreach (Hashtable item in found)
            {
                Console.WriteLine("{0} {1} {2:yyyy-MM-dd} {3}: {4}", (EntityTypes)int.Parse((string)item["entity_type"]), item["entity_id"],
                    item["transaction_date"], item["amount_amt"], item["search_data"]);
            }
            return 0;
        }

        [HostCommand("search-suggest", "search-suggest <company-file> <prefix> [count]", "032 suggestions for a prefix")]
        private static int Suggestions(string[] args)
        {
            Suggest(args[0], args[1], args.Length > 2 ? int.Parse(args[2]) : 10).ForEach(Console.WriteLine);
            return 0;
        }

        [HostCommand("search-refresh-time", "search-refresh-time <company-file>", "032 last refresh time of the search index")]
        private static int RefreshTime(string[] args)
        {
            Console.WriteLine(LastRefreshTime(args[0]));
            return 0;
        }

        /// <summary>
        /// The host stand-in's open company file: its connection string names the file.
        /// </summary>
        private static void OpenInHost(string companyFile)
        {
            var builder = new SAConnectionStringBuilder();
            builder["DBN"] = Path.GetFileNameWithoutExtension(companyFile);
            builder["DBF"] = Path.GetFullPath(companyFile);
            Environment.SetEnvironmentVariable("QBHOST_DBConnectionString", builder.ConnectionString);
        }

        private static SAConnection OpenCompanyFile(string companyFile)
        {
            var builder = new SAConnectionStringBuilder();
            builder["DBF"] = Path.GetFullPath(companyFile);
            var connection = new SAConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        private static string Preference(string companyFile, string name)
        {
            using (SAConnection connection = OpenCompanyFile(companyFile))
            using (SACommand command = new SACommand("SELECT v.preference_value FROM cf_pref_attribute a, cf_pref_attribute_value v "
                + "WHERE a.preference_id = v.preference_id AND a.preference_name = ?", connection))
            {
                command.Parameters.Add(new SAParameter { Value = name });
                return (string)command.ExecuteScalar();
            }
        }

        private static void Execute(SAConnection connection, string sql, params object[] values)
        {
            using (SACommand command = new SACommand(sql, connection))
            {
                foreach (object value in values)
                {
                    command.Parameters.Add(new SAParameter { Value = value });
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Random bytes as hex: twice as many characters, which the index's cipher takes as one byte each.
        /// </summary>
        private static string NewSecret(int bytes)
        {
            byte[] secret = new byte[bytes];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(secret);
            }
            return BitConverter.ToString(secret).Replace("-", string.Empty);
        }

        /// <summary>
        /// The host's UI thread: runs what is posted to it (the indexer's completion), in order, on the thread that
        /// waits, as the native host's message loop does.
        /// </summary>
        private sealed class HostThread : SynchronizationContext
        {
            private readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> m_posted = new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();

            public override void Post(SendOrPostCallback d, object state)
            {
                m_posted.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }

            public void RunUntil(Func<bool> done)
            {
                KeyValuePair<SendOrPostCallback, object> posted;
                while (!done())
                {
                    if (!m_posted.TryTake(out posted, TimeSpan.FromMinutes(2)))
                    {
                        throw new TimeoutException("The indexer did not complete");
                    }
                    posted.Key(posted.Value);
                }
            }
        }
    }
}
