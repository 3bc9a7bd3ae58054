using System.Collections.Generic;

namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// The facts to evaluate and the version of their definitions.
    /// </summary>
    public interface IFactDefinitionsProvider
    {
        IEnumerable<FactDefinition> FactDefinitionsList { get; }

        string Version { get; }

        void ReloadDefinitions();
    }
}
