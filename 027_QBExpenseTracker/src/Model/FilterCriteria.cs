/*
 * Transaction filters, stored as short with positional values: FILTER_BY_ALL_TXN is 0 and
 * FILTER_BY_PAID_BILLS_CCARD is 26.
 */
namespace QBExpenseTracker.Model
{
    public enum FilterCriteria : short
    {
           FILTER_BY_ALL_TXN,
           FILTER_BY_ALL_OPENTXN,
           FILTER_BY_ALL_INVOICE,
           FILTER_BY_ALL_ESTIMATE,
           FILTER_BY_SALES_ORDER,
           /// <summary>
           /// Value 5; FILTER_BY_OVERDUE_INVOICES at 15 is a separate member with its own number.
           /// </summary>
           FILTER_BY_OVERDUE_Txn,
           FILTER_BY_PENDING_INVOICE,
           FILTER_BY_VOID_INVOICE,
           FILTER_BY_PAID_INVOICE,
           FILTER_BY_ALL_SALESRECEIPT,
           FILTER_BY_ALL_CREDITMEMO,
           FILTER_BY_ALL_GENJRNL,
           FILTER_BY_ALL_STATEMENTCHARGES,
           FILTER_BY_ALL_RECIEVEPAYMENT,
           FILTER_BY_ALL_INVOICESBLOCK,
           FILTER_BY_OVERDUE_INVOICES,
           FILTER_BY_OVERDUE_CREDITMEMO,
           FILTER_BY_UNAPPLIEDPAYMENT,
           FILTER_BY_OVERDUE_STATEMENTCHARGES,
           /// <summary>
           /// Bill and purchase-order filters start here at 19; adding members above this line
           /// renumbers every one of them.
           /// </summary>
           FILTER_BY_PURCHASE_ORDERS,
           FILTER_BY_ALL_BILLS,
           FILTER_BY_ALL_OPEN_BILLS,
           FILTER_BY_OPEN_BILLS,
           FILTER_BY_OVERDUE_BILLS,
           FILTER_BY_ALL_PAID_BILLS,
           FILTER_BY_PAID_BILLS_CHECK,
           FILTER_BY_PAID_BILLS_CCARD,

    }
}
