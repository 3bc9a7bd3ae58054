using System.IO;

namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// Diagnostic entries of one engine run, by source and identifier.
    /// </summary>
    public interface IEngineDiagnostics
    {
        void AddEntry(string context, string identifier, string value);

        void DumpToStream(Stream stream);
    }
}
