using Intuit.FenriVex.EventUploader;
using Intuit.FenriVex.FactsEngine.Interfaces;

namespace Intuit.FenriVex.FactsEngine
{
    /// <summary>
    /// The diagnostic entries of the engine, dumped as XML.
    /// </summary>
    internal class EngineDiagnostics : ContextPersist, IEngineDiagnostics
    {
        public EngineDiagnostics()
            : base("EngineDiagnostics", "Diagnostic")
        {
        }
    }
}
