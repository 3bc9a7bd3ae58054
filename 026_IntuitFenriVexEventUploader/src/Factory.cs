/*
 * Acts as a service locator keyed by type: each creator is stored as a Delegate, and GetInstance
 * casts it back to Func<T> and invokes it. The static constructor registers a default logger and a
 * default configuration, and SetCreator can replace either. A later registration for the same type
 * overwrites the earlier one.
 */
using System;
using System.Collections.Generic;
using Intuit.FenriVex.EventUploader.Interface;

namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// Hands out the uploader's services by type: a logger and a configuration by default, the others as the
    /// EventUploaderContext registers them.
    /// </summary>
    public static class Factory
    {
        /// <summary>
        /// Entries are stored as Delegate because T differs per entry; SetCreator&lt;T&gt; keys
        /// each one by typeof(T), so the cast in GetInstance always matches.
        /// </summary>
        private static readonly Dictionary<Type, Delegate> typeToCreator = new Dictionary<Type, Delegate>();

        static Factory()
        {
            // Each default is created once, and its closure returns that same instance on every
            // call.
            ILogger defaultLogger = new DebugLogger();
            IUploaderConfig defaultUploaderConfig = new UploaderConfig();
            SetCreator<ILogger>(() => defaultLogger);
            SetCreator<IUploaderConfig>(() => defaultUploaderConfig);
        }

        public static T GetInstance<T>()
        {
            Delegate creator;
            if (!typeToCreator.TryGetValue(typeof(T), out creator))
            {
                // A type with no registered creator throws a plain Exception naming the type.
                throw new Exception(string.Format("Could not get a creator for type:{0}", typeof(T)));
            }
            return ((Func<T>)creator).Invoke();
        }

        public static void SetCreator<T>(Func<T> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }
            // The indexer replaces any creator already registered for the type.
            typeToCreator[typeof(T)] = creator;
        }
    }
}
