/*
 * Loads, filters and incrementally updates the income transactions held in the shared
 * QBExpenseTrackerDataRepository singleton. Loads are requested by raising
 * AllTransactionLoadCommand with the repository's from/to dates, and subscribers report back
 * through the event args, for example by setting moreToLoad. After each add, update or delete on
 * the repository's active list, the code reapplies the filter criteria, refreshes the displayed
 * collection and recalculates the affected block totals through choosecalculateamount.
 * ReleaseMoneyBarEntityFactory tears everything down in a fixed order: it raises
 * MoneyBarCloseCommand, stops the background worker and then releases the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

using QBExpenseTracker.Model;
using QBExpenseTracker.Commands;


namespace QBExpenseTracker.DataAccess
{
    public class QBExpenseTrackerEstimateEntityData : IDisposable
    {

        private ProxyToQb _proxyToQb = null;
        private BackgroundWorkerWrapper _backgroundWrapperBlocks = null;

        /// <summary>
        /// Backing field for Instance, created lazily on first access. Dispose does not clear it,
        /// so Instance keeps returning the same object after a release.
        /// </summary>
        public static QBExpenseTrackerEstimateEntityData _qbEntityData;

        public static QBExpenseTrackerEstimateEntityData Instance
        {
            get
            {
                if (_qbEntityData == null)
                {
                    _qbEntityData = new QBExpenseTrackerEstimateEntityData();
                }
                return _qbEntityData;
            }
        }

        public event EventHandler<QBExpenseTrackerAllTransactionLoadCmdArgs> AllTransactionLoadCommand;
        public event EventHandler MoneyBarCloseCommand;
        public event EventHandler AllCustomerLoadCommand;
        /// <summary>
        /// The constructor is public, so instances other than Instance can exist, and each one gets
        /// its own proxy and background worker.
        /// </summary>
        public QBExpenseTrackerEstimateEntityData()
        {
            _proxyToQb = new ProxyToQb();
            _backgroundWrapperBlocks = new BackgroundWorkerWrapper();
        }

        #region Methods

        public void LoadMoneyBarBlockData()
        {
            try
            {

                // Dispose sets the worker to null, so it is recreated here, which lets a disposed
                // object start loading again.
                if (_backgroundWrapperBlocks == null)
                {
                    _backgroundWrapperBlocks = new BackgroundWorkerWrapper();
                }

                // Any exception from initializing or starting the worker is logged and swallowed,
                // so the caller gets no failure signal.
                _backgroundWrapperBlocks.InitializeInterface();
                _backgroundWrapperBlocks.StartWork();
            }
            catch (Exception ex)
            {

                TraceMessage.Error("QBExpenseTracker Exception occured in LoadMoneyBarEntityData() function " + ex.Message);
                return;
            }
        }

        public void LoadMoneyBarCustomerData()
        {
            try
            {
                QBExpenseTrackerDataRepository.Instance.GetFromDate();
                QBExpenseTrackerDataRepository.Instance.GetToDate();
                // The dates read above are not passed on; subscribers receive null event args.
                AllCustomerLoadCommand(this, null);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception occured in LoadMoneyBarGridData with message : " + ex.Message);
                TraceMessage.Error(ex.StackTrace);
                return;
            }
        }

        /// <summary>
        /// IsDataLoaded is set only when the first fetch reports nothing more to load.
        /// LoadTransactionsInternal checks this flag to skip its own full reload.
        /// </summary>
        public void LoadInitialMoneyBarData()
        {
            //Setting moreToLoad flag to True if there is more data to load
            bool moreToLoad = FetchMoneyBarTransactions();

            //If no more data to load then inform UI that data is loaded
            if (!moreToLoad)
            {
                QBExpenseTrackerDataRepository.Instance.IsDataLoaded = true;
            }
        }

        /// <summary>
        /// Returns moreToLoad so the caller can keep calling until it is false. Unlike
        /// LoadInitialMoneyBarData, this method never sets IsDataLoaded.
        /// </summary>
        public bool LoadRemainingMoneybarGridData()
        {
            return FetchMoneyBarTransactions();
        }

        public bool FetchMoneyBarTransactions()
        {
            DateTime fromDate = QBExpenseTrackerDataRepository.Instance.GetFromDate();
            DateTime toDate = QBExpenseTrackerDataRepository.Instance.GetToDate();
            // The args are built before the try so the return statement can read moreToLoad even
            // when the event handler throws. In that case the caller gets whatever value the args
            // held when the exception occurred.
            QBExpenseTrackerAllTransactionLoadCmdArgs cmdArgs = new QBExpenseTrackerAllTransactionLoadCmdArgs(fromDate, toDate);
            try
            {
                // Subscribers perform the actual load and set cmdArgs.moreToLoad. The item count
                // is then updated with true.
                AllTransactionLoadCommand(this, cmdArgs);
                QBExpenseTrackerDataRepository.Instance.UpdateListCount(true);

                // The displayed collection is refreshed here only when the cache list is still
                // empty after the load.
                if (QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Count == 0)
                {
                    QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
                }             
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception occured in LoadRemainingMoneybarGridData with message : " + ex.Message);
                TraceMessage.Error(ex.StackTrace);
            }
            return cmdArgs.moreToLoad;
        }

        public void LoadAllEstimates()
        {
            // Each wrapper pairs a transaction type name with a filter. Some wrappers share a type
            // but differ only in the filter, such as the three Bill variants.
            LoadTransactionsInternal("Estimate", FilterCriteria.FILTER_BY_ALL_ESTIMATE);
        }

        public void LoadAllInvoices()
        {
            LoadTransactionsInternal("Invoice", FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK);
        }

        public void LoadAllPaidTxn()
        {
            LoadTransactionsInternal("Payment", FilterCriteria.FILTER_BY_PAID_INVOICE);
        }

        public void LoadAllOverdueInvoices()
        {
            LoadTransactionsInternal("Invoice", FilterCriteria.FILTER_BY_OVERDUE_Txn);
        }

        public void LoadAllSalesOrder()
        {
            LoadTransactionsInternal("Sales Order", FilterCriteria.FILTER_BY_SALES_ORDER);
        }

        public void LoadAllPurchaseOrders()
        {
            LoadTransactionsInternal("Purchase Order", FilterCriteria.FILTER_BY_PURCHASE_ORDERS);
        }

        public void LoadAllOpenBills()
        {
            LoadTransactionsInternal("Bill", FilterCriteria.FILTER_BY_ALL_OPEN_BILLS);
        }

        public void LoadOverdueBills()
        {
            LoadTransactionsInternal("Bill", FilterCriteria.FILTER_BY_OVERDUE_BILLS);
        }

        public void LoadAllPaidBills()
        {
            LoadTransactionsInternal("Bill", FilterCriteria.FILTER_BY_ALL_PAID_BILLS);
        }

        /// <summary>
        /// Until IsDataLoaded is true, this does a non-partial load restricted to one entity type.
        /// The filter is then applied and the collection refreshed in every case, even when the
        /// load threw, because the exception is logged and swallowed.
        /// </summary>
        private void LoadTransactionsInternal(string transactionType, FilterCriteria filterType)
        {
            if (QBExpenseTrackerDataRepository.Instance.IsDataLoaded == false)
            {
                DateTime fromDate = QBExpenseTrackerDataRepository.Instance.GetFromDate();
                DateTime toDate = QBExpenseTrackerDataRepository.Instance.GetToDate();
                QBExpenseTrackerAllTransactionLoadCmdArgs cmdArgs = new QBExpenseTrackerAllTransactionLoadCmdArgs(fromDate, toDate);
                cmdArgs._entityType = transactionType;
                cmdArgs.partialLoad = false;
                try
                {
                    AllTransactionLoadCommand(this, cmdArgs);
                }
                catch (Exception ex)
                {
                    TraceMessage.Error("Exception occured in LoadTransactionInternal with message : " + ex.Message);
                    TraceMessage.Error(ex.StackTrace);
                }
            }
            // filterValue must be set before ApplyFilterCriteria, since that call runs with the
            // repository's current filter.
            QBExpenseTrackerDataRepository.Instance.filterValue = filterType;
            QBExpenseTrackerDataRepository.Instance.ApplyFilterCriteria(true);
            QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
        }
        public void AddNewTxnEntity(QBAllIncomeTransactionEntity newQBTxnEntity)
        {
            int index = -1;
            // When no entity has this TransId, FirstOrDefault yields null, and IndexOf(null)
            // returns -1 as long as the list holds no null entries. If the TransId already exists,
            // nothing happens; updates go through UpdateTxnEntity instead.
            index = QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityList.IndexOf(QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityList.Where<QBAllIncomeTransactionEntity>(X => X.TransId == newQBTxnEntity.TransId).FirstOrDefault());

            // if it is new transaction
            // create the new entity and populate it
            if (index == -1)
            {
                // The entity is added before filtering so it can appear in the filtered output.
                // Totals are recalculated only after the refresh.
                QBExpenseTrackerDataRepository.Instance.AddTxnData(QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityList, newQBTxnEntity);
                QBExpenseTrackerDataRepository.Instance.ApplyFilterCriteria(false);
                QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
                choosecalculateamount(newQBTxnEntity);
            }
        }
        /// <summary>
        /// Recalculates only the block totals the given type affects. A Payment touches both the
        /// invoice and paid blocks. Types with no case, such as Bill, fall to default, so only the
        /// overdue total is recalculated for them.
        /// </summary>
        public void choosecalculateamount(QBAllIncomeTransactionEntity newQBTxnEntity)
        {

            switch (newQBTxnEntity.Type)
            {
                case "Estimate":
                    QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberEstimates();
                    break;

                case "Stmt Charge":
                case "Credit Memo":
                case "Credit Note":
                case "General Journal":
                case "Invoice":
                    QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberInvoices();
                    break;

                case "Sales Order":
                    QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberSalesOrders();
                    break;
                case "Sales Receipt":
                    QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberPaidBlock();
                    break;

                case "Payment":
                    QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberInvoices();
                    QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberPaidBlock();
                    break;

                default:

                    break;

            }
            // The overdue total is recalculated for every type, including unmatched ones.
            QBExpenseTrackerDataRepository.Instance.calculateAmountandNumberOverdueinvoices();

        }

        public void RefreshCacheListOnLinkedTransChange()
        {
            QBExpenseTrackerDataRepository.Instance.ApplyFilterCriteria(true);
            QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
        }

        /// <summary>
        /// Replaces a matching entity by removing it and re-adding the updated one. If the cache
        /// holds a copy and the new state qualifies, that copy is dropped. Totals are then
        /// recalculated, and the list is refiltered and refreshed. A TransId not found in the
        /// active list is handled as a new entity.
        /// </summary>
        public void UpdateTxnEntity(QBAllIncomeTransactionEntity updateQBTxnEntity)
        {
            bool foundInActiveDataList = false;
            foreach (QBAllIncomeTransactionEntity txnEntity in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityList)
            {
                if (txnEntity.TransId == updateQBTxnEntity.TransId)
                {
                    foundInActiveDataList = true;
                    QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityList.Remove(txnEntity);
                    QBExpenseTrackerDataRepository.Instance.AddTxnData(QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityList, updateQBTxnEntity);

                    // The lookup runs against the separate cache list, matching by TransId rather
                    // than by reference.
                    QBAllIncomeTransactionEntity cachedEntity = QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityListCache.Find(delegate(QBAllIncomeTransactionEntity t) { return t.TransId == updateQBTxnEntity.TransId; });
                    if (cachedEntity != null)
                    {
                        // The updated entity's type and flags decide removal. For example, an
                        // Invoice that now has Ispaid set causes its cached copy to be removed.
                        if (OkayToRemoveTransaction(updateQBTxnEntity.Type, updateQBTxnEntity))
                        {
                            RemoveTransaction(cachedEntity);
                        }

                    }
                    choosecalculateamount(updateQBTxnEntity);
                    QBExpenseTrackerDataRepository.Instance.ApplyFilterCriteria(false);
                    QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
                    // The loop must end right after Remove and AddTxnData change the collection it
                    // is enumerating.
                    break;
                }
            }

            //If the transaction is not present in memory, add it as a new transaction
            if (!foundInActiveDataList)
            {
                AddNewTxnEntity(updateQBTxnEntity);
            }
        }


        /// <summary>
        /// Decides whether a transaction should leave the cache, based on its type and current
        /// flags. Invoice-like types qualify once paid. A General Journal qualifies when it is not
        /// receivable. An Estimate qualifies when it is inactive or paid. A Sales Order qualifies
        /// when it is fully invoiced or paid. Any other type, such as Payment, returns false.
        /// </summary>
        public bool OkayToRemoveTransaction(string txnType, QBAllIncomeTransactionEntity updateQBTxnEntity)
        {
            bool removeTransaction = false;
            switch (txnType)
            {
                case "Invoice":
                case "Credit Memo":
                case "Credit Note":
                case "Stmt Charge":
                    if (updateQBTxnEntity.Ispaid) removeTransaction = true;
                    break;
                case "General Journal":
                    if (!updateQBTxnEntity.IsAccntRecievable) removeTransaction = true;
                    break;
                case "Estimate":
                    if ((!updateQBTxnEntity.IsActive) || updateQBTxnEntity.Ispaid)
                        removeTransaction = true;
                    break;
                case "Sales Order":
                    if (updateQBTxnEntity.IsFullyInvoiced || updateQBTxnEntity.Ispaid)
                        removeTransaction = true;
                    break;
            }
            return removeTransaction;
        }

        public void RemoveTransaction(QBAllIncomeTransactionEntity updateQBTxnEntity)
        {
            // Removes only from the cache list, by the reference Find returned. The active list is
            // left untouched.
            QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityListCache.Remove(updateQBTxnEntity);
        }

        /// <summary>
        /// An unknown transId leaves everything unchanged. The removed entity is still passed to
        /// choosecalculateamount so its Type selects which totals to recalculate.
        /// </summary>
        public void DeleteTxnEntity(long transId)
        {
            foreach (QBAllIncomeTransactionEntity txnEntity in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityList)
            {
                if (txnEntity.TransId == transId)
                {
                    QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityList.Remove(txnEntity);
                    QBExpenseTrackerDataRepository.Instance.ApplyFilterCriteria(false);
                    QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
                    choosecalculateamount(txnEntity);
                    // Ends the loop immediately because the collection being enumerated was just
                    // modified.
                    break;
                }
            }

        }
        /// <summary>
        /// Raises the close event first, then stops the worker, then releases the repository.
        /// _qbEntityData is not cleared, so a later Instance call returns this same object.
        /// </summary>
        public void ReleaseMoneyBarEntityFactory()
        {
            CloseMoneybar();
            Dispose();
            QBExpenseTrackerDataRepository.Instance.ReleaseRepository();
        }

        public void CloseMoneybar()
        {
            // Raised without a try block, so an exception from a handler reaches the caller of
            // CloseMoneybar or ReleaseMoneyBarEntityFactory.
            MoneyBarCloseCommand(this, null);
        }

        public void Dispose()
        {
            try
            {
                // If StopWork throws, the field is not set to null, so a later Dispose tries to
                // stop the worker again. After a successful stop, repeat calls skip this block.
                // The proxy is cleared in either case.
                if (_backgroundWrapperBlocks != null)
                {
                    _backgroundWrapperBlocks.StopWork();
                    _backgroundWrapperBlocks = null;
                }
            }
            catch (Exception ex1)
            {
                TraceMessage.Error("QBExpenseTracker Exception occured in Dispose() function" + ex1.Message);
            }

            _proxyToQb = null;
        }
        #endregion


    }
}
