/*
 * Declares three COM interfaces through which managed code drives an unmanaged tool object. Each
 * is a dual interface, so a call can go through its vtable or through IDispatch by the DispId on
 * each member. ITerminalDownloadTool3 extends ITerminalDownloadTool2, which extends
 * ITerminalDownloadTool, and each derived interface restates every inherited member with new, in
 * the same order and with the same DispId, before adding its own. Nearly every value crosses as a
 * BSTR string, so lists and amounts travel as text whose layout these declarations do not define.
 * None of these has a managed implementation; the runtime forwards each call to the COM object.
 */
namespace Interop.TerminalDownloadTool
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The Guid is the interface ID the runtime passes to QueryInterface when a COM object is cast
    /// to this type, so changing it makes the cast fail. The TypeLibType flags mark the interface
    /// as dual and dispatchable.
    /// </summary>
    [ComImport()]
    [Guid("B5D391EA-FE22-4199-8461-1F0C858B0E33")]
    [TypeLibType((short)((short)TypeLibTypeFlags.FDispatchable | (short)TypeLibTypeFlags.FDual))]
    public interface ITerminalDownloadTool
    {
        /// <summary>
        /// InternalCall with no body means the runtime supplies the call. Declaration order fixes
        /// the vtable slot order, so reordering members here would send early-bound calls to the
        /// wrong native method.
        /// </summary>
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAccounts([MarshalAs(UnmanagedType.BStr)] [In()] string accountType);
        
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetItems();

        /// <summary>
        /// Every request goes in one string and every result comes back in one string, so a batch
        /// needs a single round trip. The bool is passed in only and changes what the returned
        /// string holds.
        /// </summary>
        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string CreateTxns(
            [MarshalAs(UnmanagedType.BStr)] [In()] string txnRequests,
            [In()] bool bFullResponse);

        /// <summary>
        /// This returns a plain bool rather than a BSTR, so this member has no return MarshalAs.
        /// </summary>
        [DispId(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        bool IsTaxableItem([MarshalAs(UnmanagedType.BStr)] [In()] string itemName);

        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLastTxnDownloadTime([MarshalAs(UnmanagedType.BStr)][In()] string merchantAccountNumber);

        /// <summary>
        /// The time travels as a string rather than a DateTime, so the caller does the formatting.
        /// It is keyed by the same merchant account number string that GetLastTxnDownloadTime
        /// takes.
        /// </summary>
        [DispId(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetLastTxnDownloadTime(
            [MarshalAs(UnmanagedType.BStr)][In()] string merchantAccountNumber,
            [MarshalAs(UnmanagedType.BStr)][In()] string lastTxnDownloadTime);

        /// <summary>
        /// Both the transaction type and the ID are strings, and nothing comes back, so any failure
        /// can only surface as a COM exception.
        /// </summary>
        [DispId(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void OpenTxnForm(
            [MarshalAs(UnmanagedType.BStr)][In()] string txnType,
            [MarshalAs(UnmanagedType.BStr)][In()] string txnID);

        [DispId(8)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetPaymentMethods();
    }
    
    /// <summary>
    /// This is a separate interface ID, so casting an object that implements only the first
    /// interface to this one fails at QueryInterface.
    /// </summary>
    [ComImport()]
    [Guid("37EA6035-A1FB-4837-8D1C-ABF8018C3BC8")]
    [TypeLibType((short)((short)TypeLibTypeFlags.FDispatchable | (short)TypeLibTypeFlags.FDual))]
    public interface ITerminalDownloadTool2 : ITerminalDownloadTool
    {
        /// <summary>
        /// COM interop does not lay out inherited members in a ComImport interface's vtable. The
        /// eight base members therefore have to be restated here in the base order; dropping or
        /// reordering them would shift every later slot.
        /// </summary>
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetAccounts([MarshalAs(UnmanagedType.BStr)] [In()] string accountType);
        
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetItems();

        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string CreateTxns(
            [MarshalAs(UnmanagedType.BStr)] [In()] string txnRequests,
            [In()] bool bFullResponse);

        [DispId(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        new bool IsTaxableItem([MarshalAs(UnmanagedType.BStr)] [In()] string itemName);

        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetLastTxnDownloadTime([MarshalAs(UnmanagedType.BStr)][In()] string merchantAccountNumber);

        [DispId(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        new void SetLastTxnDownloadTime(
            [MarshalAs(UnmanagedType.BStr)][In()] string merchantAccountNumber,
            [MarshalAs(UnmanagedType.BStr)][In()] string lastTxnDownloadTime);

        [DispId(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        new void OpenTxnForm(
            [MarshalAs(UnmanagedType.BStr)][In()] string txnType,
            [MarshalAs(UnmanagedType.BStr)][In()] string txnID);

        [DispId(8)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetPaymentMethods();
        
        /// <summary>
        /// Each property takes two vtable slots, getter then setter, in the order written. Both
        /// accessors share DispId 9, so a late-bound caller reaches them as property get and put.
        /// </summary>
        [DispId(9)]
        bool IsReconPaymentDataReady 
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(9)]
            get;
            // In on the setter's implicit value parameter marks it as passed one way only.
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(9)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        [DispId(10)]
        bool IsReconFeeDataReady
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(10)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(10)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        /// <summary>
        /// The string accessors need their own BStr attributes: one on the getter's return and one
        /// on the setter's parameter.
        /// </summary>
        [DispId(11)]
        string ReconFeeData
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(11)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(11)]
            [param: System.Runtime.InteropServices.In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// Here the DispId comes after MethodImpl; attribute order has no effect.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetReconPaymentData();

        /// <summary>
        /// This gives back two results: a string as the return value and a bool through the out
        /// parameter. The COM object writes the bool, and the caller's starting value is never
        /// sent.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetReconPaymentParams(out bool pIsUndepFundsAccntDefault);

        /// <summary>
        /// This takes in one call the same bool that GetReconPaymentParams reports through its out
        /// parameter, together with the payment data and a start date, all as strings except the
        /// flag.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(14)]
        void SetReconPaymentDataAndParams(
            [MarshalAs(UnmanagedType.BStr)][In()] string paymentData,
            [MarshalAs(UnmanagedType.BStr)][In()] string undepFundsStartDate,
            [In()] bool isUndepFundsAccntDefault);

        /// <summary>
        /// This is the several-type form of GetAccounts: one string carries all the account types
        /// and one string carries back the result.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetAccountsForMultipleTypes([MarshalAs(UnmanagedType.BStr)][In()] string accountTypes);
    }

    /// <summary>
    /// This is a third interface ID. An object that supports only the earlier interfaces cannot be
    /// cast to this one.
    /// </summary>
    [ComImport()]
    [Guid("542E79D2-A5D1-40C3-A154-AEEB53F42D9F")]
    [TypeLibType((short)((short)TypeLibTypeFlags.FDispatchable | (short)TypeLibTypeFlags.FDual))]
    public interface ITerminalDownloadTool3 : ITerminalDownloadTool2
    {
        /// <summary>
        /// DispIds 1 to 15 are restated below in the exact order of ITerminalDownloadTool2 so that
        /// the new members from 16 on land in the slots after them.
        /// </summary>
        [DispId(1)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetAccounts([MarshalAs(UnmanagedType.BStr)] [In()] string accountType);
        
        [DispId(2)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetItems();

        [DispId(3)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string CreateTxns(
            [MarshalAs(UnmanagedType.BStr)] [In()] string txnRequests,
            [In()] bool bFullResponse);

        [DispId(4)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        new bool IsTaxableItem([MarshalAs(UnmanagedType.BStr)] [In()] string itemName);

        [DispId(5)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetLastTxnDownloadTime([MarshalAs(UnmanagedType.BStr)][In()] string merchantAccountNumber);

        [DispId(6)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        new void SetLastTxnDownloadTime(
            [MarshalAs(UnmanagedType.BStr)][In()] string merchantAccountNumber,
            [MarshalAs(UnmanagedType.BStr)][In()] string lastTxnDownloadTime);

        [DispId(7)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        new void OpenTxnForm(
            [MarshalAs(UnmanagedType.BStr)][In()] string txnType,
            [MarshalAs(UnmanagedType.BStr)][In()] string txnID);

        [DispId(8)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetPaymentMethods();

        [DispId(9)]
        new bool IsReconPaymentDataReady 
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(9)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(9)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        [DispId(10)]
        new bool IsReconFeeDataReady
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(10)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(10)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        [DispId(11)]
        new string ReconFeeData
        {
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(11)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [DispId(11)]
            [param: System.Runtime.InteropServices.In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetReconPaymentData();

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetReconPaymentParams(out bool pIsUndepFundsAccntDefault);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(14)]
        new void SetReconPaymentDataAndParams(
            [MarshalAs(UnmanagedType.BStr)][In()] string paymentData,
            [MarshalAs(UnmanagedType.BStr)][In()] string undepFundsStartDate,
            [In()] bool isUndepFundsAccntDefault);

        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        new string GetAccountsForMultipleTypes([MarshalAs(UnmanagedType.BStr)][In()] string accountTypes);

        /// <summary>
        /// This lookup and GetCustomerNameForID are inverses over the same customer list element ID
        /// string.
        /// </summary>
        [DispId(16)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCustomerIDForName(
            [MarshalAs(UnmanagedType.BStr)][In()] string payorName);

        [DispId(17)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetCustomerNameForID(
            [MarshalAs(UnmanagedType.BStr)][In()] string customerListElemID);
        
        /// <summary>
        /// The check amount is passed as a string, not a decimal, so the caller decides its number
        /// format.
        /// </summary>
        [DispId(18)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetInvoiceInfoForCustomerID(
            [MarshalAs(UnmanagedType.BStr)][In()] string customerListElemID,
            [MarshalAs(UnmanagedType.BStr)][In()] string checkAmount);

        /// <summary>
        /// This is a read/write flag. A caller can both set it and poll it, because both accessors
        /// are exposed.
        /// </summary>
        [DispId(19)]
        bool IsScanTxnCreated
        {
            [DispId(19)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispId(19)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        /// <summary>
        /// The five getters, DispIds 20 to 24, each return one field that SetScanTxnInfo takes.
        /// They follow the same order as its parameters: ID, customer list element ID, customer
        /// name, invoice list, amount.
        /// </summary>
        [DispId(20)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetScanTxnID();

        [DispId(21)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetScanTxnCustomerListElemID();

        [DispId(22)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetScanTxnCustomerName();

        [DispId(23)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetScanTxnInvoiceList();
        
        [DispId(24)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetScanTxnAmount();

        /// <summary>
        /// This sets all five scan fields in one call. Passing them positionally means swapping two
        /// strings compiles and marshals without error.
        /// </summary>
        [DispId(25)]
        [MethodImplAttribute(MethodImplOptions.InternalCall)]
        void SetScanTxnInfo(
            [MarshalAs(UnmanagedType.BStr)][In()] string txnID,
            [MarshalAs(UnmanagedType.BStr)][In()] string customerListElemID,
            [MarshalAs(UnmanagedType.BStr)][In()] string customerName,
            [MarshalAs(UnmanagedType.BStr)][In()] string invoiceList,
            [MarshalAs(UnmanagedType.BStr)][In()] string amount);

        /// <summary>
        /// The three deposit properties, DispIds 26 to 28, each hold a whole list packed into one
        /// BSTR, and each can be written and read back.
        /// </summary>
        [DispId(26)]
        string ScanTxnListForDeposit
        {
            [DispId(26)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(26)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(27)]
        string ScanUnrecordedCheckNumListForDeposit
        {
            [DispId(27)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(27)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(28)]
        string ScanUnrecordedAmountListForDeposit
        {
            [DispId(28)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(28)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// This is a flag for the lock-or-update operation. Its status, offsets and ID list are
        /// carried by the three string properties that follow.
        /// </summary>
        [DispId(29)]
        bool IsLockOrUpdateTxnsCompleted
        {
            [DispId(29)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            get;
            [DispId(29)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            set;
        }

        /// <summary>
        /// The status is text, not a code, so callers compare strings.
        /// </summary>
        [DispId(30)]
        string LockOrUpdateTxnsStatus
        {
            [DispId(30)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(30)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// The offsets are packed into a single string, like the other lists on this interface.
        /// </summary>
        [DispId(31)]
        string LockOrUpdateTxnsOffsets
        {
            [DispId(31)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(31)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// DispId 32 is the highest one in use, so a new member would take 33 and go after this
        /// property to keep the earlier slots in place.
        /// </summary>
        [DispId(32)]
        string LockOrUpdateTxnsIDs
        {
            [DispId(32)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(32)]
            [MethodImplAttribute(MethodImplOptions.InternalCall)]
            [param: System.Runtime.InteropServices.In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
