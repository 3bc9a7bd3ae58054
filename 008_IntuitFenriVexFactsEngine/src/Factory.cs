using System;
using System.Collections.Generic;
using Intuit.FenriVex.FactsEngine.Interfaces;

namespace Intuit.FenriVex.FactsEngine
{
    public static class Factory
    {
        private static Dictionary<Type, Delegate> typeToCreator;
        private static ILogger DefaultLogger;
        private static IEngineConfig defaultEngineConfig;
        private static IEngineDiagnostics defaultEngineDiagnostics;
        private static IPersistedEngineState defaultPersistedEngineState;

        /// <summary>
        /// ctor (static)
        /// </summary>
        static Factory()
        {
            typeToCreator = new Dictionary<Type, Delegate>();
            InitFactory();
        }

        /// <summary>
        /// InitFactory() Method - Initializing New factory
        /// </summary>
        private static void InitFactory()
        {
            // Clearing drops creators set by SetCreator, including any non-default types, so they
            // must be registered again after Reset.
            typeToCreator.Clear(); //Clear 
            DefaultLogger = new DebugLogger();
            defaultEngineConfig = new EngineConfig();
            defaultEngineDiagnostics = new EngineDiagnostics();
            defaultPersistedEngineState = new PersistedEngineState();
            //Set new Creators for objects
            SetCreator<ILogger>(GetLogger);
            SetCreator<IEngineConfig>(GetDefaultEngineConfig);
            SetCreator<IEngineDiagnostics>(GetDefaultEngineDiagnostics);
            SetCreator<IPersistedEngineState>(GetDefaultPersistEngineState);

        }

        /// <summary>
        /// Reset() Method -To call InitFactory Class to initiate new Factory.
        /// </summary>
        internal static void Reset()
        {
            InitFactory();
        }

        /// <summary>
        /// GetInstance() Method - Will return the Generic type of object created by the Factory
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetInstance<T>()
        {
            // The indexer throws KeyNotFoundException for a type that was never registered; the
            // null check below only catches a creator whose Func type does not match T.
            var creator = typeToCreator[typeof (T)] as Func<T>;

            if (creator == null)
            {
                throw new Exception(string.Format("Could not get a creator for type:{0}", typeof (T)));
            }
            
            // Creators run on every call, so whether an instance is shared depends on the creator;
            // the defaults return one stored object each.
            var instance = creator.Invoke();
            
            if (instance == null)
            {
                throw new Exception(string.Format("Could not get an instance for type:{0}", typeof (T)));
            }

            return instance;
        }

        /// <summary>
        /// SetCreator() Method - Will set the creator (Like Logger, IEngineConfig objects created by the Factory)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="creator"></param>
        public static void SetCreator<T>(Func<T> creator)
        {
            if (creator == null)
            {
                throw new ArgumentNullException("creator");
            }

            // A later call for the same type replaces the earlier creator.
            typeToCreator[typeof (T)] = creator;
        }

        /// <summary>
        /// GetLogger() Method - Return the DefaultLogger created. (by factory)
        /// </summary>
        /// <returns></returns>
        private static ILogger GetLogger()
        {
            return DefaultLogger;
        }

        /// <summary>
        /// GetDefaultEngineConfig() Method, returns the defaultEngineConfig
        /// </summary>
        /// <returns></returns>
        public static IEngineConfig GetDefaultEngineConfig()
        {
            return defaultEngineConfig;
        }

        /// <summary>
        /// GetDefaultEngineDiagnostics() Method, returns the defaultEngineDiagnostics.
        /// </summary>
        /// <returns></returns>
        public static IEngineDiagnostics GetDefaultEngineDiagnostics()
        {
            return defaultEngineDiagnostics;
        }

        /// <summary>
        /// GetDefaultPersistEngineState() Method, returns defaultPersistedEngineState.
        /// </summary>
        /// <returns></returns>
        public static IPersistedEngineState GetDefaultPersistEngineState()
        {
            return defaultPersistedEngineState;
        }
    }
}
