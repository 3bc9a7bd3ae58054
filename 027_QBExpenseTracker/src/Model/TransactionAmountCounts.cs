/*
 * Holds the counts and preformatted amount strings behind summary tiles for estimates, purchase
 * orders, open bills, overdue items and items paid in the last 30 days. Each count setter raises
 * PropertyChanged for its Display* string, not for the count itself, so views bind to the display
 * text. Each amount setter raises its own property name. InitializeBlockData resets every value
 * through the setters, so each bound tile refreshes.
 */
using System;
using System.ComponentModel;
using QBExpenseTracker.Utils;

namespace QBExpenseTracker.Model
{
    public class TransactionAmountCounts : INotifyPropertyChanged
    {
        /// <summary>
        /// Amounts are kept as text that callers have already formatted; this class does no number
        /// formatting.
        /// </summary>
        private string _invoiceAmount = string.Empty;
        private string _paidItemAmount = string.Empty;
        private string _salesOrderAmount = string.Empty;
        private string _overDueInvoicesAmount = string.Empty;
        private string _estimatesAmount = string.Empty;

        /// <summary>
        /// The reset goes through the setters rather than the fields, so every Display* and amount
        /// binding receives a change. SalesOrderAmount is reset alongside PurchaseOrderCount, and
        /// the two share a tile pairing.
        /// </summary>
        public void InitializeBlockData()
        {
            EstimateAmount = string.Empty;
            EstimateCount = 0;
            SalesOrderAmount = string.Empty;
            PurchaseOrderCount = 0;
            InvoiceAmount = string.Empty;
            InvoiceCount = 0;
            OverDueInvoicesAmount = string.Empty;
            OverDueInvoicesCount = 0;
            PaiditemAmount = string.Empty;
            PaidItemCount = 0;
        }

        private int _invoiceCount;
        
        public int InvoiceCount
        {
            get { return _invoiceCount; }
            set
            {
                _invoiceCount = value;
                // Only the display text is announced; a binding on InvoiceCount itself is not told
                // about the change.
                NotifyPropertyChanged("DisplayInvoiceCount");
            }
        }

        public string DisplayInvoiceCount
        {
            // For example, a count of 3 reads "3 OPEN BILLS"; after InitializeBlockData it reads
            // "0 OPEN BILLS".
            get { return _invoiceCount.ToString() + " OPEN BILLS"; }
        }

        public string InvoiceAmount
        {
            get { return _invoiceAmount; }
            set
            {
                _invoiceAmount = value; 
                NotifyPropertyChanged("InvoiceAmount");
            }
        }

        private int _estimatesCount;

        public int EstimateCount
        {
            get { return _estimatesCount; }
            set
            {
                _estimatesCount = value;
                NotifyPropertyChanged("DisplayEstimateCount");
            }
        }

        public string DisplayEstimateCount
        {
            get { return _estimatesCount.ToString() + " ESTIMATES"; }
        }

        public string EstimateAmount
        {
            get { return _estimatesAmount; }
            set
            {
                _estimatesAmount = value;
                NotifyPropertyChanged("EstimateAmount");
            }
        }

        private int _paidItemCount;

        public int PaidItemCount
        {
            get { return _paidItemCount; }
            set
            {
                _paidItemCount = value;
                NotifyPropertyChanged("DisplayPaidItemCount");
            }
        }

        public string DisplayPaidItemCount
        {
            // For example, 12 reads "12 PAID LAST 30 DAYS"; the 30-day window is only in the
            // label, not computed here.
            get { return _paidItemCount.ToString() + " PAID LAST 30 DAYS" ; }
        }

        public string PaiditemAmount 
        {
            get { return _paidItemAmount; }
            set
            {
                _paidItemAmount = value;
                NotifyPropertyChanged("PaiditemAmount");
            }
        }

        private int _purchaseOrdersCount;

        public int PurchaseOrderCount
        {
            get { return _purchaseOrdersCount; }
            set
            {
                _purchaseOrdersCount = value;
                NotifyPropertyChanged("DisplayPurchaseOrderCount");
            }
        }

        public string DisplayPurchaseOrderCount
        {
            // The text reads "PURCHASE ORDERS", and its amount partner is SalesOrderAmount.
            get { return _purchaseOrdersCount.ToString() + " PURCHASE ORDERS" ; }
        }

        public string SalesOrderAmount
        {
            get { return _salesOrderAmount; }
            set
            {
                _salesOrderAmount = value;
                NotifyPropertyChanged("SalesOrderAmount");
            }
        }

        private int _overDueInvoicesCount;
        
        public int OverDueInvoicesCount
        {
            get { return _overDueInvoicesCount; }
            set
            {
                _overDueInvoicesCount = value;
                NotifyPropertyChanged("DisplayOverDueInvoicesCount");
            }
        }
        public string DisplayOverDueInvoicesCount
        {
            get { return _overDueInvoicesCount.ToString() + " OVERDUE"; }
        }

        public string OverDueInvoicesAmount
        {
            get { return _overDueInvoicesAmount; }
            set
            {
                _overDueInvoicesAmount = value;
                NotifyPropertyChanged("OverDueInvoicesAmount");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This method is virtual, so a subclass can intercept every notification the setters
        /// raise.
        /// </summary>
        protected virtual void NotifyPropertyChanged(String propName)
        {
            // The event is read twice, so a handler removed between the check and the call could
            // leave it null.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }
    }
}
