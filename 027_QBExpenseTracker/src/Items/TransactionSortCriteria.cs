/*
 * Int-backed sort keys for transactions: Balance is 0 and CreateDate is 1.
 */
using System.Diagnostics.CodeAnalysis;

namespace QBExpenseTracker.Items
{
    public enum TransactionSortCriteria :int {Balance,CreateDate}
    
}
