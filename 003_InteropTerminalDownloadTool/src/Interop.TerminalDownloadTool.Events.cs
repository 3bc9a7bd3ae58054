/*
 * Declares the managed side of the terminal download control's COM events: a dispatch source
 * interface with one callback per event, an event interface of add and remove methods tied to it
 * by ComEventInterface, and one delegate type per callback. The three sets pair up by name, so
 * callback X goes with add_X and remove_X and with the delegate
 * _ITerminalDownloadToolCtrlEvents_XEventHandler, and their parameters must stay in step when any
 * one of them changes. Of the twelve callbacks, only OnProcessQBRequest hands a value back to the
 * control.
 */
namespace Interop.TerminalDownloadTool
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The versions between ITerminalDownloadToolCtrl2 and ITerminalDownloadToolCtrl7 of the control's interface. Each
    /// later version declares every member again, so these carry none of their own here.
    /// </summary>
    public interface ITerminalDownloadToolCtrl3 : ITerminalDownloadToolCtrl2
    {
    }

    /// <summary>
    /// Ctrl4, Ctrl5 and Ctrl6 each extend the chain by one step, so a member added to any of them
    /// is inherited by every later version.
    /// </summary>
    public interface ITerminalDownloadToolCtrl4 : ITerminalDownloadToolCtrl3
    {
    }

    public interface ITerminalDownloadToolCtrl5 : ITerminalDownloadToolCtrl4
    {
    }

    public interface ITerminalDownloadToolCtrl6 : ITerminalDownloadToolCtrl5
    {
    }

    /// <summary>
    /// The control's source (event) interface: the sink helper implements it and the control calls it through the
    /// connection point the event provider finds by this GUID.
    /// </summary>
    [Guid("458632FF-9CFF-4A49-9571-94FB79D6352E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDispatchable)]
    public interface _ITerminalDownloadToolCtrlEvents
    {
        /// <summary>
        /// Each callback brings its payload from the control as plain strings; nothing in these
        /// declarations parses or checks them.
        /// </summary>
        void TransactionChanged(string transaction);
        void ReconBatchData(string data);
        void ReconFeeData(string data);
        /// <summary>
        /// The only callback with more than one input: data, detail and a flag, in that order,
        /// which its delegate repeats.
        /// </summary>
        void ReconPaymentData(string data, string detail, bool flag);
        void TransactionID(string transactionId);
        void EInvoicedTransactionData(string data);
        /// <summary>
        /// response is passed by ref, so whatever the implementing sink leaves in it goes back to
        /// the control.
        /// </summary>
        void OnProcessQBRequest(string request, ref string response);
        void CustomerListData(string data);
        void ItemListData(string data);
        void CustomerData(string data);
        void CustomerSearchResult(string result);
        void LineItemsSearchResult(string result);
    }

    /// <summary>
    /// The events of the control as add / remove methods; the event provider implements them over the control's
    /// connection point.
    /// </summary>
    [ComEventInterface(typeof(_ITerminalDownloadToolCtrlEvents), typeof(_ITerminalDownloadToolCtrlEvents_EventProvider))]
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ITerminalDownloadToolCtrlEvents_Event
    {
        /// <summary>
        /// Each add_ and remove_ pair takes the delegate named after the same callback, so a
        /// handler's parameters match that callback's exactly.
        /// </summary>
        void add_TransactionChanged(_ITerminalDownloadToolCtrlEvents_TransactionChangedEventHandler handler);
        void remove_TransactionChanged(_ITerminalDownloadToolCtrlEvents_TransactionChangedEventHandler handler);
        void add_ReconBatchData(_ITerminalDownloadToolCtrlEvents_ReconBatchDataEventHandler handler);
        void remove_ReconBatchData(_ITerminalDownloadToolCtrlEvents_ReconBatchDataEventHandler handler);
        void add_ReconFeeData(_ITerminalDownloadToolCtrlEvents_ReconFeeDataEventHandler handler);
        void remove_ReconFeeData(_ITerminalDownloadToolCtrlEvents_ReconFeeDataEventHandler handler);
        void add_ReconPaymentData(_ITerminalDownloadToolCtrlEvents_ReconPaymentDataEventHandler handler);
        void remove_ReconPaymentData(_ITerminalDownloadToolCtrlEvents_ReconPaymentDataEventHandler handler);
        void add_TransactionID(_ITerminalDownloadToolCtrlEvents_TransactionIDEventHandler handler);
        void remove_TransactionID(_ITerminalDownloadToolCtrlEvents_TransactionIDEventHandler handler);
        void add_EInvoicedTransactionData(_ITerminalDownloadToolCtrlEvents_EInvoicedTransactionDataEventHandler handler);
        void remove_EInvoicedTransactionData(_ITerminalDownloadToolCtrlEvents_EInvoicedTransactionDataEventHandler handler);
        /// <summary>
        /// The handler type taken here declares response as out, so a handler must assign it on
        /// every path before returning.
        /// </summary>
        void add_OnProcessQBRequest(_ITerminalDownloadToolCtrlEvents_OnProcessQBRequestEventHandler handler);
        void remove_OnProcessQBRequest(_ITerminalDownloadToolCtrlEvents_OnProcessQBRequestEventHandler handler);
        void add_CustomerListData(_ITerminalDownloadToolCtrlEvents_CustomerListDataEventHandler handler);
        void remove_CustomerListData(_ITerminalDownloadToolCtrlEvents_CustomerListDataEventHandler handler);
        void add_ItemListData(_ITerminalDownloadToolCtrlEvents_ItemListDataEventHandler handler);
        void remove_ItemListData(_ITerminalDownloadToolCtrlEvents_ItemListDataEventHandler handler);
        void add_CustomerData(_ITerminalDownloadToolCtrlEvents_CustomerDataEventHandler handler);
        void remove_CustomerData(_ITerminalDownloadToolCtrlEvents_CustomerDataEventHandler handler);
        void add_CustomerSearchResult(_ITerminalDownloadToolCtrlEvents_CustomerSearchResultEventHandler handler);
        void remove_CustomerSearchResult(_ITerminalDownloadToolCtrlEvents_CustomerSearchResultEventHandler handler);
        void add_LineItemsSearchResult(_ITerminalDownloadToolCtrlEvents_LineItemsSearchResultEventHandler handler);
        void remove_LineItemsSearchResult(_ITerminalDownloadToolCtrlEvents_LineItemsSearchResultEventHandler handler);
    }

    /// <summary>
    /// One delegate per callback, with the callback's parameters in the same order and of the same
    /// types.
    /// </summary>
    public delegate void _ITerminalDownloadToolCtrlEvents_TransactionChangedEventHandler(string transaction);

    public delegate void _ITerminalDownloadToolCtrlEvents_ReconBatchDataEventHandler(string data);

    public delegate void _ITerminalDownloadToolCtrlEvents_ReconFeeDataEventHandler(string data);

    public delegate void _ITerminalDownloadToolCtrlEvents_ReconPaymentDataEventHandler(string data, string detail, bool flag);

    public delegate void _ITerminalDownloadToolCtrlEvents_TransactionIDEventHandler(string transactionId);

    public delegate void _ITerminalDownloadToolCtrlEvents_EInvoicedTransactionDataEventHandler(string data);

    /// <summary>
    /// response is out here while the source callback takes it by ref; under out, every handler
    /// must assign it before returning.
    /// </summary>
    public delegate void _ITerminalDownloadToolCtrlEvents_OnProcessQBRequestEventHandler(string request, out string response);

    public delegate void _ITerminalDownloadToolCtrlEvents_CustomerListDataEventHandler(string data);

    public delegate void _ITerminalDownloadToolCtrlEvents_ItemListDataEventHandler(string data);

    public delegate void _ITerminalDownloadToolCtrlEvents_CustomerDataEventHandler(string data);

    public delegate void _ITerminalDownloadToolCtrlEvents_CustomerSearchResultEventHandler(string result);

    public delegate void _ITerminalDownloadToolCtrlEvents_LineItemsSearchResultEventHandler(string result);
}
