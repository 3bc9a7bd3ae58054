/*
 * Views the expense tracker can show, stored as short and numbered by position from
 * ExpenseTracker_AllTransaction at 0 to ExpenseTracker_PaidBills at 9.
 */
namespace QBExpenseTracker.Model
{
    public enum ExpenseTrackerView : short
    {
            ExpenseTracker_AllTransaction,
            ExpenseTracker_Invoice,
            ExpenseTracker_Estimate,
            ExpenseTracker_SalesOrder,
            ExpenseTracker_Paid,
            ExpenseTracker_Overdueinvoice,
            ExpenseTracker_PurchaseOrders,
            ExpenseTracker_OpenBills,
            ExpenseTracker_OverdueBills,
            ExpenseTracker_PaidBills,

    }
}
