using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Intuit.FenriVex.FactsEngine.Interfaces;

namespace Intuit.FenriVex.FactsEngine
{
    /// <summary>
    /// The per-machine UID of the facts engine: the file FactsEngine.UID in the folder for persistence, created once
    /// under the same named mutex as the event uploader's FactsEngineUid, which reads the same file.
    /// </summary>
    public class FactsEngineUid
    {
        private static readonly Lazy<FactsEngineUid> instance = new Lazy<FactsEngineUid>(() => new FactsEngineUid());
        private static readonly string uidCreationMutexName = "B8BD2E9C-8093-4BD6-A68A-A5108A2A4958";
        private readonly Mutex uidCreationMutex = new Mutex(false, uidCreationMutexName);
        private string uid;

        private FactsEngineUid()
        {
        }

        public static FactsEngineUid Instance
        {
            get { return instance.Value; }
        }

        public void EnsureAvailable()
        {
            GetUid();
        }

        /// <summary>
        /// The persisted UID, created when there is none; empty when the file can't be read or written (logged).
        /// </summary>
        public string GetUid()
        {
            if (!string.IsNullOrEmpty(uid))
            {
                return uid;
            }

            try
            {
                uidCreationMutex.WaitOne();
                string fileName = Path.Combine(EngineContext.CurrentContext.FolderForPersistence, "FactsEngine.UID");
                uid = File.Exists(fileName) ? File.ReadAllText(fileName) : string.Empty;
                if (string.IsNullOrEmpty(uid))
                {
                    string newUid = Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture).ToUpperInvariant();
                    File.WriteAllText(fileName, newUid);
                    uid = newUid;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Factory.GetInstance<ILogger>().LogError("FactsEngineUid", "Unable to read or persist uid; Error:{0}", ex.ToString());
            }
            finally
            {
                uidCreationMutex.ReleaseMutex();
            }

            return uid;
        }
    }
}
