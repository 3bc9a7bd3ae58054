using System;
using System.Collections.Generic;
using Intuit.FenriVex.FactsEngine.Interfaces;

namespace Intuit.FenriVex.FactsEngine
{
    /// <summary>
    /// What the program starting the engine hands it: whether the user opted in to tracking, the folder for the
    /// engine's files, and the fact sources by source type. Initialize makes it the current context.
    /// </summary>
    public class EngineContext
    {
        private static EngineContext currentContext;

        private readonly IDictionary<string, Func<IFactSource>> factSourceCreators =
            new Dictionary<string, Func<IFactSource>>(StringComparer.InvariantCultureIgnoreCase);

        public static EngineContext CurrentContext
        {
            get
            {
                if (currentContext == null)
                {
                    throw new Exception("EngineContext is not initialized");
                }

                return currentContext;
            }
        }

        public bool TrackingEnabled { get; private set; }

        public string FolderForPersistence { get; private set; }

        public EngineContext WithTrackingEnabled(bool trackingEnabled)
        {
            this.TrackingEnabled = trackingEnabled;
            return this;
        }

        public EngineContext WithFolderForPersistence(string folderForPersistence)
        {
            this.FolderForPersistence = folderForPersistence;
            return this;
        }

        public EngineContext WithFactSource(string sourceTypeName, Func<IFactSource> creator)
        {
            this.factSourceCreators[sourceTypeName] = creator;
            return this;
        }

        /// <summary>
        /// A new fact source for the type, or null when the context has none.
        /// </summary>
        public IFactSource GetFactSource(string sourceTypeName)
        {
            Func<IFactSource> creator;
            return this.factSourceCreators.TryGetValue(sourceTypeName, out creator) ? creator() : null;
        }

        public void Initialize()
        {
            currentContext = this;
        }
    }
}
