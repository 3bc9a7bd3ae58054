/*
 * Declares two COM dual interfaces that managed code uses to call a native control through its
 * runtime callable wrapper. Neither interface has a managed implementation, so every call is
 * forwarded to the COM object. ITerminalDownloadToolCtrl8 extends ITerminalDownloadToolCtrl7,
 * repeats each of its members with the same DispIds in the same order, and adds GetQBUserData as
 * DispId 36. Strings go in one way as BSTRs and come back as BSTRs. A caller gets either interface
 * by casting the wrapped COM object, which queries the object for that interface's Guid.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Interop.TerminalDownloadTool
{
  /// <summary>
  /// The Guid is the IID sent in QueryInterface when a wrapped COM object is cast to this type, and
  /// the cast throws InvalidCastException if the object does not support it. FDual lets calls go
  /// either through the vtable or through IDispatch by DispId. FNonExtensible marks the dispatch
  /// member set as fixed at run time.
  /// </summary>
  [ComImport]
  [Guid("1E56044F-A0EA-463E-B46B-C3ABD3CB1AB3")]
  [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
  public interface ITerminalDownloadToolCtrl7 : ITerminalDownloadToolCtrl6
  {
    /// <summary>
    /// InternalCall with no body means the runtime routes the call to the COM object. PreserveSig
    /// is not set, so a failing HRESULT from the object is thrown as an exception rather than
    /// returned, and void members have no [out, retval] value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    void NotifyTransactionChanged([In] [MarshalAs(UnmanagedType.BStr)] string bstrTransInfo);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void SubscribeToNotifications();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    void UnSubscribeFromNotifications();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    void SetReconFeeData([In] [MarshalAs(UnmanagedType.BStr)] string bstrFeeData);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    void SetReconBatchData([In] [MarshalAs(UnmanagedType.BStr)] string bstrBatchData);
    /// <summary>
    /// The bool parameter has no MarshalAs, so COM interop passes it as a VARIANT_BOOL, with true
    /// as -1 and false as 0, next to the two BSTR strings.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(6)]
    void SetReconPaymentData([In] [MarshalAs(UnmanagedType.BStr)] string paymentData, [In] [MarshalAs(UnmanagedType.BStr)] string undepFundsStartDate, [In] bool isUndepFundsAccntDefault);
    /// <summary>
    /// The getter and setter share DispId 7. IDispatch tells them apart by the property-get or
    /// property-put invoke flag, so late-bound callers read and write one name. Assigning sends the
    /// string in as a BSTR, and reading returns it as a managed string.
    /// </summary>
    [DispId(7)]
    string QBTransactionNotificationData
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(7)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(7)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(8)]
    void SetTransactionID([In] [MarshalAs(UnmanagedType.BStr)] string bstrTransactionID);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(9)]
    void setEInvoicedTransactionData([In] [MarshalAs(UnmanagedType.BStr)] string bstrEInvoicedTransactionData);
    /// <summary>
    /// The returned string is the method's [out, retval] BSTR. The interop marshaler turns it into
    /// a managed string and frees the native BSTR, so callers own only the managed copy.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(10)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string ProcessQBRequestData([In] [MarshalAs(UnmanagedType.BStr)] string bstrRequestStr);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(11)]
    void SetCustomerListData([In] [MarshalAs(UnmanagedType.BStr)] string bstrCustomerData);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(12)]
    void SetItemListData([In] [MarshalAs(UnmanagedType.BStr)] string bstrItemData);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(13)]
    void SetCustomerData([In] [MarshalAs(UnmanagedType.BStr)] string bstrCustomerData);
    /// <summary>
    /// Takes a string argument, unlike SubscribeToNotifications at DispId 2, which takes none. The
    /// two are separate members with separate DispIds and vtable slots.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(14)]
    void SubscribeToNotifications2([In] [MarshalAs(UnmanagedType.BStr)] string bstrFeature);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    void UnSubscribeFromNotifications2([In] [MarshalAs(UnmanagedType.BStr)] string bstrFeature);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    void SetChannelName([In] [MarshalAs(UnmanagedType.BStr)] string bstrFeature);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    void SetCustomerSearchResult([In] [MarshalAs(UnmanagedType.BStr)] string bstrCustomerSearchResult);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(18)]
    void SetLineItemsSearchResult([In] [MarshalAs(UnmanagedType.BStr)] string bstrLineItemsSearchResult);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(19)]
    void ConnectDevice();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(20)]
    void StartEMV([In] [MarshalAs(UnmanagedType.BStr)] string bstrTransactionAmt);
    /// <summary>
    /// Takes no arguments and returns a BSTR through [out, retval], so any failure reaches the
    /// caller as an exception and not as an empty result.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(21)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string EMVProcessorResult();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(22)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string EMVGetCardParameters();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(23)]
    void SendOnlineProcessResult([In] [MarshalAs(UnmanagedType.BStr)] string bstrProcessingRes);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(24)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string EMVGetBatchData();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(25)]
    void DisconnectDevice();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(26)]
    void InitializeSession();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(27)]
    void ResetSession();
    /// <summary>
    /// The bool return has no MarshalAs, so it is read as a VARIANT_BOOL from the [out, retval]
    /// slot, not as a 4-byte Win32 BOOL.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(28)]
    bool EMVIsDeviceConnected();
    /// <summary>
    /// Returns nothing, so the caller learns only whether the call succeeded: a failing HRESULT is
    /// thrown as an exception.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(29)]
    void isDeviceHere();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(30)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetConnectionMode();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(31)]
    void ShowFinalConfirmationWindow();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(32)]
    void HandleAidSelecttion();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(33)]
    void CancelCheckCard();
    /// <summary>
    /// Both inputs and the result cross as BSTRs. The interface fixes only that two strings go in
    /// and one string comes out.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(34)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string DecodeTlvData([In] [MarshalAs(UnmanagedType.BStr)] string bstrData, [In] [MarshalAs(UnmanagedType.BStr)] string bstrTags);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(35)]
    void GetEmvDeviceInfo();
  }

  /// <summary>
  /// Each member of ITerminalDownloadToolCtrl7 is declared again here in the same order, because
  /// the vtable slots of a ComImport interface come only from the members it declares itself, in
  /// declaration order. Dropping or reordering one would send vtable calls to the wrong native
  /// slot. Keeping DispIds 1 to 35 unchanged lets callers that bind by DispId use either interface
  /// the same way.
  /// </summary>
  [ComImport]
  [Guid("D4DB0F3F-3A68-4FCC-B944-34776D0D6BD4")]
  [TypeLibType(TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
  public interface ITerminalDownloadToolCtrl8 : ITerminalDownloadToolCtrl7
  {
    /// <summary>
    /// These redeclarations hide the base members of the same name. A call through an
    /// ITerminalDownloadToolCtrl8 reference uses this interface's slot, and a call through an
    /// ITerminalDownloadToolCtrl7 reference uses that interface's slot.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(1)]
    void NotifyTransactionChanged([In] [MarshalAs(UnmanagedType.BStr)] string bstrTransInfo);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(2)]
    void SubscribeToNotifications();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(3)]
    void UnSubscribeFromNotifications();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(4)]
    void SetReconFeeData([In] [MarshalAs(UnmanagedType.BStr)] string bstrFeeData);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(5)]
    void SetReconBatchData([In] [MarshalAs(UnmanagedType.BStr)] string bstrBatchData);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(6)]
    void SetReconPaymentData([In] [MarshalAs(UnmanagedType.BStr)] string paymentData, [In] [MarshalAs(UnmanagedType.BStr)] string undepFundsStartDate, [In] bool isUndepFundsAccntDefault);
    /// <summary>
    /// Repeated with the same DispId 7 for both accessors, so the property-get and property-put
    /// pair keeps the same position as in ITerminalDownloadToolCtrl7.
    /// </summary>
    [DispId(7)]
    string QBTransactionNotificationData
    {
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(7)]
      [return: MarshalAs(UnmanagedType.BStr)]
      get;
      [MethodImpl(MethodImplOptions.InternalCall)]
      [DispId(7)]
      [param: In]
      [param: MarshalAs(UnmanagedType.BStr)]
      set;
    }
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(8)]
    void SetTransactionID([In] [MarshalAs(UnmanagedType.BStr)] string bstrTransactionID);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(9)]
    void setEInvoicedTransactionData([In] [MarshalAs(UnmanagedType.BStr)] string bstrEInvoicedTransactionData);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(10)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string ProcessQBRequestData([In] [MarshalAs(UnmanagedType.BStr)] string bstrRequestStr);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(11)]
    void SetCustomerListData([In] [MarshalAs(UnmanagedType.BStr)] string bstrCustomerData);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(12)]
    void SetItemListData([In] [MarshalAs(UnmanagedType.BStr)] string bstrItemData);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(13)]
    void SetCustomerData([In] [MarshalAs(UnmanagedType.BStr)] string bstrCustomerData);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(14)]
    void SubscribeToNotifications2([In] [MarshalAs(UnmanagedType.BStr)] string bstrFeature);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(15)]
    void UnSubscribeFromNotifications2([In] [MarshalAs(UnmanagedType.BStr)] string bstrFeature);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(16)]
    void SetChannelName([In] [MarshalAs(UnmanagedType.BStr)] string bstrFeature);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(17)]
    void SetCustomerSearchResult([In] [MarshalAs(UnmanagedType.BStr)] string bstrCustomerSearchResult);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(18)]
    void SetLineItemsSearchResult([In] [MarshalAs(UnmanagedType.BStr)] string bstrLineItemsSearchResult);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(19)]
    void ConnectDevice();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(20)]
    void StartEMV([In] [MarshalAs(UnmanagedType.BStr)] string bstrTransactionAmt);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(21)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string EMVProcessorResult();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(22)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string EMVGetCardParameters();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(23)]
    void SendOnlineProcessResult([In] [MarshalAs(UnmanagedType.BStr)] string bstrProcessingRes);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(24)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string EMVGetBatchData();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(25)]
    void DisconnectDevice();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(26)]
    void InitializeSession();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(27)]
    void ResetSession();
    /// <summary>
    /// Same VARIANT_BOOL return marshaling as the matching ITerminalDownloadToolCtrl7 member, so
    /// the two declarations must stay identical for the slot to match.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(28)]
    bool EMVIsDeviceConnected();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(29)]
    void isDeviceHere();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(30)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetConnectionMode();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(31)]
    void ShowFinalConfirmationWindow();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(32)]
    void HandleAidSelecttion();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(33)]
    void CancelCheckCard();
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(34)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string DecodeTlvData([In] [MarshalAs(UnmanagedType.BStr)] string bstrData, [In] [MarshalAs(UnmanagedType.BStr)] string bstrTags);
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(35)]
    void GetEmvDeviceInfo();
    /// <summary>
    /// The only member this interface adds. Its DispId of 36 follows the last repeated one, and it
    /// comes after GetEmvDeviceInfo in the vtable. A caller holding only an
    /// ITerminalDownloadToolCtrl7 reference cannot reach it, and casting to this interface fails if
    /// the COM object does not support this Guid.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [DispId(36)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string GetQBUserData([In] [MarshalAs(UnmanagedType.BStr)] string bstrData);
  }
}
