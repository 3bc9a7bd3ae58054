/*
 * Declares two COM dual interfaces that managed code uses to drive a terminal download control
 * hosted as a COM object. Casting such an object to one of these types makes the runtime query it
 * for the interface GUID, and each call then goes either through the vtable or, late-bound, by
 * DispId through IDispatch. Most members pass or return text as BSTRs, and the payload format is
 * up to the COM server. ITerminalDownloadToolCtrl10 repeats ITerminalDownloadToolCtrl2's DispIds
 * 1–6 and 8–11 with the same names and signatures, then adds device, EMV, session and token calls
 * from 12 through 0x2a.
 */
namespace Interop.TerminalDownloadTool
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The runtime supplies every method body (InternalCall), so this declaration must match the
    /// server's type library exactly. Declaration order fixes each member's vtable slot after the
    /// IDispatch slots, and DispIds drive late-bound calls. Reordering, inserting or renumbering
    /// members still compiles but breaks callers at run time.
    /// </summary>
    [ComImport]
    [TypeLibType(((TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible) | TypeLibTypeFlags.FDual))]
    [Guid("A4224828-4E89-4ADA-867B-B9E9CE936944")]
    public interface ITerminalDownloadToolCtrl10 : ITerminalDownloadToolCtrl9
    {
        #region Members
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyTransactionChanged([In, MarshalAs(UnmanagedType.BStr)] string bstrTransInfo);

        /// <summary>
        /// The parameterless subscribe and unsubscribe calls sit beside the feature-specific
        /// variants at DispIds 14 and 15, which take a feature string.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void SubscribeToNotifications();

        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void UnSubscribeFromNotifications();

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void SetReconFeeData([In, MarshalAs(UnmanagedType.BStr)] string bstrFeeData);

        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void SetReconBatchData([In, MarshalAs(UnmanagedType.BStr)] string bstrBatchData);

        /// <summary>
        /// Both strings travel as BSTRs. The bool has no MarshalAs, so in a COM interface it
        /// marshals by default as a VARIANT_BOOL, with true as -1 and false as 0.
        /// </summary>
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void SetReconPaymentData([In, MarshalAs(UnmanagedType.BStr)] string paymentData, [In, MarshalAs(UnmanagedType.BStr)] string undepFundsStartDate, [In] bool isUndepFundsAccntDefault);

        /// <summary>
        /// DispId 8 follows 6 because ITerminalDownloadToolCtrl2 gives 7 to its
        /// QBTransactionNotificationData property, which this interface does not declare.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void SetTransactionID([In, MarshalAs(UnmanagedType.BStr)] string bstrTransactionID);

        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void setEInvoicedTransactionData([In, MarshalAs(UnmanagedType.BStr)] string bstrEInvoicedTransactionData);

        /// <summary>
        /// The request goes in as a BSTR and the response comes back as one. The marshaler turns
        /// the returned BSTR into a managed string and frees the native copy.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ProcessQBRequestData([In, MarshalAs(UnmanagedType.BStr)] string bstrRequestStr);

        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        void SetCustomerListData([In, MarshalAs(UnmanagedType.BStr)] string bstrCustomerData);

        [DispId(12), MethodImpl(MethodImplOptions.InternalCall)]
        void SetItemListData([In, MarshalAs(UnmanagedType.BStr)] string bstrItemData);

        [DispId(13), MethodImpl(MethodImplOptions.InternalCall)]
        void SetCustomerData([In, MarshalAs(UnmanagedType.BStr)] string bstrCustomerData);

        [DispId(14), MethodImpl(MethodImplOptions.InternalCall)]
        void SubscribeToNotifications2([In, MarshalAs(UnmanagedType.BStr)] string bstrFeature);

        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        void UnSubscribeFromNotifications2([In, MarshalAs(UnmanagedType.BStr)] string bstrFeature);

        /// <summary>
        /// DispIds mix hex and decimal but stay continuous: 0x10 is 16, 20 sits between 0x13 and
        /// 0x15, 30 between 0x1d and 0x1f, and 40 between 0x27 and 0x29.
        /// </summary>
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        void SetChannelName([In, MarshalAs(UnmanagedType.BStr)] string bstrFeature);

        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        void SetCustomerSearchResult([In, MarshalAs(UnmanagedType.BStr)] string bstrCustomerSearchResult);

        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall)]
        void SetLineItemsSearchResult([In, MarshalAs(UnmanagedType.BStr)] string bstrLineItemsSearchResult);

        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall)]
        void ConnectDevice();

        /// <summary>
        /// The transaction amount crosses as text, not as a numeric type, so the caller formats the
        /// value before the call.
        /// </summary>
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
        void StartEMV([In, MarshalAs(UnmanagedType.BStr)] string bstrTransactionAmt);

        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string EMVProcessorResult();

        [DispId(0x16), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string EMVGetCardParameters();

        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall)]
        void SendOnlineProcessResult([In, MarshalAs(UnmanagedType.BStr)] string bstrProcessingRes);

        [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string EMVGetBatchData();

        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)]
        void DisconnectDevice();

        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)]
        void InitializeSession();

        [DispId(0x1b), MethodImpl(MethodImplOptions.InternalCall)]
        void ResetSession();

        /// <summary>
        /// The plain bool return is read from a VARIANT_BOOL by default in a COM interface; any
        /// nonzero value maps to true.
        /// </summary>
        [DispId(0x1c), MethodImpl(MethodImplOptions.InternalCall)]
        bool EMVIsDeviceConnected();

        /// <summary>
        /// Despite the query-style name, this call returns void, so the caller gets no answer from
        /// the call itself.
        /// </summary>
        [DispId(0x1d), MethodImpl(MethodImplOptions.InternalCall)]
        void isDeviceHere();

        [DispId(30), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetConnectionMode();

        [DispId(0x1f), MethodImpl(MethodImplOptions.InternalCall)]
        void ShowFinalConfirmationWindow();

        [DispId(0x20), MethodImpl(MethodImplOptions.InternalCall)]
        void HandleAidSelecttion();

        [DispId(0x21), MethodImpl(MethodImplOptions.InternalCall)]
        void CancelCheckCard();

        /// <summary>
        /// The encoded data and the tags go as two separate BSTRs, and the decoded result returns
        /// as a single BSTR.
        /// </summary>
        [DispId(0x22), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string DecodeTlvData([In, MarshalAs(UnmanagedType.BStr)] string bstrData, [In, MarshalAs(UnmanagedType.BStr)] string bstrTags);

        [DispId(0x23), MethodImpl(MethodImplOptions.InternalCall)]
        void GetEmvDeviceInfo();

        [DispId(0x24), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetQBUserData([In, MarshalAs(UnmanagedType.BStr)] string bstrData);

        [DispId(0x25), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPaymentIdentityStatus();

        [DispId(0x26), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string AuthenticateURL([In, MarshalAs(UnmanagedType.BStr)] string url);

        [DispId(0x27), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string isRealmMergeLinkingEnabled();

        [DispId(40), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCardBasedToken([In, MarshalAs(UnmanagedType.BStr)] string header, [In, MarshalAs(UnmanagedType.BStr)] string body);

        /// <summary>
        /// Same as GetCardBasedToken with an extra leading int, passed as a 32-bit integer rather
        /// than as a bool.
        /// </summary>
        [DispId(0x29), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCardBasedToken2([In] int useAuthorization, [In, MarshalAs(UnmanagedType.BStr)] string header, [In, MarshalAs(UnmanagedType.BStr)] string body);

        /// <summary>
        /// isRebill is an int rather than a bool, so the caller supplies its integer value directly
        /// with no VARIANT_BOOL conversion.
        /// </summary>
        [DispId(0x2a), MethodImpl(MethodImplOptions.InternalCall)]
        void ExecuteJavaScript([In, MarshalAs(UnmanagedType.BStr)] string bstrInfo, [In] int isRebill, [In, MarshalAs(UnmanagedType.BStr)] string script);
        #endregion
    }

    /// <summary>
    /// ITerminalDownloadToolCtrl2 is a separate dual interface with its own GUID. An object
    /// exposing both this and ITerminalDownloadToolCtrl10 can be cast to either, and each cast
    /// performs its own QueryInterface.
    /// </summary>
    [ComImport]
	[TypeLibType(((TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible) | TypeLibTypeFlags.FDual))]
    [Guid("8B618718-EE13-4DD0-886F-E62EACFAD603")]
    public interface ITerminalDownloadToolCtrl2 : ITerminalDownloadToolCtrl
    {
        #region Members
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyTransactionChanged([In, MarshalAs(UnmanagedType.BStr)] string bstrTransInfo);

        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        void SubscribeToNotifications();

        [DispId(3), MethodImpl(MethodImplOptions.InternalCall)]
        void UnSubscribeFromNotifications();

        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        void SetReconFeeData([In, MarshalAs(UnmanagedType.BStr)] string bstrFeeData);

        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        void SetReconBatchData([In, MarshalAs(UnmanagedType.BStr)] string bstrBatchData);

        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        void SetReconPaymentData([In, MarshalAs(UnmanagedType.BStr)] string paymentData, [In, MarshalAs(UnmanagedType.BStr)] string undepFundsStartDate, [In] bool isUndepFundsAccntDefault);

        /// <summary>
        /// Over IDispatch the getter and setter share DispId 7 and are told apart by the get/put
        /// invoke kind. On the vtable they take two consecutive slots at this point in the
        /// declaration order.
        /// </summary>
        [DispId(7)]
        string QBTransactionNotificationData
        {
            [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        void SetTransactionID([In, MarshalAs(UnmanagedType.BStr)] string bstrTransactionID);

        [DispId(9), MethodImpl(MethodImplOptions.InternalCall)]
        void setEInvoicedTransactionData([In, MarshalAs(UnmanagedType.BStr)] string bstrEInvoicedTransactionData);

        /// <summary>
        /// This uses the same DispId 10 and signature as ProcessQBRequestData in
        /// ITerminalDownloadToolCtrl10, so code written against either interface passes and
        /// receives the same BSTR shapes.
        /// </summary>
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ProcessQBRequestData([In, MarshalAs(UnmanagedType.BStr)] string bstrRequestStr);

        [DispId(11), MethodImpl(MethodImplOptions.InternalCall)]
        void SetCustomerListData([In, MarshalAs(UnmanagedType.BStr)] string bstrCustomerData);
        #endregion
    }
}
