// Stand-in for the screen-share SDK's interfaces (see ScreenShareInit.cs).
using System.Collections.Generic;

namespace Intuit.PTG.ScreenShare.Interfaces
{
    public interface IScreenShareInit
    {
        void Launch(IClientUtil clientUtil, string productName, string productYear, string environment);
    }

    public interface IClientUtil
    {
        void SendTelemetry(string scenario, string messageIdentifier, Dictionary<string, string> keysAndValue);
    }
}
