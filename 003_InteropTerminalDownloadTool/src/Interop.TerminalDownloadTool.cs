/*
 * Forwards COM connection-point events to .NET delegates. The sink helper implements the
 * `_ITerminalDownloadToolCtrlEvents` interface, and each of its callbacks calls the matching
 * delegate field only when that field is set. The event provider holds its container only through
 * a weak reference and looks up the connection point lazily on the first subscription. Each added
 * handler gets its own new sink helper, which is advised on the connection point and keeps the
 * cookie that advise returned. Removing a handler finds its helper by delegate equality, unadvises
 * that cookie, and releases the connection point once the last helper is gone. All of this shared
 * state is changed only while holding the lock on the provider instance.
 */
namespace Interop.TerminalDownloadTool
{
    using System;
    using System.Collections;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    /// <summary>
    /// `ClassInterfaceType.None` stops COM interop from generating a class interface, so COM
    /// callers see this object only through the event interfaces it implements. `FHidden` keeps the
    /// type out of type-library browsers.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ITerminalDownloadToolCtrlEvents_SinkHelper : _ITerminalDownloadToolCtrlEvents
    {
        /// <summary>
        /// Each delegate field is written only by the event provider's add methods, and each is
        /// called from the one callback of the same name. A helper made by the provider has exactly
        /// one of these fields set, because every add creates a fresh helper. The fields are public
        /// so that the provider can assign them directly.
        /// </summary>
        public _ITerminalDownloadToolCtrlEvents_TransactionChangedEventHandler m_TransactionChangedDelegate;
        public _ITerminalDownloadToolCtrlEvents_ReconBatchDataEventHandler m_ReconBatchDataDelegate;
        public _ITerminalDownloadToolCtrlEvents_ReconFeeDataEventHandler m_ReconFeeDataDelegate;
        public _ITerminalDownloadToolCtrlEvents_ReconPaymentDataEventHandler m_ReconPaymentDataDelegate;
        public _ITerminalDownloadToolCtrlEvents_TransactionIDEventHandler m_TransactionIDDelegate;
        public _ITerminalDownloadToolCtrlEvents_EInvoicedTransactionDataEventHandler m_EInvoicedTransactionDataDelegate;
        public _ITerminalDownloadToolCtrlEvents_OnProcessQBRequestEventHandler m_OnProcessQBRequestDelegate;

        /// <summary>
        /// This second group of fields follows the same pattern as the first: each starts null, and
        /// a null field makes its callback a no-op.
        /// </summary>
        public _ITerminalDownloadToolCtrlEvents_CustomerListDataEventHandler m_CustomerListDataDelegate;
        public _ITerminalDownloadToolCtrlEvents_ItemListDataEventHandler m_ItemListDataDelegate;
        public _ITerminalDownloadToolCtrlEvents_CustomerDataEventHandler m_CustomerDataDelegate;
        public _ITerminalDownloadToolCtrlEvents_CustomerSearchResultEventHandler m_CustomerSearchResultDelegate;
        public _ITerminalDownloadToolCtrlEvents_LineItemsSearchResultEventHandler m_LineItemsSearchResultDelegate;
        /// <summary>
        /// Holds the connection cookie returned by `IConnectionPoint.Advise` for this helper. The
        /// remove methods pass it back to `Unadvise`, so it must stay unchanged while the helper is
        /// connected. A value of 0 means it was never assigned.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Called by the COM source through the event interface. With no delegate set, the event is
        /// dropped silently. Otherwise the string is passed through unchanged to the subscribed
        /// handler.
        /// </summary>
        public void TransactionChanged(string transaction)
        {
            if (this.m_TransactionChangedDelegate != null)
            {
                this.m_TransactionChangedDelegate(transaction);
            }
        }

        /// <summary>
        /// The null check matters because this helper may have been created for another event,
        /// which leaves this field null while the COM source still calls every method of the
        /// interface.
        /// </summary>
        public void ReconBatchData(string data)
        {
            if (this.m_ReconBatchDataDelegate != null)
            {
                this.m_ReconBatchDataDelegate(data);
            }
        }

        /// <summary>
        /// Same forwarding rule as the other callbacks: the data string reaches the handler only
        /// when `m_ReconFeeDataDelegate` is set. A helper made by `add_ReconFeeData` is the only
        /// kind that sets it.
        /// </summary>
        public void ReconFeeData(string data)
        {
            if (this.m_ReconFeeDataDelegate != null)
            {
                this.m_ReconFeeDataDelegate(data);
            }
        }

        /// <summary>
        /// The only callback with three arguments. The two strings and the flag are handed to the
        /// delegate in the same order they arrive, with no checks or conversion.
        /// </summary>
        public void ReconPaymentData(string data, string detail, bool flag)
        {
            if (this.m_ReconPaymentDataDelegate != null)
            {
                this.m_ReconPaymentDataDelegate(data, detail, flag);
            }
        }

        /// <summary>
        /// Passes the transaction identifier string straight to the subscribed delegate, or ignores
        /// it when this helper was created for a different event.
        /// </summary>
        public void TransactionID(string transactionId)
        {
            if (this.m_TransactionIDDelegate != null)
            {
                this.m_TransactionIDDelegate(transactionId);
            }
        }

        /// <summary>
        /// Forwards the string only when `m_EInvoicedTransactionDataDelegate` is non-null, which in
        /// provider-made helpers happens only after `add_EInvoicedTransactionData`.
        /// </summary>
        public void EInvoicedTransactionData(string data)
        {
            if (this.m_EInvoicedTransactionDataDelegate != null)
            {
                this.m_EInvoicedTransactionDataDelegate(data);
            }
        }

        /// <summary>
        /// The only callback that returns a value to the COM caller, through the by-reference
        /// `response`. When no delegate is set, `response` keeps whatever value the caller passed
        /// in. When one is set, the handler's out parameter overwrites it.
        /// </summary>
        public void OnProcessQBRequest(string request, ref string response)
        {
            if (this.m_OnProcessQBRequestDelegate != null)
            {
                // A by-reference argument can be passed where an out parameter is expected, so the
                // delegate writes directly into the caller's response. The out contract means
                // every handler must assign it before returning.
                this.m_OnProcessQBRequestDelegate(request, out response);
            }
        }

        /// <summary>
        /// Forwards the customer list string only when this helper was created for
        /// `CustomerListData`. Otherwise the COM call returns without any effect.
        /// </summary>
        public void CustomerListData(string data)
        {
            if (this.m_CustomerListDataDelegate != null)
            {
                this.m_CustomerListDataDelegate(data);
            }
        }

        /// <summary>
        /// Same guard as the other callbacks: a null `m_ItemListDataDelegate` turns the event into
        /// a no-op for this helper.
        /// </summary>
        public void ItemListData(string data)
        {
            if (this.m_ItemListDataDelegate != null)
            {
                this.m_ItemListDataDelegate(data);
            }
        }

        /// <summary>
        /// Passes the customer data string to the subscribed delegate, if any, with no parsing or
        /// validation.
        /// </summary>
        public void CustomerData(string data)
        {
            if (this.m_CustomerDataDelegate != null)
            {
                this.m_CustomerDataDelegate(data);
            }
        }

        /// <summary>
        /// Forwards the search result string unchanged. A helper registered for another event
        /// ignores this call.
        /// </summary>
        public void CustomerSearchResult(string result)
        {
            if (this.m_CustomerSearchResultDelegate != null)
            {
                this.m_CustomerSearchResultDelegate(result);
            }
        }

        /// <summary>
        /// Forwards the line-item search result. It mirrors `CustomerSearchResult` and differs only
        /// in which delegate field it reads.
        /// </summary>
        public void LineItemsSearchResult(string result)
        {
            if (this.m_LineItemsSearchResultDelegate != null)
            {
                this.m_LineItemsSearchResultDelegate(result);
            }
        }

        /// <summary>
        /// Internal, so helpers are built only inside this assembly, in practice by the event
        /// provider. The explicit assignments set the same values the fields would have by default:
        /// cookie 0 and every delegate null. That leaves every callback a no-op until the provider
        /// sets one delegate.
        /// </summary>
        internal _ITerminalDownloadToolCtrlEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_TransactionChangedDelegate = null;
            this.m_ReconBatchDataDelegate = null;
            this.m_ReconFeeDataDelegate = null;
            this.m_ReconPaymentDataDelegate = null;
            this.m_TransactionIDDelegate = null;
            this.m_EInvoicedTransactionDataDelegate = null;
            this.m_OnProcessQBRequestDelegate = null;

            this.m_CustomerListDataDelegate = null;
            this.m_ItemListDataDelegate = null;
            this.m_CustomerDataDelegate = null;
            this.m_CustomerSearchResultDelegate = null;
            this.m_LineItemsSearchResultDelegate = null;
        }
    }

    internal sealed partial class _ITerminalDownloadToolCtrlEvents_EventProvider : _ITerminalDownloadToolCtrlEvents_Event, IDisposable
    {
        /// <summary>
        /// Weak, so this provider does not keep the COM container object alive. `Init` reads
        /// `Target` and casts it, so it needs the container to still exist when the first handler
        /// is added.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer;
        /// <summary>
        /// One entry per currently subscribed handler, each a sink helper with its own cookie. It
        /// is null before the first add and again after the last remove, and `Init` creates a new
        /// list each time.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not connected. Every add method checks this and calls `Init` first, and
        /// removing the last helper releases the object and resets this to null.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Only runs under the provider lock, from an add method, while `m_ConnectionPoint` is
        /// null. It finds the connection point for the event interface and starts an empty helper
        /// list, so both fields are ready before the caller advises its first helper.
        /// </summary>
        private void Init()
        {
            IConnectionPoint point = null;
            // The interface ID passed to `FindConnectionPoint` selects which outgoing interface of
            // the container to connect to. It must identify the same interface the sink helper
            // implements, or the container will not call these callbacks.
            Guid gUID = new Guid(new byte[] { 255, 50, 134, 69, 255, 156, 73, 74, 149, 113, 148, 251, 121, 214, 53, 46 });
            ((IConnectionPointContainer) this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref gUID, out point);
            // If `FindConnectionPoint` gave back null, the field stays null and the caller's
            // `Advise` call that follows fails.
            this.m_ConnectionPoint = point;
            // Replaces any earlier list. This is consistent only because `Init` runs when the
            // connection point is null, and the remove methods null the list and the connection
            // point together.
            this.m_aEventSinkHelpers = new ArrayList();
            return;
        }

        /// <summary>
        /// Each call creates a separate sink helper and a separate COM connection for the given
        /// handler, even if the same handler was added before. So adding a handler twice gives two
        /// helpers, two cookies, and two callbacks per event.
        /// </summary>
        public void add_TransactionChanged(_ITerminalDownloadToolCtrlEvents_TransactionChangedEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            // Every add and remove method locks on this same provider instance. This makes lazy
            // initialization, advising, and list updates atomic with respect to each other. The
            // `finally` block releases the lock even if `Advise` throws.
            Monitor.Enter(this);
            try
            {
                // Lazy connection: the first subscription, or the first one after the last
                // removal, looks the connection point up again.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                // The new helper has every delegate null at this point. `Advise` can deliver
                // events right away, and until the handler is assigned below they reach the helper
                // but go nowhere.
                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                // `Advise` registers the helper with the COM source and returns a cookie. If it
                // throws, the helper is not stored, and the lock is still released by `finally`.
                this.m_ConnectionPoint.Advise(helper, out num);
                // The cookie must be stored on the helper, because the remove method has only the
                // helper to pass to `Unadvise`.
                helper.m_dwCookie = num;
                // Combining a null delegate with the handler yields the handler itself. The field
                // therefore holds exactly the handler passed in, which lets the remove method find
                // it with `Equals`.
                helper.m_TransactionChangedDelegate = (_ITerminalDownloadToolCtrlEvents_TransactionChangedEventHandler) System.Delegate.Combine(helper.m_TransactionChangedDelegate, handler);
                // Added only after a successful advise, so every list entry has a live cookie.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Looks for the first helper whose `TransactionChanged` delegate equals the handler,
        /// disconnects it, and stops. A handler that was added twice needs two removes. A handler
        /// that was never added, or a call made before any add, changes nothing.
        /// </summary>
        public void remove_TransactionChanged(_ITerminalDownloadToolCtrlEvents_TransactionChangedEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                // Null before the first add and after the last removal, so removing from a
                // disconnected provider does nothing.
                if (this.m_aEventSinkHelpers != null)
                {
                    // `count` is captured before any removal. Because the loop breaks right after
                    // its only `RemoveAt`, it never reads past the shrunken list.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // Delegate `Equals` compares target and method, so a newly created
                        // delegate for the same method on the same object still matches. Helpers
                        // made for other events have this field null and are skipped.
                        if ((helper.m_TransactionChangedDelegate != null) && helper.m_TransactionChangedDelegate.Equals(handler))
                        {
                            // The helper is dropped from the list before `Unadvise`. If `Unadvise`
                            // throws, the helper is no longer tracked, but its COM connection
                            // stays.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Passes the cookie stored when this helper was advised, which ends
                            // callbacks to this helper only.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // `count` is the size before removal, so `count <= 1` means the list
                            // is now empty. For example, with one subscriber, `count` is 1 and the
                            // connection point is released. With three, `count` is 3 and it stays.
                            if (count <= 1)
                            {
                                // Releases the runtime callable wrapper reference to the
                                // connection point. Nulling both fields right after puts the
                                // provider back in its unconnected state, so the next add runs
                                // `Init` again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Stops after one match, so exactly one subscription is removed per
                            // call.
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same add pattern for `ReconBatchData`: initialize lazily, create a new helper, advise
        /// it, record the cookie, set only this event's delegate, then track the helper.
        /// </summary>
        public void add_ReconBatchData(_ITerminalDownloadToolCtrlEvents_ReconBatchDataEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                // Shares `m_ConnectionPoint` with every other event, so subscribing here after
                // another event is already connected reuses the existing connection point.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                // Combine with a null field yields `handler` itself.
                helper.m_ReconBatchDataDelegate = (_ITerminalDownloadToolCtrlEvents_ReconBatchDataEventHandler) System.Delegate.Combine(helper.m_ReconBatchDataDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Finds the first helper whose `ReconBatchData` delegate equals the handler. Helpers for
        /// other events share the list but never match, because their field for this event is null.
        /// </summary>
        public void remove_ReconBatchData(_ITerminalDownloadToolCtrlEvents_ReconBatchDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_ReconBatchDataDelegate != null) && helper.m_ReconBatchDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Counts helpers of all events, not just this one. The connection
                            // point is released only when the list as a whole becomes empty.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Add path for `ReconFeeData`, the same as the other add methods. Only
        /// `m_ReconFeeDataDelegate` is set on the new helper.
        /// </summary>
        public void add_ReconFeeData(_ITerminalDownloadToolCtrlEvents_ReconFeeDataEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                // The cookie from this call is what `remove_ReconFeeData` later passes to
                // `Unadvise`.
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                helper.m_ReconFeeDataDelegate = (_ITerminalDownloadToolCtrlEvents_ReconFeeDataEventHandler) System.Delegate.Combine(helper.m_ReconFeeDataDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one `ReconFeeData` subscription per call, whichever match comes first in list
        /// order.
        /// </summary>
        public void remove_ReconFeeData(_ITerminalDownloadToolCtrlEvents_ReconFeeDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_ReconFeeDataDelegate != null) && helper.m_ReconFeeDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The list was shared across all event types, so the release happens
                            // only when this removal empties it.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Add path for the three-argument `ReconPaymentData` event. The helper calls `handler`
        /// with the data, detail, and flag exactly as they arrive.
        /// </summary>
        public void add_ReconPaymentData(_ITerminalDownloadToolCtrlEvents_ReconPaymentDataEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                // The delegate type must match the three-parameter callback signature, which the
                // cast enforces at run time.
                helper.m_ReconPaymentDataDelegate = (_ITerminalDownloadToolCtrlEvents_ReconPaymentDataEventHandler) System.Delegate.Combine(helper.m_ReconPaymentDataDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matching by `Equals` means removing requires a delegate for the same target and method
        /// that was added.
        /// </summary>
        public void remove_ReconPaymentData(_ITerminalDownloadToolCtrlEvents_ReconPaymentDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_ReconPaymentDataDelegate != null) && helper.m_ReconPaymentDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // With two helpers in the list, for example, `count` is 2, one is
                            // removed, and the connection point stays for the remaining
                            // subscriber.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes a handler for `TransactionID` with its own helper and COM connection, as
        /// every add method does.
        /// </summary>
        public void add_TransactionID(_ITerminalDownloadToolCtrlEvents_TransactionIDEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                // `num` is set to 0 before the call, and the value `Advise` writes back replaces
                // it.
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                helper.m_TransactionIDDelegate = (_ITerminalDownloadToolCtrlEvents_TransactionIDEventHandler) System.Delegate.Combine(helper.m_TransactionIDDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Disconnects one `TransactionID` subscription. If none matches, the list and connection
        /// point stay unchanged.
        /// </summary>
        public void remove_TransactionID(_ITerminalDownloadToolCtrlEvents_TransactionIDEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_TransactionIDDelegate != null) && helper.m_TransactionIDDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The last remaining subscription, of any event type, triggers the
                            // release of the connection point.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Add path for `EInvoicedTransactionData`, the same as the others.
        /// </summary>
        public void add_EInvoicedTransactionData(_ITerminalDownloadToolCtrlEvents_EInvoicedTransactionDataEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                // Only this event's field is set. The helper's other callbacks stay no-ops.
                helper.m_EInvoicedTransactionDataDelegate = (_ITerminalDownloadToolCtrlEvents_EInvoicedTransactionDataEventHandler) System.Delegate.Combine(helper.m_EInvoicedTransactionDataDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose `EInvoicedTransactionData` delegate equals the handler,
        /// then stops searching.
        /// </summary>
        public void remove_EInvoicedTransactionData(_ITerminalDownloadToolCtrlEvents_EInvoicedTransactionDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_EInvoicedTransactionDataDelegate != null) && helper.m_EInvoicedTransactionDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Empty list after removal means no COM connections remain, so the
                            // connection point reference is released.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Subscribes the handler that supplies the response for `OnProcessQBRequest`. With several
        /// such handlers, each helper is called separately by the COM source, and each call's
        /// response comes from the handler bound to that helper.
        /// </summary>
        public void add_OnProcessQBRequest(_ITerminalDownloadToolCtrlEvents_OnProcessQBRequestEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                // The delegate stored here has an out parameter, so the helper passes the caller's
                // by-reference response straight into it.
                helper.m_OnProcessQBRequestDelegate = (_ITerminalDownloadToolCtrlEvents_OnProcessQBRequestEventHandler) System.Delegate.Combine(helper.m_OnProcessQBRequestDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// After the last `OnProcessQBRequest` helper is removed, no callback remains to answer
        /// that request through this provider.
        /// </summary>
        public void remove_OnProcessQBRequest(_ITerminalDownloadToolCtrlEvents_OnProcessQBRequestEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_OnProcessQBRequestDelegate != null) && helper.m_OnProcessQBRequestDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Checked against the list size before removal, counting every event
                            // type.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }


        /// <summary>
        /// Add path for `CustomerListData`: the same lazy initialization, a new helper, advise,
        /// cookie, and delegate steps as the other events.
        /// </summary>
        public void add_CustomerListData(_ITerminalDownloadToolCtrlEvents_CustomerListDataEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                // Combine with a null field yields the handler unchanged, so there is one handler
                // per helper.
                helper.m_CustomerListDataDelegate = (_ITerminalDownloadToolCtrlEvents_CustomerListDataEventHandler) System.Delegate.Combine(helper.m_CustomerListDataDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one `CustomerListData` subscription, matched by delegate equality.
        /// </summary>
        public void remove_CustomerListData(_ITerminalDownloadToolCtrlEvents_CustomerListDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_CustomerListDataDelegate != null) && helper.m_CustomerListDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // `count <= 1` here also covers helpers registered for other events.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Add path for `ItemListData`, like the other add methods.
        /// </summary>
        public void add_ItemListData(_ITerminalDownloadToolCtrlEvents_ItemListDataEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                // Only this field is set on the new helper, so it reacts only to `ItemListData`
                // calls.
                helper.m_ItemListDataDelegate = (_ITerminalDownloadToolCtrlEvents_ItemListDataEventHandler) System.Delegate.Combine(helper.m_ItemListDataDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Finds and disconnects the first matching `ItemListData` helper.
        /// </summary>
        public void remove_ItemListData(_ITerminalDownloadToolCtrlEvents_ItemListDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_ItemListDataDelegate != null) && helper.m_ItemListDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // With a single helper left before removal, the connection point is
                            // released and the fields are reset to null.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Add path for `CustomerData`. Repeated adds of the same handler create repeated
        /// connections.
        /// </summary>
        public void add_CustomerData(_ITerminalDownloadToolCtrlEvents_CustomerDataEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                // After this assignment the helper forwards `CustomerData` calls to the handler.
                helper.m_CustomerDataDelegate = (_ITerminalDownloadToolCtrlEvents_CustomerDataEventHandler) System.Delegate.Combine(helper.m_CustomerDataDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// One removal per call. Duplicates remain until removed one by one.
        /// </summary>
        public void remove_CustomerData(_ITerminalDownloadToolCtrlEvents_CustomerDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_CustomerDataDelegate != null) && helper.m_CustomerDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The connection point is released only when no helpers of any event
                            // remain.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Add path for `CustomerSearchResult`, the same sequence as the other add methods.
        /// </summary>
        public void add_CustomerSearchResult(_ITerminalDownloadToolCtrlEvents_CustomerSearchResultEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                // The cast restores the specific delegate type, because `Delegate.Combine` returns
                // the base `Delegate` type.
                helper.m_CustomerSearchResultDelegate = (_ITerminalDownloadToolCtrlEvents_CustomerSearchResultEventHandler) System.Delegate.Combine(helper.m_CustomerSearchResultDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper whose `CustomerSearchResult` delegate equals the handler.
        /// </summary>
        public void remove_CustomerSearchResult(_ITerminalDownloadToolCtrlEvents_CustomerSearchResultEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_CustomerSearchResultDelegate != null) && helper.m_CustomerSearchResultDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // For example, if this event and `CustomerData` each had one
                            // subscriber, `count` is 2 and the connection point survives this
                            // removal.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Add path for `LineItemsSearchResult`, the last of the events with add and remove pairs.
        /// </summary>
        public void add_LineItemsSearchResult(_ITerminalDownloadToolCtrlEvents_LineItemsSearchResultEventHandler handler)
        {
            _ITerminalDownloadToolCtrlEvents_SinkHelper helper;
            int num;
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }

                helper = new _ITerminalDownloadToolCtrlEvents_SinkHelper();
                num = 0;
                this.m_ConnectionPoint.Advise(helper, out num);
                helper.m_dwCookie = num;
                // Sets the only delegate this helper will call.
                helper.m_LineItemsSearchResultDelegate = (_ITerminalDownloadToolCtrlEvents_LineItemsSearchResultEventHandler) System.Delegate.Combine(helper.m_LineItemsSearchResultDelegate, handler);
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one `LineItemsSearchResult` subscription, matched by delegate equality.
        /// </summary>
        public void remove_LineItemsSearchResult(_ITerminalDownloadToolCtrlEvents_LineItemsSearchResultEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0;
                        i < count;
                        i++)
                    {
                        _ITerminalDownloadToolCtrlEvents_SinkHelper helper = (_ITerminalDownloadToolCtrlEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_LineItemsSearchResultDelegate != null) && helper.m_LineItemsSearchResultDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Emptying the list here also ends the provider's connection point
                            // reference until the next add.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Only stores the container. No COM lookup happens until a handler is added.
        /// </summary>
        public _ITerminalDownloadToolCtrlEvents_EventProvider(object container)
        {
            // The cast throws `InvalidCastException` at construction if the object does not
            // implement `IConnectionPointContainer`. Passing `false` means the weak reference
            // stops tracking once the container is finalized.
            this.m_wkConnectionPointContainer = new WeakReference((IConnectionPointContainer) container, false);
        }

        /// <summary>
        /// Runs the instance's finalization logic on request and then stops the garbage collector
        /// from running it a second time.
        /// </summary>
        public void Dispose()
        {
            // C# code cannot call `Finalize` directly, so it is looked up on `object` and invoked
            // through reflection on this instance. `Invoke` on a virtual method dispatches to the
            // most-derived override of this instance.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            // Called after the finalization logic has already run, so the finalizer will not run
            // again when the object is collected.
            GC.SuppressFinalize(this);
        }

    }
}
