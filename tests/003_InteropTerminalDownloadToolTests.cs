/*
 * ConnectEvents wires a terminal-download control's events to handlers added and removed through
 * add_ and remove_ methods. Each call on the control raises its event to the current handlers, the
 * request event returns what the handler writes to its out parameter, a call whose event has no
 * handler is ignored, and a removed handler receives nothing more.
 */
using System.Collections.Generic;
using Interop.TerminalDownloadTool;
using Xunit;

namespace Tests
{
    public class InteropTerminalDownloadToolTests
    {
        [Fact]
        public void ProviderDeliversControlEventsToHandlersUntilRemoved()
        {
            var control = new TerminalDownloadToolCtrl.TerminalDownloadToolCtrl();
            var events = Host.Commands.TerminalDownloadToolCommands.ConnectEvents(control);
            var received = new List<string>();
            _ITerminalDownloadToolCtrlEvents_ReconFeeDataEventHandler fee = d => received.Add("fee " + d);
            events.add_ReconFeeData(fee);
            events.add_ReconPaymentData((d, date, flag) => received.Add("payment " + d + " " + date + " " + flag));
            events.add_OnProcessQBRequest((string request, out string response) => response = "re:" + request);

            control.SetReconFeeData("F1");
            control.SetReconPaymentData("P1", "2024-01-31", true);
            Assert.Equal("re:Q1", control.ProcessQBRequestData("Q1"));
            // No handler is attached for this event, so the call must simply do nothing.
            control.SetTransactionID("no handler");
            events.remove_ReconFeeData(fee);
            // The fee handler was removed, so F2 must not reach the list.
            control.SetReconFeeData("F2");

            Assert.Equal(new[] { "fee F1", "payment P1 2024-01-31 True" }, received);
        }
    }
}
