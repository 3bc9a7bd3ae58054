using System;
using Intuit.FenriVex.FactsEngine.Interfaces;

namespace Intuit.FenriVex.FactsEngine
{
    /// <summary>
    /// The default configuration: evaluate once a day, wait 100 ms before each fact, dump no diagnostics.
    /// </summary>
    public class EngineConfig : IEngineConfig
    {
        public EngineConfig()
        {
            UploadFrequency = TimeSpan.FromDays(1);
            ThrottleTimeFactEvaluation = TimeSpan.FromMilliseconds(100);
        }

        public TimeSpan UploadFrequency { get; set; }

        public TimeSpan ThrottleTimeFactEvaluation { get; set; }

        public string DiagnosticsFilePath { get; set; }
    }
}
