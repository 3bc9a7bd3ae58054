/*
 * Connects to the terminal download control's COM-style events through the event provider class
 * named on the events interface. It subscribes a console-printing handler to every event, then
 * calls the control methods that raise them. ConnectEvents has to run before those calls, because
 * handlers added after an event fires see nothing. The request event is the one handler that
 * returns data, through its out parameter, and the caller's return value is printed next to the
 * handler's line.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Interop.TerminalDownloadTool;

namespace Host.Commands
{
    public static class TerminalDownloadToolCommands
    {
        /// <summary>
        /// The event provider for a control object, created as the runtime does for a COM object: the type named by
        /// the events interface's ComEventInterface attribute, given the control (its connection point container).
        /// </summary>
        public static _ITerminalDownloadToolCtrlEvents_Event ConnectEvents(object control)
        {
            // The ComEventInterface attribute on the events interface names the provider class,
            // which is found here by reflection rather than referenced directly.
            var provider = typeof(_ITerminalDownloadToolCtrlEvents_Event).GetCustomAttribute<ComEventInterfaceAttribute>().EventProvider;
            // NonPublic is included so a non-public constructor can be chosen; the control is
            // passed as the single constructor argument.
            return (_ITerminalDownloadToolCtrlEvents_Event)Activator.CreateInstance(provider,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { control }, null);
        }

        [HostCommand("terminal-events", "terminal-events",
            "003 terminal control interop: connect the event provider to the control stand-in, raise its 12 events, show each handler call")]
        private static int TerminalEvents(string[] args)
        {
            var control = new TerminalDownloadToolCtrl.TerminalDownloadToolCtrl();
            var events = ConnectEvents(control);
            events.add_TransactionChanged(d => Console.WriteLine("TransactionChanged " + d));
            events.add_ReconBatchData(d => Console.WriteLine("ReconBatchData " + d));
            events.add_ReconFeeData(d => Console.WriteLine("ReconFeeData " + d));
            events.add_ReconPaymentData((d, date, flag) => Console.WriteLine("ReconPaymentData {0} {1} {2}", d, date, flag));
            events.add_TransactionID(d => Console.WriteLine("TransactionID " + d));
            events.add_EInvoicedTransactionData(d => Console.WriteLine("EInvoicedTransactionData " + d));
            // This is the only handler with an out parameter: it echoes the request inside an
            // element, so "CustomerQuery" gives <answer to="CustomerQuery"/>.
            events.add_OnProcessQBRequest((string request, out string response) =>
            {
                Console.WriteLine("OnProcessQBRequest " + request);
                response = "<answer to=\"" + request + "\"/>";
            });
            events.add_CustomerListData(d => Console.WriteLine("CustomerListData " + d));
            events.add_ItemListData(d => Console.WriteLine("ItemListData " + d));
            events.add_CustomerData(d => Console.WriteLine("CustomerData " + d));
            events.add_CustomerSearchResult(d => Console.WriteLine("CustomerSearchResult " + d));
            events.add_LineItemsSearchResult(d => Console.WriteLine("LineItemsSearchResult " + d));

            // Twelve calls follow, one per handler added above and in the same order, so each
            // printed line can be matched to its call.
            control.NotifyTransactionChanged("txn-1");
            control.SetReconBatchData("batch-1");
            control.SetReconFeeData("fee-1");
            control.SetReconPaymentData("payment-1", "2024-01-31", true);
            control.SetTransactionID("T-100");
            control.setEInvoicedTransactionData("einvoice-1");
            // The request call's result is printed after the handler's own line, so the output
            // shows both the request the handler saw and what the caller received.
            Console.WriteLine("ProcessQBRequestData returned " + control.ProcessQBRequestData("CustomerQuery"));
            control.SetCustomerListData("customers");
            control.SetItemListData("items");
            control.SetCustomerData("customer-1");
            control.SetCustomerSearchResult("found-1");
            control.SetLineItemsSearchResult("lines-1");
            return 0;
        }
    }
}
