// Stand-in for the self-help host SDK (Intuit.PTG.SelfHelpHost), a browser widget that is not rebuilt: the help
// system shows nothing. Each request is recorded in the host's log (stubs/native), the launch with the search text and
// the product configuration it was handed, and the launch is reported through the client's telemetry as the help
// window would report its opening.
using System.Collections.Generic;
using System.Linq;
using Intuit.PTG.SelfHelpHost.Interfaces;
using QBHostStandIn;

namespace Intuit.PTG.SelfHelpHost
{
    public class HelpLoader
    {
        public void LaunchHelpSystem(string searchText, IClientUtil clientUtil, Dictionary<string, string> productConfig,
                                     Dictionary<string, string> productServices)
        {
            HostSettings.Record("SelfHelpHost LaunchHelpSystem " + searchText + " | " +
                                string.Join(";", productConfig.Select(p => p.Key + "=" + p.Value)) +
                                " | services " + productServices.Count);
            clientUtil.SendTelemetry("SelfHelpHost", "HelpSystemLaunched",
                                     new Dictionary<string, string> { { "SearchText", searchText } });
        }

        public void CloseHelpSystem()
        {
            HostSettings.Record("SelfHelpHost CloseHelpSystem");
        }

        public void ShutdownHelpSystem()
        {
            HostSettings.Record("SelfHelpHost ShutdownHelpSystem");
        }
    }
}
