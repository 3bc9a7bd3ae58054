/*
 * Native-layout pair holding a raw pointer to EmailCNativeTransaction records and their count.
 */
using System;
using System.Runtime.InteropServices;

namespace QBExpenseTracker.ViewModel
{
    [StructLayout(LayoutKind.Sequential)]
    struct EmailCNativeTransactionCollection
    {
        public  IntPtr /* EmailCNativeTransaction * */ _collection;
        public int _count;
    }
}
