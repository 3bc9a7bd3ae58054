/*
 * Declares the managed view of a COM dual interface so .NET code can call a native control through
 * a runtime-callable wrapper. Each member has no managed body: the runtime forwards the call to
 * the COM object, turning each string into a BSTR and back. It extends ITerminalDownloadToolCtrl8,
 * so a caller that casts the wrapper to this interface triggers a QueryInterface for the GUID
 * below. The control then takes text data through setters, runs device and session actions, and
 * returns results as strings.
 */
namespace Interop.TerminalDownloadTool
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// FDual means callers may bind early through the vtable or late through IDispatch. So both the
    /// declaration order here and each DispId must match the registered type library. Reordering
    /// members or renumbering a DispId would send calls to the wrong native entry.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    [Guid("F7CD45E6-C810-4B03-8E17-22F213048D25")]
    [ComImport()]
    public interface ITerminalDownloadToolCtrl9 : Interop.TerminalDownloadTool.ITerminalDownloadToolCtrl8
    {
        
        /// <summary>
        /// The [In] BSTR parameter is copied one way to native code, and the marshaller frees that
        /// BSTR after the call. A null string arrives natively as a null BSTR.
        /// </summary>
        [DispId(1)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void NotifyTransactionChanged([In()] [MarshalAs(UnmanagedType.BStr)] string bstrTransInfo);
        
        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SubscribeToNotifications();
        
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnSubscribeFromNotifications();
        
        [DispId(4)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetReconFeeData([In()] [MarshalAs(UnmanagedType.BStr)] string bstrFeeData);
        
        [DispId(5)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetReconBatchData([In()] [MarshalAs(UnmanagedType.BStr)] string bstrBatchData);
        
        [DispId(6)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetReconPaymentData([In()] [MarshalAs(UnmanagedType.BStr)] string paymentData, [In()] [MarshalAs(UnmanagedType.BStr)] string undepFundsStartDate, [In()] bool isUndepFundsAccntDefault);
        
        /// <summary>
        /// Both accessors share DispId 7. Late-bound callers tell them apart by invoke kind
        /// (property get versus property put), not by a separate id.
        /// </summary>
        [DispId(7)]
        string QBTransactionNotificationData
        {
            // The returned BSTR is converted to a managed string, and the native copy is released
            // by the marshaller.
            [DispId(7)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            // The setter value is marshalled like the other [In] BSTR parameters: one-way, freed
            // after the call.
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(7)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }
        
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTransactionID([In()] [MarshalAs(UnmanagedType.BStr)] string bstrTransactionID);
        
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void setEInvoicedTransactionData([In()] [MarshalAs(UnmanagedType.BStr)] string bstrEInvoicedTransactionData);
        
        /// <summary>
        /// This is one of the few members that takes a string and hands one back. Both directions
        /// cross as BSTRs, and the marshaller owns the cleanup of the returned one.
        /// </summary>
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string ProcessQBRequestData([In()] [MarshalAs(UnmanagedType.BStr)] string bstrRequestStr);
        
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCustomerListData([In()] [MarshalAs(UnmanagedType.BStr)] string bstrCustomerData);
        
        [DispId(12)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetItemListData([In()] [MarshalAs(UnmanagedType.BStr)] string bstrItemData);
        
        [DispId(13)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCustomerData([In()] [MarshalAs(UnmanagedType.BStr)] string bstrCustomerData);
        
        [DispId(14)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SubscribeToNotifications2([In()] [MarshalAs(UnmanagedType.BStr)] string bstrFeature);
        
        [DispId(15)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UnSubscribeFromNotifications2([In()] [MarshalAs(UnmanagedType.BStr)] string bstrFeature);
        
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetChannelName([In()] [MarshalAs(UnmanagedType.BStr)] string bstrFeature);
        
        [DispId(17)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCustomerSearchResult([In()] [MarshalAs(UnmanagedType.BStr)] string bstrCustomerSearchResult);
        
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLineItemsSearchResult([In()] [MarshalAs(UnmanagedType.BStr)] string bstrLineItemsSearchResult);
        
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConnectDevice();
        
        /// <summary>
        /// The amount crosses as text, not as a number. Any parsing or formatting rules belong to
        /// the native side.
        /// </summary>
        [DispId(20)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StartEMV([In()] [MarshalAs(UnmanagedType.BStr)] string bstrTransactionAmt);
        
        /// <summary>
        /// EMVProcessorResult, EMVGetCardParameters and EMVGetBatchData take no arguments. Each
        /// returns a string that the COM object builds from its own state.
        /// </summary>
        [DispId(21)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string EMVProcessorResult();
        
        [DispId(22)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string EMVGetCardParameters();
        
        [DispId(23)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SendOnlineProcessResult([In()] [MarshalAs(UnmanagedType.BStr)] string bstrProcessingRes);
        
        [DispId(24)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string EMVGetBatchData();
        
        [DispId(25)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DisconnectDevice();
        
        [DispId(26)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InitializeSession();
        
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ResetSession();
        
        /// <summary>
        /// With no MarshalAs, a bool return on a COM interface method is marshalled as
        /// VARIANT_BOOL. A native value of 0 maps to false and any other value maps to true.
        /// </summary>
        [DispId(28)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool EMVIsDeviceConnected();
        
        /// <summary>
        /// Despite the name, this returns nothing, so any outcome is not passed back through this
        /// call.
        /// </summary>
        [DispId(29)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void isDeviceHere();
        
        [DispId(30)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string GetConnectionMode();
        
        [DispId(31)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShowFinalConfirmationWindow();
        
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void HandleAidSelecttion();
        
        [DispId(33)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CancelCheckCard();
        
        /// <summary>
        /// Both the data and the tag list are passed as separate BSTRs, and the decoded result is
        /// returned as a new string. Callers must keep the argument order: data first, tags second.
        /// </summary>
        [DispId(34)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string DecodeTlvData([In()] [MarshalAs(UnmanagedType.BStr)] string bstrData, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrTags);
        
        [DispId(35)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEmvDeviceInfo();
        
        [DispId(36)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string GetQBUserData([In()] [MarshalAs(UnmanagedType.BStr)] string bstrData);
        
        [DispId(37)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string GetPaymentIdentityStatus();
        
        [DispId(38)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string AuthenticateURL([In()] [MarshalAs(UnmanagedType.BStr)] string url);
        
        /// <summary>
        /// The result comes back as a string rather than a bool. Callers must interpret the
        /// returned text themselves.
        /// </summary>
        [DispId(39)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        string isRealmMergeLinkingEnabled();
    }
}
