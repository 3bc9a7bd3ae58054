/*
 * Loads summary totals for the income blocks on a BackgroundWorker and publishes them to the
 * QBExpenseTrackerDataRepository singleton. StartWork runs DoWork, which opens the database
 * through ExpenseTrackerDBInterface. DoWork then queries amount and count for estimates, sales
 * orders, invoices, overdue invoices and paid items, in that order, and hands each pair to the
 * repository. When the run ends, the completion handler sets the repository's no-data indicator
 * for the current filter, marks the block update complete, and logs any error. It then releases
 * and discards the database interface, so InitializeInterface must be called again before a later
 * StartWork can query.
 */
using System;
using System.ComponentModel;
using ManagedCommon.Utils.Tracing;
using QBExpenseTracker.Model;
using System.Data;

namespace QBExpenseTracker.DataAccess
{
    // Helper class to wrap a background worker to act as the data access processor
    // class for the expensetracker
    class BackgroundWorkerWrapper
    {
        /// <summary>
        /// Created in the constructor; StopWork disposes it and sets it to null when no run is in
        /// progress.
        /// </summary>
        private BackgroundWorker _entityDataWorker;
        /// <summary>
        /// Created lazily by InitializeInterface and set to null again at the end of every run.
        /// </summary>
        private ExpenseTrackerDBInterface _expenseTrackerDBInterface;

        #region constructor and destructor

        public BackgroundWorkerWrapper()
        {
            _entityDataWorker = new BackgroundWorker();
            _entityDataWorker.WorkerSupportsCancellation = true;
            _entityDataWorker.DoWork += new DoWorkEventHandler(this._entityDataWorker_DoWork);
            _entityDataWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this._entityDataWorker_RunWorkerCompleted);
            InitializeInterface();
        }
        /// <summary>
        /// Creates the interface only when none exists, so calling it repeatedly is harmless.
        /// </summary>
        public void InitializeInterface()
        {
            if (_expenseTrackerDBInterface == null)
            {
                _expenseTrackerDBInterface = new ExpenseTrackerDBInterface();
            }

        }
        #endregion

        #region Public methods
        /// <summary>
        /// Ignores the call while a run is in progress rather than queuing a second run.
        /// </summary>
        public void StartWork()
        {
            if (_entityDataWorker.IsBusy == false)
            {
                _entityDataWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// A busy worker only receives a cancellation request, which DoWork checks between queries.
        /// An idle worker is disposed and its reference is dropped.
        /// </summary>
        public void StopWork()
        {
            if (_entityDataWorker.IsBusy)
            {
                _entityDataWorker.CancelAsync();
            }
            else
            {
                _entityDataWorker.Dispose();
                _entityDataWorker = null;
            }
        }
        #endregion

        #region Private Methods
        // Called on the background worker thread
        void _entityDataWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The same two variables are reused for every query; GetAmountAndCount overwrites both
            // each time (to 0 on failure), so no total carries over from the previous block.
            BackgroundWorker worker = sender as BackgroundWorker;
            if (_expenseTrackerDBInterface.InitializeDBInterface())
            {
                decimal transAmt = new decimal(0);
                int transCnt = 0;

                // get the Estimate data ##.Estimate
                 _expenseTrackerDBInterface.GetAmountAndCount(ExpenseTrackerView.ExpenseTracker_Estimate, ref transAmt, ref transCnt);
                QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberEstimates(transAmt, transCnt);
                // Cancellation is checked only between queries. Returning early leaves the later
                // blocks' repository values as they were, and the completion handler still runs.
                if (worker.CancellationPending)
                {
                    return;
                }

                // get the SalesOrder data ## Sales_Order
                _expenseTrackerDBInterface.GetAmountAndCount(ExpenseTrackerView.ExpenseTracker_SalesOrder, ref transAmt, ref transCnt);
                QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberSalesOrders(transAmt, transCnt);
                if (worker.CancellationPending)
                {
                    return;
                }

                // get the Invoice data  ## Invoices
                _expenseTrackerDBInterface.GetAmountAndCount(ExpenseTrackerView.ExpenseTracker_Invoice, ref transAmt, ref transCnt);
                QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberInvoices(transAmt, transCnt);
                if (worker.CancellationPending)
                {
                    return;
                }

                // get the Overdue data ## Invoice Overdue
                _expenseTrackerDBInterface.GetAmountAndCount(ExpenseTrackerView.ExpenseTracker_Overdueinvoice, ref transAmt, ref transCnt);
                QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberOverdueinvoices(transAmt, transCnt);
                if (worker.CancellationPending)
                {
                    return;
                }

                // get the Paid data ## Paid
                _expenseTrackerDBInterface.GetAmountAndCount(ExpenseTrackerView.ExpenseTracker_Paid, ref transAmt, ref transCnt);
                QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberPaidBlock(transAmt, transCnt);
                if (worker.CancellationPending)
                {
                    return;
                }

            }
            else
            {
                // BackgroundWorker catches this exception and passes it to RunWorkerCompleted as
                // e.Error, where it is logged.
                throw (new DataException("Failed to InitializeDBInterface. Connection couldn't be created"));
            }

        }

        /// <summary>
        /// Runs after success, cancellation or failure alike, so the header and completion flag are
        /// always updated. The connection is released on every one of these paths.
        /// </summary>
        void _entityDataWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UpdateDataFoundHeader();
            QBExpenseTrackerDataRepository.Instance.IsBlockUpdateComplete = true;
            if (e.Error != null)
            {
                TraceMessage.Error("Exception thrown in background thread with message : " + e.Error.Message);
                TraceMessage.Error(e.Error.StackTrace);
            }
            _expenseTrackerDBInterface.ReleaseDBInterface();
            _expenseTrackerDBInterface = null;

        }

        /// <summary>
        /// Sets NoDataFound to "Hidden" when the block chosen by the current filter has a non-zero
        /// count, and to "Visible" otherwise. Filters with an empty case, and unknown filters,
        /// always produce "Visible". The all-transactions filter counts as having data if any one
        /// of its five counts is non-zero.
        /// </summary>
        private void UpdateDataFoundHeader()
        {
            bool hasDataToDisplay = false;

            switch (QBExpenseTrackerDataRepository.Instance.filterValue)
            {
                case (FilterCriteria.FILTER_BY_ALL_ESTIMATE):
                    // For Estimates.
                    if (QBExpenseTrackerDataRepository.Instance.TransAmtCnt.EstimateCount != 0)
                    {
                        hasDataToDisplay = true;
                    }
                    break;
                case (FilterCriteria.FILTER_BY_SALES_ORDER):
                    // For Purchase Orders.
                    if (QBExpenseTrackerDataRepository.Instance.TransAmtCnt.PurchaseOrderCount != 0)
                    {
                        hasDataToDisplay = true;
                    }
                    break;
                case (FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK):
                    if (QBExpenseTrackerDataRepository.Instance.TransAmtCnt.InvoiceCount != 0)
                    {
                        hasDataToDisplay = true;
                    }
                    break;
                case (FilterCriteria.FILTER_BY_OVERDUE_Txn):
                    if (QBExpenseTrackerDataRepository.Instance.TransAmtCnt.OverDueInvoicesCount != 0)
                    {
                        hasDataToDisplay = true;
                    }
                    break;
                case (FilterCriteria.FILTER_BY_PAID_INVOICE):
                    if (QBExpenseTrackerDataRepository.Instance.TransAmtCnt.PaidItemCount != 0)
                    {
                        hasDataToDisplay = true;
                    }
                    break;
                case (FilterCriteria.FILTER_BY_ALL_TXN):
                    if (QBExpenseTrackerDataRepository.Instance.TransAmtCnt.InvoiceCount != 0
                        || QBExpenseTrackerDataRepository.Instance.TransAmtCnt.PaidItemCount != 0 ||
                        QBExpenseTrackerDataRepository.Instance.TransAmtCnt.OverDueInvoicesCount != 0 || 
                        QBExpenseTrackerDataRepository.Instance.TransAmtCnt.PurchaseOrderCount != 0
                        || QBExpenseTrackerDataRepository.Instance.TransAmtCnt.EstimateCount != 0)
                    {
                        hasDataToDisplay = true;
                    }
                    break;
                case (FilterCriteria.FILTER_BY_ALL_OPENTXN):
                    break;
                case (FilterCriteria.FILTER_BY_ALL_INVOICE):
                    break;
                case (FilterCriteria.FILTER_BY_PENDING_INVOICE):
                    break;
                case (FilterCriteria.FILTER_BY_VOID_INVOICE):
                    break;
                default:
                    break;
            }
            if (hasDataToDisplay)
            {
                QBExpenseTrackerDataRepository.Instance.NoDataFound = "Hidden";
            }
            else
            {
                QBExpenseTrackerDataRepository.Instance.NoDataFound = "Visible";
            }


        }
        #endregion
    }
}
