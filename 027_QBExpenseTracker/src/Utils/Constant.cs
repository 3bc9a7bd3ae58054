/*
 * Declares the usage events that the tracker passes to Tracking.TrackEvent, which keeps each code
 * and logs it by name.
 */
namespace QBExpenseTracker.Utils
{
    /// <summary>
    /// Constants of the tracker: the usage events it tracks.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// The members take implicit values from 0 upward in declaration order. Reordering or
        /// inserting members changes those numbers, and renaming a member changes the logged text.
        /// </summary>
        public enum TrackingCode
        {
            /// <summary>
            /// This member is value 0, which is also what an uninitialised TrackingCode holds.
            /// </summary>
            IncomeTracker_Loaded,
            CustomerComboBox_Clicked,
            TypeComboBox_Clicked,
            StatusComboBox_Clicked,
            DateFilterComboBox_Clicked,
            EstimateBlock_Clicked,
            SalesOrderBlock_Clicked,
            InvoiceBlock_Clicked,
            OverdueBlock_Clicked,
            OpenBillsBlock_Clicked,
            PurchaseOrderBlock_Clicked,
            PaidBillsBlock_Clicked,
            ShowAllButton_Clicked,
            TransactionHistoryFromIncomeTracker_Clicked,
            TransactionJournalFromIncomeTracker_Clicked,
            IndividualPrint_Clicked,
            IndividualEmail_Clicked,
            BatchActionButton_Clicked,
            BatchActionInvoiceButton_Clicked,
            BatchActionCreditMemoButton_Clicked,
            BatchActionSalesOrderButton_Clicked,
            BatchActionSalesReceiptButton_Clicked,
            CreateBill_Clicked,
            CreateInvoice_Clicked,
            CreateSalesOrder_Clicked,
            CreateSalesReceipt_Clicked,
            CreateStatementCharges_Clicked,
            CreateReceivePayments_Clicked,
            CreateCreditMemo_Clicked,
            CreateEstimate_Clicked,
            CreatePurchaseOrder_Clicked
        }
    }
}
