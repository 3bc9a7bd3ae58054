/*
 * Imports one flag from the native FeaturesBridge.DLL using cdecl, with the bool returned as a
 * single byte.
 */
using System.Runtime.InteropServices;
using ManagedCommon.CommonUtilities;

namespace WPFQBSendForms
{
    class Featuresbridge
    {
        [DllImport("FeaturesBridge.DLL", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        public static extern bool IsDuplicateInvoiceTransactionNumberFixDisabled();

    }
}
