using System.IO;
using Intuit.FenriVex.EventUploader;
using Intuit.FenriVex.FactsEngine.Interfaces;

namespace Intuit.FenriVex.FactsEngine
{
    /// <summary>
    /// The engine state kept between runs: the file FactsEngineState.xml in the folder for persistence, loaded on
    /// first use and written by Save.
    /// </summary>
    internal class PersistedEngineState : ContextPersist, IPersistedEngineState
    {
        public PersistedEngineState()
            : base("PersistedEngineState", "Entry")
        {
        }

        private static string FilePath
        {
            get { return Path.Combine(EngineContext.CurrentContext.FolderForPersistence, "FactsEngineState.xml"); }
        }

        public void Save()
        {
            using (var stream = File.Open(FilePath, FileMode.Create, FileAccess.Write))
            {
                DumpToStream(stream);
            }
        }

        protected override void Initialize()
        {
            if (File.Exists(FilePath))
            {
                using (var stream = File.OpenRead(FilePath))
                {
                    Load(stream);
                }
            }
        }
    }
}
