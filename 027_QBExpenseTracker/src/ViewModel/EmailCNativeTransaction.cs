/*
 * Sequential layout fixes field order to match the native struct, so fields must not be reordered;
 * the id and lock arrays marshal as SAFEARRAYs of VT_I4, and the type and attachment-name arrays
 * as VT_BSTR.
 */
using System.Runtime.InteropServices;

namespace QBExpenseTracker.ViewModel
{
    [StructLayout(LayoutKind.Sequential)]
    struct EmailCNativeTransaction
    {
        public int mRecNum;
        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public int[] mDBRecordIds;
        public int mDBRecordIdCount;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] mTransactionTypes;
        public int mTransactionTypeCount;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        public int[] mLockStatus;

        [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)]
        public string[] mAttachmentNames;
    }
}
