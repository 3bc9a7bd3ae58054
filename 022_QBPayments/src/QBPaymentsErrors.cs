/*
 * Shared enums and native-interop structs for the payments code. The EMV enums cover device
 * models, USB connect results, operation types, refund indicator images and device workflow
 * statuses. EmvOperationType.ParameterDownload is what ParameterUpdater passes when connecting and
 * locking the device. Two sequential structs carry SPA migration and eligibility results as ANSI
 * strings. An internal enum numbers ICN operations 0 to 4.
 */
using System.Windows.Forms;
using TaskQueue;
using Intuit.Jalrato.Authorization;
using DRATETIAIntegrator;
using ManagedCommon.Utils.Tracing;

namespace QBPayments
{
    public enum EMVDeviceType
    {
        /// <summary>
        /// UNKNOWN is 0, so a default-initialized value reads as UNKNOWN; the other members follow
        /// as 1, 2 and 3.
        /// </summary>
        UNKNOWN = 0,
        BBPOS_BT21,
        BBPOS_BT31,
        BBPOS_BTNODE
    };

    public enum EmvConnectMode
    {
        None,
        UsbConnected,
        UsbAlreadyConnected,
        UsbNotConnected
    }

    public enum EmvOperationType
    {
        /// <summary>
        /// None is the default value; the other members are 1 and 2 by declaration order.
        /// </summary>
        None,
        PCCP,
        ParameterDownload
    }

    public enum EmvRefundTransactionIndicatorImage
    {
        BeginEmvTransaction,
        TransactionInProgress,
        DipError,
        CardReadError,
        RemoveCard,
        ReInsertCard,
        InsertChipCard,
        DeviceIsBusy,
        DeviceNotSupported
    }

    /// <summary>
    /// No explicit values are given, so each number follows declaration order, and inserting a
    /// member shifts every later value.
    /// </summary>
    public enum EmvStatus
    {
        None,
        UsbDisConnected,
        UsbConnected,
        SessionInitialized,
        SessionReset,
        SessionError,
        WaitingForCard,
        ReturnTransactionResult,
        ReturnBatchData,
        RequestOnlineProcess,
        RequestSetAmount,
        RequestTerminalTime,
        ReturnAmountConfirmResult,
        ReturnCheckCardResult,
        ReturnCancelCheckCardResult,
        RequestFinalConfirm,
        FinalConfirmFormFalse,
        FinalConfirmFormTrue,
        RequestSelectApplication,
        RequestSelectApplicationFalse,
        RequestSelectApplicationTrue,
        RequestCapkList,
        RequestCapkUpdate,        
        EmvError,
        ReturnDeviceInfo
    }

  
    /// <summary>
    /// Each field's MarshalAs LPStr overrides the struct's Unicode CharSet, so strings cross as
    /// null-terminated ANSI pointers; field order sets the native layout, so fields must not be
    /// reordered.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public struct SPAMigrationStatus
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string realmId;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string emailAddress;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string status;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string orderId;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string merchantAccountNumber;
    }

    // Response structure for SPA Elgibility API
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
    public struct SPAEligibilityStatus
    {
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string status;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string ipnlogin;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string qbms;

        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]
        public string ipn;
    }

    /// <summary>
    /// Explicit values 0 to 4 fix the numeric codes of these operations.
    /// </summary>
    internal enum ICN_OPERATAION
    {
        ICN_OPERATION_GETLINK = 0,
        ICN_OPERATION_UPDATE = 1,
        ICN_OPERATION_SENDPDF = 2,
        ICN_OPERATION_DELETE = 3,
        ICN_OPERATION_VOID = 4
    };

}
