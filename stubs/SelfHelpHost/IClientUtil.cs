// Stand-in for the self-help host SDK's client callback (see HelpLoader.cs).
using System.Collections.Generic;

namespace Intuit.PTG.SelfHelpHost.Interfaces
{
    public interface IClientUtil
    {
        void SendTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue);
    }
}
