using System;

namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// How often the engine evaluates, how long it waits before each fact, and where it dumps its diagnostics
    /// (empty: no dump).
    /// </summary>
    public interface IEngineConfig
    {
        TimeSpan UploadFrequency { get; }

        TimeSpan ThrottleTimeFactEvaluation { get; }

        string DiagnosticsFilePath { get; }
    }
}
