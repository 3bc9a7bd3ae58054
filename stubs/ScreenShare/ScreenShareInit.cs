// Stand-in for the screen-share SDK (Intuit.PTG.ScreenShare), a web widget that is not rebuilt: no session is
// shared. The launch is recorded in the host's log (stubs/native) with the product it was asked for, and reported
// through the client's telemetry as the widget would report its start.
using System.Collections.Generic;
using Intuit.PTG.ScreenShare.Interfaces;
using QBHostStandIn;

namespace Intuit.PTG.ScreenShare
{
    public class ScreenShareInit : IScreenShareInit
    {
        public void Launch(IClientUtil clientUtil, string productName, string productYear, string environment)
        {
            HostSettings.Record("ScreenShare Launch " + productName + " " + productYear + " " + environment);
            clientUtil.SendTelemetry("ScreenShare", "ScreenShareLaunched",
                                     new Dictionary<string, string> { { "ProductName", productName } });
        }
    }
}
