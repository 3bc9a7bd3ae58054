/*
 * Supplies an identifier kept in a file named FactsEngine.UID inside the context's persistence
 * folder. One instance per process is created lazily under a local mutex. GetUid reads or creates
 * the file under a named mutex, so concurrent processes settle on one value, which is then cached.
 * EventUploaderContext must be initialized first, because the file path comes from its
 * CurrentContext.
 */
using System;
using System.Globalization;
using System.Threading;
using System.IO;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader 
{
    public class FactsEngineUid
    {
        private string uid = null;
        /// <summary>
        /// This mutex is named, so it is shared with other processes that open the same name.
        /// createMutex, by contrast, guards only this process.
        /// </summary>
        private Mutex uidCreationMutex = null;
        private static FactsEngineUid instance = null;
        private static Mutex createMutex = new Mutex();
        private static readonly string uidCreationMutexName = "B8BD2E9C-8093-4BD6-A68A-A5108A2A4958";

        public static FactsEngineUid Instance
        {
            get
            {
                if (instance == null)
                {
                    try
                    {
                        createMutex.WaitOne();  

                        // The check is repeated after taking the mutex, so two threads that race
                        // past the first check create only one instance.
                        if (instance == null)
                        {
                            instance = new FactsEngineUid();
                        }
                    }
                    finally
                    {
                        createMutex.ReleaseMutex();
                    }
                }

                return instance;
            }
        }

        public string GetUid()
        {
            if (!string.IsNullOrEmpty(uid))
            {
                return uid;
            }

            try
            {
                uidCreationMutex.WaitOne();
                uid = ReadPersistedUid();

                // An empty result, from a missing or unreadable file, leads to a new identifier
                // being written while the named mutex is still held.
                if (string.IsNullOrEmpty(uid))
                {
                    uid = CreateAndPersistUid();
                }
            }
            finally
            {
                uidCreationMutex.ReleaseMutex();
            }

            return uid;
        }

        public void EnsureAvailable()
        {
            GetUid();
        }

        private static string CreateAndPersistUid()
        {
            string uid = string.Empty;

            try
            {
                // Format "D" gives 32 hex digits in hyphenated 8-4-4-4-12 groups, which are
                // upper-cased before being stored.
                string newUid = System.Guid.NewGuid().ToString("D", CultureInfo.InvariantCulture);
                newUid = newUid.ToUpperInvariant();

                string fileName = GetUidPersistFilename();
                System.IO.File.WriteAllText(fileName, newUid);
                uid = newUid;
            }
            catch (Exception ex)
            {
                var logger = Factory.GetInstance<ILogger>();
                logger.LogError("FactsEngineUid", string.Format("Unable to persist uid; Error:{0}", ex.ToString()));
            }

            // On failure the empty string is returned and GetUid does not keep it, so the next
            // call tries again.
            return uid;
        }

        private static string ReadPersistedUid()
        {
            string uid = string.Empty;

            string filename = GetUidPersistFilename();
            if (System.IO.File.Exists(filename))
            {
                try
                {
                    uid = System.IO.File.ReadAllText(filename);
                }
                catch (Exception ex)
                {
                    var logger = Factory.GetInstance<ILogger>();
                    logger.LogError("FactsEngineUid", string.Format("Unable to read persisted uid; Error:{0}", ex.ToString()));
                }
            }

            return uid;
        }

        private static string GetUidPersistFilename()
        {
            return Path.Combine(EventUploaderContext.CurrentContext.FolderForPersistence, "FactsEngine.UID");
        }

        private FactsEngineUid()
        {
            uidCreationMutex = new Mutex(false, uidCreationMutexName);
        }
    }
}
