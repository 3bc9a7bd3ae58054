/*
 * Runs one facts-engine cycle against a company database file, then prints several results. These
 * are the facts in the store, the analytics pushes, the fact rows stored in the database, the
 * persisted last-update time and the engine uid. The store and the reporter are fetched through
 * Factory.GetInstance after Initialize and cast to their concrete types to reach their contents.
 * With "abort", the cycle runs on a worker thread that is aborted once the first fact appears.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using FactsAnalytics;
using iAnywhere.Data.SQLAnywhere;
using Intuit.FenriVex.FactsEngine;
using Intuit.FenriVex.FactsEngine.Helpers;
using Intuit.FenriVex.FactsEngine.Interfaces;

namespace Host.Commands
{
    internal static class FactsEngineCommands
    {
        [HostCommand("factsengine", "factsengine <company file> <fact definitions> <company guid> [tracking] [abort]",
            "008/009 facts engine: one cycle on the company file (folder: setting QBDataFolder)")]
        private static int FactsEngine(string[] args)
        {
            // The full path makes a relative file name resolve against the current directory; the
            // same string is reused at the end to read the stored rows.
            string connectionString = "UID=DBA;DBF=" + Path.GetFullPath(args[0]);
            var host = new FactsEngineHost();
            host.Initialize(new QBContext
            {
                DBConnectionString = connectionString,
                CompanyGUID = args[2],
                TrackingStatus = args.Contains("tracking") ? TrackingStatus.OptedIn : TrackingStatus.NotOptedIn,
                FactDefinitionsFile = args[1]
            });
            var factStore = (FactStore)Factory.GetInstance<IFactStore>();
            if (args.Contains("abort"))
            {
                // Aborted once the first fact is in the store.
                var run = new Thread(host.Run);
                run.Start();
                // Polls every millisecond until the run ends or the store holds a fact; Abort is
                // called in either case.
                while (run.IsAlive && factStore.FactKeyValues.Count == 0)
                {
                    Thread.Sleep(1);
                }
                host.Abort();
                // Join waits for the worker to end, so the printing below never reads the store
                // while the cycle is still writing it.
                run.Join();
            }
            else
            {
                host.Run();
            }

            Console.WriteLine("Facts:");
            foreach (var fact in factStore.FactKeyValues)
            {
                Console.WriteLine("  {0} = {1} ({2}{3})", fact.Key.GetPersistedFactName(), fact.Value.Value, fact.Value.Status,
                    fact.Value.StatusMessage == null ? string.Empty : ": " + fact.Value.StatusMessage);
            }
            Console.WriteLine("Facts in the cache: {0}", factStore.FactCache.Count);
            Console.WriteLine("Reported:");
            foreach (var push in ((FactsAnalyticsReporter)Factory.GetInstance<IAnalyticsReporter>()).Pushes)
            {
                // Each push pairs a version with its facts, printed as key=value entries separated
                // by "; ".
                Console.WriteLine("  version {0}: {1}", push.Item1, string.Join("; ", push.Item2.Select(f => f.Key + "=" + f.Value)));
            }
            Console.WriteLine("Stored in the company database:");
            using (var connection = new SAConnection(connectionString))
            {
                connection.Open();
                // Ordering by key keeps the stored rows in a stable order across runs.
                using (SADataReader reader = new SACommand("SELECT fact_key, fact_value, fact_type FROM abmc_cf_facts ORDER BY fact_key", connection).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Console.WriteLine("  {0} = {1} {2}", reader[0], reader[1], reader[2]);
                    }
                }
            }
            string lastUpdatedTime;
            // The Boolean result is ignored; a null value prints as "(none)".
            Factory.GetInstance<IPersistedEngineState>().TryGetEntry(args[2], "LastUpdatedTime", out lastUpdatedTime);
            Console.WriteLine("Engine state: LastUpdatedTime {0}", lastUpdatedTime ?? "(none)");
            Console.WriteLine("Facts engine UID: {0}", FactsEngineUid.Instance.GetUid());
            return 0;
        }
    }
}
