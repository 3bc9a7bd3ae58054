/*
 * Keeps one shared store of income transactions and customers. It filters the transactions by a
 * chosen criterion and date range, then shows the result one page at a time in a bound collection.
 * Transactions come in through AddTxnData into a master list. ApplyFilterCriteria rebuilds a
 * filtered cache from that list and can narrow it to one customer. UpdateListCount sets the page
 * window, and RefreshAllTransactionCollection sorts the cache and copies the current window into
 * QBAllIncomeTransactionEntityCollectionCacheList. SetDateFilter must set _Fromdate and _Todate
 * before filtering, and the nested TransactionViewCollection holds the window indexes and the
 * prev/next button state.
 */
using System.Windows;
using System;
using System.Linq;
using ManagedCommon.BusienssObjects;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using System.Collections.ObjectModel;
using System.Globalization;
using WpfQBMailEdit;
using QBExpenseTracker.DataAccess;

namespace QBExpenseTracker.Model
{
    /// <summary>
    /// Works as a single shared instance: the constructor is private, and callers reach the object
    /// through the static Instance property.
    /// </summary>
    public class QBExpenseTrackerDataRepository : BusinessBase
    {
        /// <summary>
        /// Number of rows on one grid page. With 600 filtered rows the pages cover indexes 0–249,
        /// 250–499 and 500–599, and EndIndex is always exclusive.
        /// </summary>
        private const int GridDisplaySize = 250;

        /// <summary>
        /// Built once in the constructor. Instance uses it to subscribe to repository events, and
        /// IsDataLoaded asks it whether the session is multi-user.
        /// </summary>
        private readonly ProxyToQb _proxyToQb;
        /// <summary>
        /// Backing field for Instance. ReleaseRepository sets it to null, so the next read of
        /// Instance builds and subscribes a new repository.
        /// </summary>
        public static QBExpenseTrackerDataRepository _qbDataRepository;

        /// <summary>
        /// Master list of every transaction passed to AddTxnData. Each Fill/Show filter method
        /// reads from this list; none of them change it.
        /// </summary>
        private List<QBAllIncomeTransactionEntity> _qbAllIncomeTransactionEntityList;
        /// <summary>
        /// Result of the current filter, optionally narrowed to one customer.
        /// RefreshAllTransactionCollection pages it into the grid and replaces it with a newly
        /// sorted list each time.
        /// </summary>
        private List<QBAllIncomeTransactionEntity> _qbAllIncomeTransactionEntityListCache;
        /// <summary>
        /// Copy of the filter result taken before customer narrowing. SearchCustomer narrows from
        /// this list, so searching for another customer does not need the filter to run again.
        /// </summary>
        private List<QBAllIncomeTransactionEntity> _qbAllIncomeTransactionEntityListCustomerCache;
        private ObservableCollection<QBAllIncomeTransactionEntity> _QBAllIncomeTransactionEntityCol;
        /// <summary>
        /// Rows of the current page only, from StartIndex up to the clamped end index. SelectAll
        /// and HeaderCheckBoxSync work on this collection, not on the whole cache.
        /// </summary>
        private ObservableCollection<QBAllIncomeTransactionEntity> _QBAllIncomeTransactionEntityCollectionCache; 
        private ObservableCollection<string> _QBTxnStatusCollection;
        public string SelectedValue;
        private ObservableCollection<QBMissingEmailIdStructure> _QBMissingEmailIdCollection;
        private ObservableCollection<QBAllCustomerNameEntity> _qBAllCustomerNameEntityList;

        /// <summary>
        /// Inclusive upper bound of the date range that most filters use. SetToDate sets it and
        /// often derives it from _Fromdate.
        /// </summary>
        private DateTime _Todate;
        /// <summary>
        /// Inclusive lower bound of the date range. SetFromDate sets it from the chosen DateFilter
        /// and the fiscal start month.
        /// </summary>
        private DateTime _Fromdate;
        private bool _selectAll;
        private bool _isDataLoaded = false;
        /// <summary>
        /// These two fields hold visibility names as strings, "Hidden" or "Visible", and change
        /// through the NoDataFound and LoadingDataWait properties.
        /// </summary>
        private string _noDataFound = "Hidden";
        private string _waitDataLoading = "Visible";
        private bool _isBlockUpdateComplete = false;
        private bool _enableMuRefreshButton = false;
        private bool? _enableOpenBalanceTotals = false;
        private bool? _enableAmountBalanceTotals = false;
        private int _scrollBarPaddingForTotals = 0;

        /// <summary>
        /// Formatted text of _openBalanceSummation. It is only updated through the
        /// OpenBalanceSummation setter.
        /// </summary>
        private string _openBalanceSummString = string.Empty;
        private decimal _openBalanceSummation = 0;
        /// <summary>
        /// Running counts and amounts shown per transaction block. Both this public field and the
        /// TransAmtCnt property expose the same object.
        /// </summary>
        public TransactionAmountCounts _transamtcnt = new TransactionAmountCounts();
        private TransactionViewCollection _transactionViewCollection;
        public TransactionViewCollection TransactionViewCollectionObject
        {
            get { return _transactionViewCollection; }
        }

        public IntPtr QBParent { get; set; }
        /// <summary>
        /// When it has a full name other than empty or "All", ApplyFilterCriteria narrows the
        /// filtered cache to that customer after every filter run.
        /// </summary>
        public QBAllCustomerNameEntity CustomerSearch;
        /// <summary>
        /// While true, ApplyFilterCriteria and RefreshAllTransactionCollection return at once,
        /// leaving the cache and the page as they are.
        /// </summary>
        public bool LockRefresh = false;
        private FilterCriteria _filterValue;
        /// <summary>
        /// Current filter criterion. The setter restarts paging through InitializeIndexes
        /// (StartIndex 0, EndIndex 250), so any change of filter, even to the same value, goes back
        /// to the first page.
        /// </summary>
        public FilterCriteria filterValue
        {
            get
            {
                return _filterValue;
            }

            set
            {
                _filterValue = value;
                _transactionViewCollection.InitializeIndexes();
            }
        }
        private ExpenseTrackerView _currentView;
        public ExpenseTrackerView CurrentView
        {
            get { return _currentView; }
            set { _currentView = value; }
        }

        /// <summary>
        /// Publishes the cache size and, if asked, resets the window to the first page. With 600
        /// rows: ListCount 600, window 0–250. With 120 rows: window 0–120. With 0 rows the window
        /// becomes 0–0 even when updateIndexes is false. ListCount is set first because the
        /// EndIndex setter compares against it to enable the next button.
        /// </summary>
        public void UpdateListCount(bool updateIndexes)
        {
            _transactionViewCollection.ListCount = QBAllIncomeTransactionEntityListCache.Count;
            if (QBAllIncomeTransactionEntityListCache.Count == 0)
            {
                _transactionViewCollection.EndIndex = 0;
                _transactionViewCollection.StartIndex = 0;
                return;
            }
            // At least one full page of rows: the window covers exactly GridDisplaySize rows. If
            // updateIndexes is false, the current window is kept.
            if (QBAllIncomeTransactionEntityListCache.Count >= GridDisplaySize)
            {
                if (updateIndexes)
                {
                    _transactionViewCollection.StartIndex = 0;
                    _transactionViewCollection.EndIndex = GridDisplaySize;
                }
                return;
            }
            // Fewer rows than a page, so the single page ends at the row count and the next button
            // turns off.
            if (updateIndexes)
            {
                _transactionViewCollection.StartIndex = 0;
                _transactionViewCollection.EndIndex = QBAllIncomeTransactionEntityListCache.Count;
            }
        }
        /// <summary>
        /// Date range kind last picked by SetDateFilter. It is passed to SetFromDate and SetToDate
        /// right after it is set.
        /// </summary>
        public DateFilter dateFilter { get; set; }

        /// <summary>
        /// Starts with empty collections and a range from midnight 90 days ago up to the current
        /// moment, with the no-data marker hidden and the loading marker shown.
        /// </summary>
        private QBExpenseTrackerDataRepository()
        {
            _proxyToQb = new ProxyToQb();
            _qbAllIncomeTransactionEntityList = new List<QBAllIncomeTransactionEntity>();

            _qbAllIncomeTransactionEntityListCache = new List<QBAllIncomeTransactionEntity>();
            _qbAllIncomeTransactionEntityListCustomerCache = new List<QBAllIncomeTransactionEntity>();

            _QBAllIncomeTransactionEntityCol = new ObservableCollection<QBAllIncomeTransactionEntity>();
            _QBAllIncomeTransactionEntityCollectionCache = new ObservableCollection<QBAllIncomeTransactionEntity>();
            _QBTxnStatusCollection = new ObservableCollection<string>();
            QBAllCustomerNameEntityList = new ObservableCollection<QBAllCustomerNameEntity>();

            // Must exist before anything assigns filterValue, because that setter calls
            // InitializeIndexes on it.
            _transactionViewCollection = new TransactionViewCollection();

            // _Todate keeps the current time of day while _Fromdate is midnight, so the default
            // range ends at construction time, not at the end of the day.
            _Todate = DateTime.Now;
            _Fromdate = DateTime.Now.Date.AddDays(-90);
            _isDataLoaded = false;
            _isBlockUpdateComplete = false;
            _noDataFound = "Hidden";
            _waitDataLoading = "Visible";
            _enableMuRefreshButton = false;
            _enableOpenBalanceTotals = false;
            _enableAmountBalanceTotals = false;
            _scrollBarPaddingForTotals = 0;
            _openBalanceSummation = 0;
            _openBalanceSummString = "0";
            _QBMissingEmailIdCollection = new ObservableCollection<QBMissingEmailIdStructure>();
        }

        /// <summary>
        /// Returns the repository to its starting state for a fresh load. Lists are cleared in
        /// place instead of replaced, so anything already bound to them keeps its reference.
        /// Visibility changes go through properties so the UI hears them, while
        /// _enableMuRefreshButton is reset on the field with no notification.
        /// </summary>
        public void ReinitalizeDataRepository()
        {
            CurrentView = ExpenseTrackerView.ExpenseTracker_AllTransaction;
            // Goes through the setter on purpose: that also resets the page window to the first
            // page.
            filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
            _transamtcnt.InitializeBlockData();
            _qbAllIncomeTransactionEntityList.Clear();
            _qbAllIncomeTransactionEntityListCache.Clear();
            _qbAllIncomeTransactionEntityListCustomerCache.Clear();
            _QBAllIncomeTransactionEntityCol.Clear();
            QBAllIncomeTransactionEntityCollectionCacheList.Clear();
            _QBTxnStatusCollection.Clear();
            // A range from 1970 to 2200 lets every realistic transaction date pass the date checks
            // until a date filter is chosen.
            _Todate = new DateTime(2200, 1, 1);
            _Fromdate = new DateTime(1970, 1, 1);
            _isDataLoaded = false;
            _isBlockUpdateComplete = false;
            NoDataFound = "Hidden";
            LoadingDataWait = "Visible";
            _enableMuRefreshButton = false;
            _QBMissingEmailIdCollection.Clear();
        }
        public TransactionAmountCounts TransAmtCnt
        {
            get { return _transamtcnt; }
            set { _transamtcnt = value; }
        }

        /// <summary>
        /// The setter ticks or unticks each row on the current page only. Rows on other pages keep
        /// their Isselected values.
        /// </summary>
        public bool SelectAll
        {
            get { return _selectAll; }
            set
            {
                _selectAll = value;
                foreach (QBAllIncomeTransactionEntity entity in QBAllIncomeTransactionEntityCollectionCacheList)
                {
                    entity.Isselected = value;
                }
                NotifyPropertyChanged("SelectAll");
            }
        }

        /// <summary>
        /// Setting it true in multi-user mode turns the refresh button on once. Nothing here turns
        /// the button off again. AddTxnData reads this flag to decide whether each new transaction
        /// is filtered straight into the cache.
        /// </summary>
        public bool IsDataLoaded
        {
            get { return _isDataLoaded; }
            set
            {
                _isDataLoaded = value;
                if (_proxyToQb.IsMultiUserMode() && _isDataLoaded && !EnableMuRefreshButton)
                    EnableMuRefreshButton = true;                   
            }
        }

        public bool EnableMuRefreshButton
        {
            get
            {
                return _enableMuRefreshButton;
            }
            set
            {
                _enableMuRefreshButton = value;
                NotifyPropertyChanged("EnableMuRefreshButton");
            }
        }

        /// <summary>
        /// Three-state value: RefreshAllTransactionCollection never writes it, and it stays false
        /// unless set from outside.
        /// </summary>
        public bool? EnableOpenBalanceTotals
        {
            get
            {
                return _enableOpenBalanceTotals;
            }
            set
            {
                _enableOpenBalanceTotals = value;
                NotifyPropertyChanged("EnableOpenBalanceTotals");
            }
        }
        /// <summary>
        /// RefreshAllTransactionCollection sets this to true when a balance total applies and to
        /// null for the default and all-open filters.
        /// </summary>
        public bool? EnableAmountBalanceTotals
        {
            get
            {
                return _enableAmountBalanceTotals;
            }
            set
            {
                _enableAmountBalanceTotals = value;
                NotifyPropertyChanged("EnableAmountBalanceTotals");
            }
        }

        public int ScrollBarPaddingForTotals
        {
            get { return _scrollBarPaddingForTotals; }
            set { _scrollBarPaddingForTotals = value;
                NotifyPropertyChanged("ScrollBarPaddingForTotals"); }
        }

        public string OpenBalanceSummationString
        {
            get { return _openBalanceSummString; }
            set { _openBalanceSummString = value; NotifyPropertyChanged("OpenBalanceSummationString"); }
        }

        /// <summary>
        /// Storing the sum also rebuilds its display string with the en-US "N" format, for example
        /// 1234.5 becomes "1,234.50", so the two values stay in step.
        /// </summary>
        public decimal OpenBalanceSummation
        {
            get { return _openBalanceSummation; }
            set
            {
                _openBalanceSummation = value;
                OpenBalanceSummationString =
                    _openBalanceSummation.ToString("N", new System.Globalization.CultureInfo("en-US"));
            }
        }

        /// <summary>
        /// Until this is true, RefreshAllTransactionCollection does not touch NoDataFound, so the
        /// no-data marker stays as it is during a partial load.
        /// </summary>
        public bool IsBlockUpdateComplete
        {
            get { return _isBlockUpdateComplete; }
            set { _isBlockUpdateComplete = value; }
        }

        /// <summary>
        /// Setting "Visible" while the loading marker is also "Visible" hides the loading marker
        /// first, so the two never show together. The loading marker's notification is raised
        /// before this property's own.
        /// </summary>
        public string NoDataFound
        {
            get { return _noDataFound; }
            set
            {
                _noDataFound = value;
                if (LoadingDataWait == "Visible" && value == "Visible")
                    LoadingDataWait = "Hidden";
                NotifyPropertyChanged("NoDataFound");
            }
        }

        public string LoadingDataWait
        {
            get { return _waitDataLoading; }
            set { _waitDataLoading = value; NotifyPropertyChanged("LoadingDataWait"); }
        }

        /// <summary>
        /// Drops the static instance and clears the factory's estimate data, so the next Instance
        /// read builds everything again. Exceptions are only logged. The current object stays
        /// usable for anyone still holding a reference to it.
        /// </summary>
        public void ReleaseRepository()
        {
            try
            {
                if (_qbDataRepository != null)
                {
                    _qbDataRepository = null;
                    QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData = null;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("QBExpenseTracker Exception occured while resetting the repository object" +
                                   ex.Message);                
            }
        }
        /// <summary>
        /// Called by Instance right after construction, so event subscription happens once per
        /// created repository.
        /// </summary>
        internal void InitializeRepository()
        {
            _proxyToQb.SubscribeToQBExpenseTrackerRepositoryEvents();           
        }

        /// <summary>
        /// The first read creates the repository and subscribes it to events. Later reads return
        /// the same object until ReleaseRepository clears it.
        /// </summary>
        public static QBExpenseTrackerDataRepository Instance
        {
            get
            {

                if (_qbDataRepository == null)
                {
                    _qbDataRepository = new QBExpenseTrackerDataRepository();
                    _qbDataRepository.InitializeRepository();
                }

                return _qbDataRepository;
            }
        }   
 
        /// <summary>
        /// Sorts the filtered cache, updates the markers and totals, and copies the current window
        /// into the page collection. With 600 rows and a window of 250–500, rows 250–499 are shown.
        /// If a re-filter shrank the cache to 300 rows, endIndex is clamped to 300, rows 250–299
        /// are shown, and EndIndex becomes 300. Exceptions are logged and leave the page as it was
        /// when the failure happened.
        /// </summary>
        public void RefreshAllTransactionCollection()
        {
            if (LockRefresh)
                return;
            try
            {
                if (QBAllIncomeTransactionEntityListCache.Count != 0)
                    LoadingDataWait = "Hidden";
                // The no-data marker is only decided once block loading is complete, so an empty
                // cache mid-load does not show it.
                if (true == IsBlockUpdateComplete)
                    NoDataFound = ((QBAllIncomeTransactionEntityListCache.Count > 0) ? "Hidden" : "Visible");

                // The paid filter totals UnAppliedPayment; other specific filters total AmountDue.
                // The sum is taken before sorting, and order does not change it.
                if (filterValue == FilterCriteria.FILTER_BY_PAID_INVOICE)
                {
                    EnableAmountBalanceTotals = true;
                    OpenBalanceSummation =
                        QBAllIncomeTransactionEntityListCache.Sum(entity => entity.UnAppliedPayment);
                }
                else
                {
                    // The default criterion and the all-open filter show no balance total, so the
                    // flag is set to null, not false.
                    if (filterValue != default(FilterCriteria) &&
                       filterValue != FilterCriteria.FILTER_BY_ALL_OPENTXN)
                    {

                        EnableAmountBalanceTotals = true;
                        OpenBalanceSummation =
                            QBAllIncomeTransactionEntityListCache.Sum(entity => entity.AmountDue);
                    }
                    else
                        EnableAmountBalanceTotals = null;
                }


                // Newest date first, then by name. ToList creates a new list and stores it in the
                // property, so any earlier reference to the cache still points at the unsorted
                // list.
                QBAllIncomeTransactionEntityListCache =
                    QBAllIncomeTransactionEntityListCache.OrderByDescending(x => x.Date).ThenBy(x => x.Name).
                        ToList();

                int endIndex = 0;
                // A cache that fits on one page shows all of it, and EndIndex is pulled in to the
                // row count. With an empty cache the else branch clamps endIndex to 0, so the loop
                // below adds nothing.
                if (QBAllIncomeTransactionEntityListCache.Count != 0 && QBAllIncomeTransactionEntityListCache.Count <= GridDisplaySize)
                {
                    endIndex = QBAllIncomeTransactionEntityListCache.Count;
                    _transactionViewCollection.EndIndex = endIndex;
                }
                else
                {
                    endIndex = (_transactionViewCollection.EndIndex > QBAllIncomeTransactionEntityListCache.Count)
                                   ? QBAllIncomeTransactionEntityListCache.Count
                                   : _transactionViewCollection.EndIndex;
                }
                QBAllIncomeTransactionEntityCollectionCacheList.Clear();
                // The header check box starts as ticked for a non-empty cache and is cleared by
                // any unticked row on the page. It is set on the field so that row flags are not
                // overwritten the way the SelectAll setter would, and one notification follows.
                _selectAll = (QBAllIncomeTransactionEntityListCache.Count == 0) ? false : true;
                for (int i = _transactionViewCollection.StartIndex; i < endIndex; i++)
                {
                    QBAllIncomeTransactionEntityCollectionCacheList.Add(QBAllIncomeTransactionEntityListCache[i]);
                    if (QBAllIncomeTransactionEntityListCache[i].Isselected == false)
                        _selectAll = false;
                }
                NotifyPropertyChanged("SelectAll");
                // A short last page moves EndIndex down to the real end, which can switch the next
                // button off when it now equals ListCount.
                if (endIndex > 0 && endIndex < _transactionViewCollection.EndIndex)
                    _transactionViewCollection.EndIndex = endIndex;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error Occured at RefreshAllTransactionCollection" + ex.Message);
                TraceMessage.Error(ex.StackTrace);
            }
        }

        public ObservableCollection<QBAllCustomerNameEntity> QBAllCustomerNameEntityList
        {
            get
            {
                return _qBAllCustomerNameEntityList;
            }
            set
            {
                _qBAllCustomerNameEntityList = value;
            }
        }
        /// <summary>
        /// Appends at the end with no regard to hierarchy. Returns false only for null.
        /// </summary>
        public bool AddAllCustomerData(QBAllCustomerNameEntity data)
        {
            if (null == data)
                return false;
            _qBAllCustomerNameEntityList.Add(data);
            return true;
        }

        /// <summary>
        /// A sub-level customer is inserted right after its parent, ahead of that parent's earlier
        /// children. A top-level customer goes to the end. If no parent matches, IndexOf on the
        /// null result gives -1, so the index becomes 0 and the entry is placed first.
        /// </summary>
        public bool AddCustomerData(QBAllCustomerNameEntity data)
        {
            if (null == data)
                return false;
            int index = 0;
            if (data.Sublevel != 0)
            {
                index = _qBAllCustomerNameEntityList.IndexOf(_qBAllCustomerNameEntityList.Where(X => X.RecNum == data.ParentId).FirstOrDefault());
                index++;
            }
            else
                index = _qBAllCustomerNameEntityList.Count();
            _qBAllCustomerNameEntityList.Insert(index, data);
            return true;
        }

        /// <summary>
        /// Moves the first customer whose ParentId equals data.RecNum to just after indexRecNum,
        /// one sublevel deeper, and then repeats for that child's own first child. For a parent at
        /// index 3, its child goes to index 4 and the grandchild to index 5. Only the first child
        /// at each level is followed.
        /// </summary>
        public void RefreshCusotmerjob(QBAllCustomerNameEntity data, int indexRecNum)
        {
            int index = _qBAllCustomerNameEntityList.IndexOf(_qBAllCustomerNameEntityList.Where(X => X.ParentId == data.RecNum).FirstOrDefault());
            if (index != -1)
            {
                QBAllCustomerNameEntity val = _qBAllCustomerNameEntityList[index];
                val.Sublevel = data.Sublevel + 1;
                _qBAllCustomerNameEntityList.RemoveAt(index);
                _qBAllCustomerNameEntityList.Insert(indexRecNum + 1, val);
                RefreshCusotmerjob(val, indexRecNum + 1);
            }
        }

        /// <summary>
        /// Rebuilds the full name of data's first child as parent full name + ":" + child
        /// CustomerName, renames matching transactions, and recurses downward. A parent renamed
        /// from "North" to "North East" turns a child "North:Job1" into "North East:Job1".
        /// </summary>
        public void RefreshCustomerName(QBAllCustomerNameEntity data)
        {
            int index = _qBAllCustomerNameEntityList.IndexOf(_qBAllCustomerNameEntityList.Where(X => X.ParentId == data.RecNum).FirstOrDefault());
            if (index != -1)
            {
                QBAllCustomerNameEntity val = _qBAllCustomerNameEntityList[index];
                string oldfullname = val.CustomerFullName;
                val.CustomerFullName = data.CustomerFullName + ":" + val.CustomerName;
                UpdateCustomerNameOnMoneyBar(val, oldfullname);
                RefreshCustomerName(val);
            }
        }

        /// <summary>
        /// Replaces the stored customer that has the same RecNum and updates affected transactions.
        /// The old entry is read first so its name, phone and email can be compared. Returns true
        /// even if no stored customer matched, and false only for null input.
        /// </summary>
        public bool UpdateCustomerData(QBAllCustomerNameEntity data)
        {
            if (null == data)
                return false;
            QBAllCustomerNameEntity values = _qBAllCustomerNameEntityList.Where(X => X.RecNum == data.RecNum).FirstOrDefault();
            int index = _qBAllCustomerNameEntityList.IndexOf(_qBAllCustomerNameEntityList.Where(X => X.RecNum == data.RecNum).FirstOrDefault());
            if (index != -1)
            {
                // A sub-level customer is taken out and put back after its parent. If the parent
                // cannot be found, the entry is removed and not put back.
                if (data.Sublevel != 0)
                {
                    _qBAllCustomerNameEntityList.RemoveAt(index);
                    index = _qBAllCustomerNameEntityList.IndexOf(_qBAllCustomerNameEntityList.Where(X => X.RecNum == data.ParentId).FirstOrDefault());
                    if (index != -1)
                    {
                        index++;
                        _qBAllCustomerNameEntityList.Insert(index, data);
                    }
                }
                else
                {
                    _qBAllCustomerNameEntityList.RemoveAt(index);
                    _qBAllCustomerNameEntityList.Insert(index, data);
                }
                // The name update runs before the phone and email updates, so those later lookups
                // by data.CustomerFullName find transactions already renamed. Each of these
                // updates re-filters and refreshes the page.
                RefreshCusotmerjob(data, index);
                if (values.CustomerFullName != data.CustomerFullName)
                {
                    UpdateCustomerNameOnMoneyBar(data, values.CustomerFullName);
                    RefreshCustomerName(data);
                }
                if (values.PhoneNumber != data.PhoneNumber)
                {
                    UpdateCustomerPhoneNumOnMoneyBar(data);
                }
                if (values.EmailId != data.EmailId)
                {
                    UpdateEmailIdforCustOnMoneyBar(data);
                }
            }
            return true;
        }

        /// <summary>
        /// Removes only the entry with the matching RecNum. Its children stay in the list, and the
        /// method returns true whether or not a match was found.
        /// </summary>
        public bool DeleteCustomerData(QBAllCustomerNameEntity data)
        {
            if (null == data)
                return false;
            int index = _qBAllCustomerNameEntityList.IndexOf(_qBAllCustomerNameEntityList.Where(X => X.RecNum == data.RecNum).FirstOrDefault());
            if (index != -1)
                _qBAllCustomerNameEntityList.RemoveAt(index);
            return true;
        }

        /// <summary>
        /// Setting this replaces the master list that every filter method reads.
        /// </summary>
        public List<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityList
        {
            get
            {
                return _qbAllIncomeTransactionEntityList;
            }
            set
            {
                _qbAllIncomeTransactionEntityList = value;
            }
        }

        /// <summary>
        /// Setting this replaces the filtered cache. PopulateTrsnactionsWithCustomerEnumerator
        /// writes through the field, so both must refer to the same list.
        /// </summary>
        public List<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityListCache
        {
            get
            {
                return _qbAllIncomeTransactionEntityListCache;
            }
            set
            {
                _qbAllIncomeTransactionEntityListCache = value;
            }
        }

        public ObservableCollection<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityCol
        {
            get
            {
                return _QBAllIncomeTransactionEntityCol;
            }
            set
            {
                _QBAllIncomeTransactionEntityCol = value;
            }
        }
        /// <summary>
        /// Bound page collection. Replacing it detaches anything bound to the old instance.
        /// </summary>
        public ObservableCollection<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityCollectionCacheList
        {
            get
            {
                return _QBAllIncomeTransactionEntityCollectionCache;
            }
            set
            {
                _QBAllIncomeTransactionEntityCollectionCache = value;
            }
        }

        public ObservableCollection<QBMissingEmailIdStructure> QBMissingEmailIdList
        {
            get
            {
                return _QBMissingEmailIdCollection;
            }
            set
            {
                _QBMissingEmailIdCollection = value;
            }
        }

        /// <summary>
        /// Unnarrowed filter result that SearchCustomer searches within.
        /// </summary>
        public List<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityListCustomerCache
        {
            get
            {
                return _qbAllIncomeTransactionEntityListCustomerCache;
            }
            set
            {
                _qbAllIncomeTransactionEntityListCustomerCache = value;
            }
        }

        /// <summary>
        /// Always appends to the master list. Until IsDataLoaded is true, each transaction is also
        /// tested against the current filter and, if it passes, added to the cache, so the grid can
        /// fill during loading. After loading, a new transaction appears in the cache only on the
        /// next ApplyFilterCriteria.
        /// </summary>
        public bool AddTxnData(QBAllIncomeTransactionEntity txn)
        {
            if (null == txn || null == _qbAllIncomeTransactionEntityList)
                return false;

            _qbAllIncomeTransactionEntityList.Add(txn);
            if (!IsDataLoaded)
                AddDataToEntityList(txn);
            return true;
        }



        /// <summary>
        /// Single-transaction form of the filters used during loading. The all-transactions,
        /// all-invoices and all-estimates cases here ignore the date range, unlike
        /// FillAllTxnListView, FillAllInvoices and FillAllEstimates. The bill and purchase-order
        /// criteria have no case, so nothing is added for them.
        /// </summary>
        public void AddDataToEntityList(QBAllIncomeTransactionEntity txn)
        {
            bool filtervalue = false;
            try
            {
                switch (filterValue)
                {
                    case FilterCriteria.FILTER_BY_ALL_TXN:
                        filtervalue = true;
                        break;
                    case FilterCriteria.FILTER_BY_ALL_INVOICE:
                        if (txn.IsInvoice)
                            filtervalue = true;
                        break;
                    case FilterCriteria.FILTER_BY_ALL_ESTIMATE:
                        if (txn.IsEstimate)
                            filtervalue = true;
                        break;
                    case FilterCriteria.FILTER_BY_OVERDUE_Txn:
                        // Past due means a due date before today's midnight, and the transaction
                        // date must also fall inside the chosen range.
                        if (txn.DueDateTime < DateTime.Today)
                        {
                            if ((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate))
                            {
                                filtervalue = true;
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_PAID_INVOICE:
                        // The paid block uses today minus 29 days as its lower bound in place of
                        // _Fromdate, so together with today it spans 30 days. The upper bound is
                        // still _Todate.
                        if (txn.IsRecievePayment || txn.IsSalesReceipt)
                        {
                            if (txn.TransactionDate <= _Todate)
                            {
                                if (txn.TransactionDate >= DateTime.Today.AddDays(-29))
                                {
                                    filtervalue = true;
                                }
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_SALES_ORDER:
                        if ((txn.IsSalesOrder == true) && (txn.Ispaid != true))
                        {
                            if ((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate))
                            {
                                filtervalue = true;
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_ALL_OPENTXN:
                        // Passes unpaid transactions, and also paid ones whose date falls outside
                        // the range. Only paid transactions inside the range are left out.
                        if ((txn.Ispaid != true) || !((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate)))
                        {
                            filtervalue = true;
                        }
                        break;
                    case FilterCriteria.FILTER_BY_ALL_SALESRECEIPT:
                        if (txn.IsSalesReceipt == true)
                        {
                            if (txn.TransactionDate <= _Todate)
                            {
                                if (txn.TransactionDate >= DateTime.Today.AddDays(-29))
                                {
                                    filtervalue = true;
                                }
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_ALL_CREDITMEMO:
                        if ((txn.IsCreditMemo == true))
                        {
                            if ((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate))
                            {
                                filtervalue = true;
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES:

                        if ((txn.IsStatementCharges == true))
                        {
                            if ((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate))
                            {
                                filtervalue = true;
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT:
                        if ((txn.IsRecievePayment == true))
                        {
                            if (txn.Ispaid == true)
                            {
                                if (txn.TransactionDate <= _Todate)
                                {
                                    if (txn.TransactionDate >= DateTime.Today.AddDays(-29))
                                    {
                                        filtervalue = true;
                                    }
                                }
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK:

                        // Open receivables block: unpaid invoices, statement charges, credit memos
                        // and payments, plus receivable general journals regardless of paid state,
                        // all within the date range.
                        if (((txn.IsInvoice == true) && (txn.Ispaid != true)) || ((txn.IsStatementCharges == true) && (txn.Ispaid != true)) ||
                            ((txn.IsGeneralJournal == true) && (txn.IsAccntRecievable == true))
                            || ((txn.IsCreditMemo == true) && (txn.Ispaid != true)) || ((txn.IsPayment == true) && (txn.Ispaid != true)))
                        {
                            if ((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate))
                            {
                                filtervalue = true;
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_OVERDUE_INVOICES:
                        if (txn.DueDateTimeForInvoice < DateTime.Today)
                        {
                            if ((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate))
                            {
                                filtervalue = true;
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO:
                        if (txn.DueDateTimeForCreditMemo < DateTime.Today)
                        {
                            if ((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate))
                            {
                                filtervalue = true;
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT:
                        if ((txn.IsPayment == true) && (txn.Ispaid != true))
                        {
                            if ((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate))
                            {
                                filtervalue = true;
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES:
                        if (txn.DueDateTimeForStatementCharges < DateTime.Today)
                        {
                            if ((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate))
                            {
                                filtervalue = true;
                            }
                        }
                        break;
                    case FilterCriteria.FILTER_BY_ALL_GENJRNL:
                        if ((txn.IsGeneralJournal == true) && (txn.IsAccntRecievable == true))
                        {
                            if ((txn.TransactionDate <= _Todate) && (txn.TransactionDate >= _Fromdate))
                            {
                                filtervalue = true;
                            }
                        }
                        break;
                }/*end of switch*/

                if (filtervalue)
                {
                    QBAllIncomeTransactionEntityListCache.Add(txn);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error Occured at AddDataToEntityList" + ex.Message);
                TraceMessage.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds to the given list only when OkayToAdd approves. Returns true even when the
        /// transaction was skipped; false means only that an argument was null.
        /// </summary>
        public bool AddTxnData(List<QBAllIncomeTransactionEntity> collection, QBAllIncomeTransactionEntity txn)
        {
            if (null == txn || null == collection)
                return false;
            if (OkayToAdd(txn))
                collection.Add(txn);
            return true;
        }

        /// <summary>
        /// Checks the type flags in a fixed order and uses the first one set. Invoices, credit
        /// memos and statement charges must be unpaid and have NoPost false. Estimates must be
        /// unpaid and active. General journals must be receivable, and sales orders unpaid. A paid
        /// received payment passes only if dated within the last 30 days through today. Sales
        /// receipts need that date window whether paid or not. Other types pass.
        /// </summary>
        private bool OkayToAdd(QBAllIncomeTransactionEntity txn)
        {
            bool condition = true;
            if (txn.IsInvoice || txn.IsCreditMemo || txn.IsStatementCharges)
            {
                condition = (txn.Ispaid == false);
                if (condition)
                    condition = (condition && (txn.NoPost == false));
            }
            else if (txn.IsEstimate)
            {
                if (true == txn.Ispaid)
                    condition = false;
                else
                    condition = txn.IsActive;
            }
            else if (txn.IsGeneralJournal)
            {
                if (true != txn.IsAccntRecievable)
                    condition = false;
            }
            else if (txn.IsSalesOrder)
            {
                if (true == txn.Ispaid)
                    condition = false;
            }
            else if (txn.IsRecievePayment)
            {
                // An unpaid received payment keeps the default true. A paid one dated five days
                // ago passes; one dated forty days ago fails.
                if (true == txn.Ispaid)
                {
                    condition = false;
                    if (txn.TransactionDate <= DateTime.Today)
                    {
                        if (txn.TransactionDate >= DateTime.Today.AddDays(-29))
                        {
                            condition = true;
                        }
                    }
                }
            }
            else if (txn.IsSalesReceipt)
            {
                condition = false;
                if (txn.TransactionDate <= DateTime.Today)
                {
                    if (txn.TransactionDate >= DateTime.Today.AddDays(-29))
                    {
                        condition = true;
                    }
                }
            }

            return condition;
        }

        /// <summary>
        /// Rebuilds the filtered cache for the current criterion, narrows it by CustomerSearch if
        /// set, then updates the list count and, when updateDisplayGrid is true, returns to the
        /// first page. An unmatched criterion leaves the cache untouched. The page collection is
        /// not rebuilt here, so callers follow with RefreshAllTransactionCollection.
        /// </summary>
        public void ApplyFilterCriteria(bool updateDisplayGrid = true)
        {

            if (LockRefresh)
                return;
            try
            {
                switch (filterValue)
                {
                    case FilterCriteria.FILTER_BY_ALL_TXN:
                        FillAllTxnListView();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_INVOICE:
                        FillAllInvoices();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_ESTIMATE:
                        FillAllEstimates();
                        break;
                    case FilterCriteria.FILTER_BY_OVERDUE_Txn:
                        ShowPastDueTxns();
                        break;
                    case FilterCriteria.FILTER_BY_PAID_INVOICE:
                        ShowPaidInvoices();
                        break;
                    case FilterCriteria.FILTER_BY_SALES_ORDER:
                        FillAllSalesOrder();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_OPENTXN:
                        ShowAllOpenTxn();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_SALESRECEIPT:
                        ShowSalesReceiptTxn();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_CREDITMEMO:
                        ShowCreditMemoTxn();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES:
                        ShowStatementChargesTxn();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT:
                        ShowRecievePaymentTxn();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK:
                        ShowAllOpenTxnInvoicesBlock();
                        break;
                    case FilterCriteria.FILTER_BY_OVERDUE_INVOICES:
                        ShowAllOverdueInvoices();
                        break;
                    case FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO:
                        ShowAllOverdueCreditMemo();
                        break;
                    case FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT:
                        ShowAllUnappliedPayments();
                        break;
                    case FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES:
                        ShowAllOverdueStatementCharges();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_GENJRNL:
                        ShowAllGeneralJournals();
                        break;
                    case FilterCriteria.FILTER_BY_PURCHASE_ORDERS:
                        ShowAllPurchaseOrders();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_OPEN_BILLS:
                        ShowAllOpenBills();
                        break;
                    case FilterCriteria.FILTER_BY_OPEN_BILLS:
                        ShowOpenBills();
                        break;
                    case FilterCriteria.FILTER_BY_OVERDUE_BILLS:
                        ShowOverdueBills();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_PAID_BILLS:
                        ShowAllPaidBills();
                        break;
                    case FilterCriteria.FILTER_BY_PAID_BILLS_CHECK:
                        ShowBillsPaidByCheck();
                        break;
                    case FilterCriteria.FILTER_BY_PAID_BILLS_CCARD:
                        ShowBillsPaidByCreditCard();
                        break;
                    case FilterCriteria.FILTER_BY_ALL_BILLS:
                        ShowAllBills();
                        break;
                }
                // Narrowing runs on the customer cache that the filter call above just refilled,
                // so it always sees the new filter result.
                if(null != CustomerSearch && !string.IsNullOrEmpty(CustomerSearch.CustomerFullName) && 
                    !CustomerSearch.CustomerFullName.Equals("All"))
                {
                    SearchCustomer(CustomerSearch.CustomerFullName);
                }
                // Runs after narrowing so the count and page bounds describe the rows that will
                // actually be shown.
                UpdateListCount(updateDisplayGrid);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error Occured at ApplyFilterCriteria" + ex.Message);
                TraceMessage.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Moves the window back one page if it is not already at the start. When EndIndex minus
        /// StartIndex is exactly 249, both bounds move back by GridDisplaySize. Otherwise the old
        /// start becomes the new end: from a short last page 500–600, the window becomes 250–500.
        /// </summary>
        public void ShowPreviousSet()
        {
            if (_transactionViewCollection.StartIndex != 0)
            {
                if(_transactionViewCollection.EndIndex - _transactionViewCollection.StartIndex == 249)
                {
                    _transactionViewCollection.StartIndex = _transactionViewCollection.StartIndex - GridDisplaySize;
                    _transactionViewCollection.EndIndex = _transactionViewCollection.EndIndex - GridDisplaySize;
                }
                else
                {
                    _transactionViewCollection.EndIndex = _transactionViewCollection.StartIndex;
                    _transactionViewCollection.StartIndex = _transactionViewCollection.EndIndex - GridDisplaySize;
                }
                RefreshAllTransactionCollection();
            }
            
        }

        /// <summary>
        /// Moves forward only while rows remain past EndIndex. EndIndex can go beyond the row
        /// count, for example 500 to 750 with 600 rows; the refresh then clamps it to 600.
        /// </summary>
        public void ShowNextSet()
        {
            if (_transactionViewCollection.EndIndex < _qbAllIncomeTransactionEntityListCache.Count)
            {
                _transactionViewCollection.StartIndex += GridDisplaySize;
                _transactionViewCollection.EndIndex += GridDisplaySize;
                RefreshAllTransactionCollection();
            }
        }

        /// <summary>
        /// Both date bounds are inclusive. A transaction exactly at midnight of _Fromdate passes.
        /// </summary>
        public void FillAllTxnListView()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (( x.TransactionDate <= _Todate) && ( x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }
        /// <summary>
        /// Same rule as the all-open case in AddDataToEntityList: everything except paid
        /// transactions inside the range.
        /// </summary>
        public void ShowAllOpenTxn()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.Ispaid != true) || !((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        /// <summary>
        /// Unapplied payments are payment transactions that are not marked paid, within the range.
        /// </summary>
        public void ShowAllUnappliedPayments()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.IsPayment == true) && (x.Ispaid != true) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        /// <summary>
        /// Overdue by the invoice-specific due date; the general DueDateTime is not used here.
        /// </summary>
        public void ShowAllOverdueInvoices()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x => (x.DueDateTimeForInvoice < DateTime.Today) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowAllOverdueCreditMemo()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x => (x.DueDateTimeForCreditMemo < DateTime.Today) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowAllOverdueStatementCharges()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
             _qbAllIncomeTransactionEntityList.Where(x => (x.DueDateTimeForStatementCharges < DateTime.Today) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }
        /// <summary>
        /// List form of the open-receivables rule in AddDataToEntityList, with the date range
        /// applied to every type in the block.
        /// </summary>
        public void ShowAllOpenTxnInvoicesBlock()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (((x.IsInvoice == true) && (x.Ispaid != true)) || 
                   ((x.IsStatementCharges == true) && (x.Ispaid != true)) || ((x.IsGeneralJournal == true) && (x.IsAccntRecievable == true))
                   || ((x.IsCreditMemo == true) && (x.Ispaid != true)) || ((x.IsPayment == true) && (x.Ispaid != true)))
                   && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }
        public void FillAllInvoices()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
                _qbAllIncomeTransactionEntityList.Where(x => (x.IsInvoice) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void FillAllEstimates()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.IsEstimate) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowAllGeneralJournals()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
                _qbAllIncomeTransactionEntityList.Where(x => (x.IsGeneralJournal && x.IsAccntRecievable) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        /// <summary>
        /// Open bills include overdue ones, while ShowOpenBills below takes only the open flag.
        /// </summary>
        public void ShowAllOpenBills()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.IsOpenBill || x.IsOverdueBill) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowOpenBills()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.IsOpenBill) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowAllPaidBills()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.IsPaidBill) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowBillsPaidByCheck()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.IsPaidBillByCheck) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowBillsPaidByCreditCard()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.IsPaidBillByCreditCard) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        /// <summary>
        /// All bills combines the bill and paid-bill flags, so paid bills appear here even when
        /// IsBill is false.
        /// </summary>
        public void ShowAllBills()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.IsBill || x.IsPaidBill) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowOverdueBills()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.IsOverdueBill) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowAllPurchaseOrders()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
               _qbAllIncomeTransactionEntityList.Where(x => (x.IsPurchaseOrder && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate))));
            PopulateCacheWithEnumerator(iterator);
        }
        /// <summary>
        /// Uses the general DueDateTime and the date range. calculateAmountandNumberOverdueinvoices
        /// uses the same due rule without a range.
        /// </summary>
        public void ShowPastDueTxns()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
                _qbAllIncomeTransactionEntityList.Where(x => (x.DueDateTime < DateTime.Today) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        /// <summary>
        /// Counts and totals AmountDue over the whole master list, ignoring the date range and the
        /// current filter. The amount is stored as an en-US "N" string, and the overload below
        /// stores values computed elsewhere.
        /// </summary>
        public void calculateAmountandNumberOverdueinvoices()
        {
            int count = 0;
            decimal amount = 0;
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x => (x.DueDateTime < DateTime.Today));

            foreach (QBAllIncomeTransactionEntity a in iterator)
            {
                amount += a.AmountDue;
                count++;
            }

            TransAmtCnt.OverDueInvoicesCount = count;
            TransAmtCnt.OverDueInvoicesAmount = amount.ToString("N", new System.Globalization.CultureInfo("en-US"));
        }

        public void calculateAmountandNumberOverdueinvoices(decimal amount, int count)
        {
            TransAmtCnt.OverDueInvoicesCount = count;
            TransAmtCnt.OverDueInvoicesAmount = amount.ToString("N", new System.Globalization.CultureInfo("en-US"));
        }

        /// <summary>
        /// foundUnchecked is set when an unchecked row is found, so the header check box ends up
        /// false. An empty page leaves it true.
        /// </summary>
        public void HeaderCheckBoxSync()
        {
            bool foundUnchecked = false;
            foreach (QBAllIncomeTransactionEntity item in QBAllIncomeTransactionEntityCollectionCacheList)
            {
                if (item.Isselected == false)
                {
                    foundUnchecked = true;
                    break;
                }
            }
            if (foundUnchecked)
                _selectAll = false;
            else
                _selectAll = true;
            // Set on the field and announced once; going through the SelectAll setter would
            // overwrite each row's Isselected.
            NotifyPropertyChanged("SelectAll");
        }

        /// <summary>
        /// Totals every estimate in the master list, paid or not and of any date.
        /// </summary>
        public void calculateAmountandNumberEstimates()
        {
            int count = 0;
            decimal amount = 0;
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x => (x.IsEstimate));
            foreach (QBAllIncomeTransactionEntity a in iterator)
            {
                amount += a.AmountDue;
                count++;
            }
            TransAmtCnt.EstimateCount = count;
            TransAmtCnt.EstimateAmount = amount.ToString("N", new System.Globalization.CultureInfo("en-US"));
        }

        public void calculateAmountandNumberEstimates(decimal amount, int count)
        {
            TransAmtCnt.EstimateCount = count;
            TransAmtCnt.EstimateAmount = amount.ToString("N", new System.Globalization.CultureInfo("en-US"));
        }

        /// <summary>
        /// Covers the receivables block plus unpaid received payments. Received payments are always
        /// subtracted: an invoice due 100 and a payment with AmountDue 30 or -30 give 70 from a
        /// count of 2.
        /// </summary>
        public void calculateAmountandNumberInvoices()
        {
            int count = 0;
            decimal amount = 0;
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x => (((x.IsInvoice == true) && (x.Ispaid != true)) || ((x.IsStatementCharges == true) && (x.Ispaid != true)) || ((x.IsGeneralJournal == true) && (x.IsAccntRecievable == true))
                   || ((x.IsCreditMemo == true) && (x.Ispaid != true)) || ((x.IsRecievePayment == true) && (x.Ispaid != true))));
            decimal applyamount;
            foreach (QBAllIncomeTransactionEntity a in iterator)
            {
                if (a.IsRecievePayment)
                {
                    applyamount = -Math.Abs(a.AmountDue);
                    amount += applyamount;
                }
                else
                amount += a.AmountDue;
                count++;
            }
            TransAmtCnt.InvoiceCount = count;
            TransAmtCnt.InvoiceAmount = amount.ToString("N", new System.Globalization.CultureInfo("en-US"));
        }

        public void calculateAmountandNumberInvoices(decimal amount, int count)
        {
            TransAmtCnt.InvoiceCount = count;
            TransAmtCnt.InvoiceAmount = amount.ToString("N", new System.Globalization.CultureInfo("en-US"));
        }

        /// <summary>
        /// Totals Total instead of AmountDue over sales receipts and received payments dated within
        /// the last 30 days through today, whatever the chosen range.
        /// </summary>
        public void calculateAmountandNumberPaidBlock()
        {
            int count = 0;
            decimal amount = 0;
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x =>((x.IsSalesReceipt == true) ||(x.IsRecievePayment == true))&& (x.TransactionDate <= DateTime.Today) && (x.TransactionDate >= DateTime.Today.AddDays(-29)));
            foreach (QBAllIncomeTransactionEntity a in iterator)
            {
                amount += a.Total;
                count++;
            }

            TransAmtCnt.PaidItemCount = count;
            TransAmtCnt.PaiditemAmount = amount.ToString("N", new System.Globalization.CultureInfo("en-US"));
        }

        public void calculateAmountandNumberPaidBlock(decimal amount, int count)
        {
            TransAmtCnt.PaidItemCount = count;
            TransAmtCnt.PaiditemAmount = amount.ToString("N", new System.Globalization.CultureInfo("en-US"));
        }

        /// <summary>
        /// Counts every sales order in the master list. The count is stored in PurchaseOrderCount
        /// and the amount in SalesOrderAmount, and the overload below writes the same pair.
        /// </summary>
        public void calculateAmountandNumberSalesOrders()
        {
            int count = 0;
            decimal amount = 0;
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
            _qbAllIncomeTransactionEntityList.Where(x => (x.IsSalesOrder));
            foreach (QBAllIncomeTransactionEntity a in iterator)
            {
                amount += a.AmountDue;
                count++;
            }

            TransAmtCnt.PurchaseOrderCount = count;
            TransAmtCnt.SalesOrderAmount = amount.ToString("N", new System.Globalization.CultureInfo("en-US"));
        }

        public void calculateAmountandNumberSalesOrders(decimal amount, int count)
        {
            TransAmtCnt.PurchaseOrderCount = count;
            TransAmtCnt.SalesOrderAmount = amount.ToString("N", new System.Globalization.CultureInfo("en-US"));
        }

        /// <summary>
        /// Uses the chosen range. SetDateFilter's first option gives this filter a 30-day range
        /// instead of the whole range.
        /// </summary>
        public void ShowPaidInvoices()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x => (x.IsRecievePayment || x.IsSalesReceipt) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate))); 
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowSalesReceiptTxn()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x => (x.IsSalesReceipt) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        /// <summary>
        /// Takes only received payments marked paid, unlike the unpaid-payment rule in
        /// calculateAmountandNumberInvoices.
        /// </summary>
        public void ShowRecievePaymentTxn()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x => (x.IsRecievePayment) && (x.Ispaid) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowCreditMemoTxn()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x => (x.IsCreditMemo) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        public void ShowStatementChargesTxn()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
              _qbAllIncomeTransactionEntityList.Where(x => (x.IsStatementCharges) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }
        /// <summary>
        /// Open sales orders only: paid ones are left out.
        /// </summary>
        public void FillAllSalesOrder()
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
                _qbAllIncomeTransactionEntityList.Where(x => (x.IsSalesOrder) && (x.Ispaid != true) && ((x.TransactionDate <= _Todate) && (x.TransactionDate >= _Fromdate)));
            PopulateCacheWithEnumerator(iterator);
        }

        /// <summary>
        /// A case-insensitive substring test gives candidates, and
        /// PopulateTrsnactionsWithCustomerEnumerator keeps only exact names or "name:" prefixes.
        /// With "North", both "North" and "North:Job1" are kept, while "Northwind" passes the first
        /// test but is dropped. The second test is case-sensitive, so the result depends on exact
        /// casing.
        /// </summary>
        public void SearchCustomer(string customerName)
        {
            IEnumerable<QBAllIncomeTransactionEntity> iterator =
                _qbAllIncomeTransactionEntityListCustomerCache.Where(
                    x => x.Name.IndexOf(customerName, StringComparison.CurrentCultureIgnoreCase) >= 0);
            PopulateTrsnactionsWithCustomerEnumerator(iterator, customerName);
        }

        /// <summary>
        /// Clears only the filtered cache. The customer cache is kept so a later search can start
        /// again from the full filter result.
        /// </summary>
        private void PopulateTrsnactionsWithCustomerEnumerator(IEnumerable<QBAllIncomeTransactionEntity> iterator, string customerName)
        {
            string customernameStr = customerName + ":";
            QBAllIncomeTransactionEntityListCache.Clear();
            foreach (QBAllIncomeTransactionEntity item in iterator)
                if (customerName.CompareTo(item.Name) == 0 || item.Name.StartsWith(customernameStr, StringComparison.CurrentCulture))
                {
                    _qbAllIncomeTransactionEntityListCache.Add(item);
                }
        }


        /// <summary>
        /// Fills both caches with the same items, which are the same objects held in the master
        /// list. Edits made through the cache therefore also show up in later filter runs.
        /// </summary>
        private void PopulateCacheWithEnumerator(IEnumerable<QBAllIncomeTransactionEntity> iterator)
        {
            QBAllIncomeTransactionEntityListCache.Clear();
            QBAllIncomeTransactionEntityListCustomerCache.Clear();
            foreach (QBAllIncomeTransactionEntity item in iterator)
            {
                _qbAllIncomeTransactionEntityListCache.Add(item);
                _qbAllIncomeTransactionEntityListCustomerCache.Add(item);
            }
        }

        /// <summary>
        /// Only rows in the current filtered cache whose name matches get the new email. Rows
        /// filtered out at that moment keep their old value. Re-filtering then rebuilds the cache
        /// with the updated objects.
        /// </summary>
        public void UpdateEmailIdforCustOnMoneyBar(QBAllCustomerNameEntity data)
        {
            var updateEmailidTxn =
                _qbAllIncomeTransactionEntityListCache.Where(X => (X.Name == data.CustomerFullName)).ToList();
            foreach (QBAllIncomeTransactionEntity entity in updateEmailidTxn)
            {
                entity.Email = data.EmailId;
            }
            ApplyFilterCriteria();
            RefreshAllTransactionCollection();
        }
        /// <summary>
        /// Matches on the old full name, so it must run before anything else looks rows up by the
        /// new name.
        /// </summary>
        public void UpdateCustomerNameOnMoneyBar(QBAllCustomerNameEntity data, string OldName)
        {
            var updateCustomernameTxn =
                _qbAllIncomeTransactionEntityListCache.Where(X => (X.Name == OldName)).ToList();
            foreach (QBAllIncomeTransactionEntity entity in updateCustomernameTxn)
            {
                entity.Name = data.CustomerFullName;
            }
            ApplyFilterCriteria();
            RefreshAllTransactionCollection();
        }
        /// <summary>
        /// Like the email update, this reaches only rows that are in the filtered cache when it is
        /// called.
        /// </summary>
        public void UpdateCustomerPhoneNumOnMoneyBar(QBAllCustomerNameEntity data)
        {
            var updatePhonenumTxn =
                _qbAllIncomeTransactionEntityListCache.Where(X => (X.Name == data.CustomerFullName)).ToList();
            foreach (QBAllIncomeTransactionEntity entity in updatePhonenumTxn)
            {
                entity.PhoneNumber = data.PhoneNumber;
            }
            ApplyFilterCriteria();
            RefreshAllTransactionCollection();
        }

        /// <summary>
        /// Maps a picker index from 0 to 24 to a DateFilter. Index 0 means all dates, except for
        /// the paid, received-payment and sales-receipt filters, which get 30 days instead. An
        /// index outside 0–24 keeps the previous dateFilter. The range is then recomputed, the
        /// filter runs, the page is refreshed, and customerName, if it is not "All", narrows the
        /// result again.
        /// </summary>
        public void SetDateFilter(int value, string customerName)
        {
            switch (value)
            {
                case 0:
                    if (QBExpenseTrackerDataRepository.Instance.filterValue != FilterCriteria.FILTER_BY_PAID_INVOICE &&
                        QBExpenseTrackerDataRepository.Instance.filterValue !=
                        FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT &&
                        QBExpenseTrackerDataRepository.Instance.filterValue !=
                        FilterCriteria.FILTER_BY_ALL_SALESRECEIPT)
                        QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_All;
                    else
                        QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_30days;
                    break;
                case 1:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_90days;
                    break;
                case 2:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_Today;
                    break;
                case 3:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_ThisWeek;
                    break;
                case 4:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_ThisWeektodate;
                    break;
                case 5:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_ThisMonth;
                    break;
                case 6:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_ThisMonthtodate;
                    break;
                case 7:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_ThisQuater;
                    break;
                case 8:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_ThisQuatertodate;
                    break;
                case 9:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_thisFiscalYear;
                    break;
                case 10:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_ThisFiscalyeartodate;
                    break;
                case 11:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_Yesterday;
                    break;
                case 12:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_LastWeek;
                    break;
                case 13:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_LastWeektodate;
                    break;
                case 14:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_LastMonth;
                    break;
                case 15:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_LastMonthtodate;
                    break;
                case 16:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_LastFiscalQuater;
                    break;
                case 17:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_LastFiscalQuatertodate;
                    break;
                case 18:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_LastFiscalYear;
                    break;
                case 19:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_LastFiscalYeartodate;
                    break;
                case 20:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_NextWeek;
                    break;
                case 21:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_Next4Week;
                    break;
                case 22:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_NextMonth;
                    break;
                case 23:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_NextFiscalQuater;
                    break;
                case 24:
                    QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_NextFiscalYear;
                    break;

            }

            // The from date must be set first: many to-date cases are derived from it. For this
            // month, starting on the first gives AddMonths(1).AddDays(-1), the last day of the
            // month.
            SetFromDate(QBExpenseTrackerDataRepository.Instance.dateFilter);
            SetToDate(QBExpenseTrackerDataRepository.Instance.dateFilter);
            ApplyFilterCriteria();
            RefreshAllTransactionCollection();
            // Separate from the CustomerSearch narrowing inside ApplyFilterCriteria; this uses the
            // name passed in and refreshes the page a second time.
            if (!string.IsNullOrEmpty(customerName) && !customerName.Equals("All"))
            {
                QBExpenseTrackerDataRepository.Instance.SearchCustomer(customerName);
                QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
            }
        }

        /// <summary>
        /// Sets the inclusive upper bound, often from the _Fromdate that SetFromDate just set. The
        /// 90-day and 30-day cases use the current time, while the to-date cases use today's
        /// midnight, so a same-day transaction carrying a later time would not pass those.
        /// </summary>
        public void SetToDate(DateFilter datefilter)
        {
            try
            {
                ProxyToQb qbproxy = new ProxyToQb();
                qbproxy.GetFiscalBegin();
            }

            catch (Exception ex)
            {
                TraceMessage.Error("Exception in GetFiscal Month call from QB: " + ex);
            }

            switch (datefilter)
            {
                case DateFilter.Filter_By_90days:
                    _Todate = DateTime.Now;
                    break;
                case DateFilter.Filter_By_Today:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_thisFiscalYear:
                    // One fiscal year from the computed start: starting in month 7, the range ends
                    // on the last day of month 6 the next year.
                    _Todate = _Fromdate.AddYears(1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_All:
                    _Todate = new DateTime(2200, 1, 1);
                    break;
                case DateFilter.Filter_By_ThisWeek:
                    // Sunday through Saturday: SetFromDate places the start on a Sunday, and six
                    // days later is the Saturday.
                    _Todate = _Fromdate.AddDays(6);
                    break;
                case DateFilter.Filter_By_ThisMonth:
                    _Todate = _Fromdate.AddMonths(1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_ThisWeektodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_ThisMonthtodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_ThisFiscalyeartodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_ThisQuater:
                    _Todate = _Fromdate.AddMonths(3).AddDays(-1);
                    break;
                case DateFilter.Filter_By_ThisQuatertodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_Yesterday:
                    _Todate = _Fromdate;
                    break;
                case DateFilter.Filter_By_LastWeek:
                    _Todate = _Fromdate.AddDays(6);
                    break;
                case DateFilter.Filter_By_LastWeektodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_LastMonth:
                    // The first of this month minus one day is the last day of the previous month,
                    // matching SetFromDate's first of that month.
                    _Todate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_LastMonthtodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_LastFiscalQuater:
                    _Todate = _Fromdate.AddMonths(3).AddDays(-1);
                    break;
                case DateFilter.Filter_By_LastFiscalQuatertodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_NextWeek:
                    _Todate = _Fromdate.AddDays(6);
                    break;
                case DateFilter.Filter_By_Next4Week:
                    // Four whole weeks from this week's Sunday: day 0 through day 27.
                    _Todate = _Fromdate.AddDays(27);
                    break;
                case DateFilter.Filter_By_NextMonth:
                    _Todate = _Fromdate.AddMonths(1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_NextFiscalQuater:
                    _Todate = _Fromdate.AddMonths(3).AddDays(-1);
                    break;
                case DateFilter.Filter_By_NextFiscalYear:
                    _Todate = _Fromdate.AddYears(1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_LastFiscalYear:
                    _Todate = _Fromdate.AddYears(1).AddDays(-1);
                    break;
                case DateFilter.Filter_By_LastFiscalYeartodate:
                    _Todate = DateTime.Today;
                    break;
                case DateFilter.Filter_By_30days:
                    _Todate = DateTime.Now;
                    break;
            }
        }
        /// <summary>
        /// Sets the inclusive lower bound for the chosen range. The fiscal start month comes from
        /// the proxy and stays 1 if that call throws. Week ranges start on Sunday because DayOfWeek
        /// counts Sunday as 0.
        /// </summary>
        public void SetFromDate(DateFilter datefilter)
        {
            int fiscalbegin = 1;
            int quater = 0;
            int startingmonth;
            int dayOfWeek = 0;
            int nextquater;

            try
            {
                ProxyToQb qbproxy = new ProxyToQb();
                fiscalbegin = qbproxy.GetFiscalBegin();
            }

            catch (Exception ex)
            {
                TraceMessage.Error("Exception in GetFiscal Month call from QB: " + ex.Message);
            }
            
            

            switch (datefilter)
            {
                case DateFilter.Filter_By_90days:                 
                    _Fromdate = DateTime.Today.AddDays(-89);               
                    break;
                case DateFilter.Filter_By_Today:
                    _Fromdate = DateTime.Today;                   
                    break;
                case DateFilter.Filter_By_thisFiscalYear:
                    // Today's month at or after the fiscal start means the fiscal year began this
                    // calendar year; otherwise it began last year.
                    if (DateTime.Today.Month >= fiscalbegin)
                        _Fromdate = new DateTime(DateTime.Today.Year, fiscalbegin, 1);
                    else
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, fiscalbegin, 1);
                    break;
                case DateFilter.Filter_By_All:
                    _Fromdate = new DateTime(1970, 1, 1);               
                    break;
                case DateFilter.Filter_By_ThisWeek:
                    dayOfWeek = (int)DateTime.Today.DayOfWeek;                  
                    // Steps back by the weekday number to reach Sunday: a Wednesday (3) goes back
                    // three days.
                    _Fromdate = DateTime.Today.AddDays(-dayOfWeek);                   
                    break;
                case DateFilter.Filter_By_ThisMonth:                               
                    _Fromdate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);                
                    break;
                case DateFilter.Filter_By_ThisWeektodate:                  
                    dayOfWeek = (int)DateTime.Today.DayOfWeek;                  
                    _Fromdate = DateTime.Today.AddDays(-dayOfWeek);                    
                    break;
                case DateFilter.Filter_By_ThisMonthtodate:               
                    _Fromdate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);                   
                    break;
                case DateFilter.Filter_By_ThisFiscalyeartodate:                 
                    if (DateTime.Today.Month >= fiscalbegin)
                        _Fromdate = new DateTime(DateTime.Today.Year, fiscalbegin, 1);
                    else
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, fiscalbegin, 1);                                   
                    break;
                // Finds the fiscal quarter of today, then its first month. With fiscal start 4 and
                // today in month 2: quarter (12+2-4)/3+1 = 4, starting month 4+9 = 13, which wraps
                // to month 1 of this year. With fiscal start 11 and today in month 1: quarter 1,
                // starting month 11, and since 1 < 11 that quarter began last year.
                case DateFilter.Filter_By_ThisQuater:
                    if (DateTime.Today.Month >= fiscalbegin)
                    {
                        quater = ((DateTime.Today.Month - fiscalbegin) / 3) + 1;
                    }
                    else
                    {
                        quater = ((12 + DateTime.Today.Month - fiscalbegin) / 3) + 1;
                    }
                    startingmonth = fiscalbegin + 3 * (quater - 1);
                    if (startingmonth > 12)
                        _Fromdate = new DateTime(DateTime.Today.Year, startingmonth - 12, 1);
                    else if (startingmonth >= 11)
                    {
                        if (DateTime.Today.Month < 11)
                            _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, startingmonth, 1);
                        else
                            _Fromdate = new DateTime(DateTime.Today.Year, startingmonth, 1);
                    }
                    else
                            _Fromdate = new DateTime(DateTime.Today.Year, startingmonth, 1);
                    break;
                // Same quarter start as the this-quarter case; only SetToDate differs, ending the
                // range today.
                case DateFilter.Filter_By_ThisQuatertodate:
                    if (DateTime.Today.Month >= fiscalbegin)
                    {
                        quater = ((DateTime.Today.Month - fiscalbegin) / 3) + 1;
                    }
                    else
                    {
                        quater = ((12 + DateTime.Today.Month - fiscalbegin) / 3) + 1;
                    }
                    startingmonth = fiscalbegin + 3 * (quater - 1);
                    if (startingmonth > 12)
                        _Fromdate = new DateTime(DateTime.Today.Year, startingmonth - 12, 1);
                    else if (startingmonth >= 11)
                    {
                        if (DateTime.Today.Month < 11)
                            _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, startingmonth, 1);
                        else
                            _Fromdate = new DateTime(DateTime.Today.Year, startingmonth, 1);
                    }
                    else
                        _Fromdate = new DateTime(DateTime.Today.Year, startingmonth, 1);
                    break;
                case DateFilter.Filter_By_Yesterday:                                
                    _Fromdate = DateTime.Today.AddDays(-1);
                    
                    break;
                case DateFilter.Filter_By_LastWeek:
                    dayOfWeek = (int)DateTime.Today.DayOfWeek;
                    // Back to this week's Sunday and then one more week: on a Wednesday that is
                    // 7+3 = 10 days back.
                    _Fromdate = DateTime.Today.AddDays(-7 - dayOfWeek);

                    break;
                case DateFilter.Filter_By_LastWeektodate:
                    dayOfWeek = (int)DateTime.Today.DayOfWeek;
                    _Fromdate = DateTime.Today.AddDays(-7 - dayOfWeek);
                    break;
                case DateFilter.Filter_By_LastMonth:
                    _Fromdate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    break;
                case DateFilter.Filter_By_LastMonthtodate:
                    _Fromdate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
                    break;
                // The quarter before today's fiscal quarter. With fiscal start 1 and today in
                // month 2: quarter 1, starting month 1+3×(−1) = −2, which wraps to month 10 of
                // last year.
                case DateFilter.Filter_By_LastFiscalQuater:
                    if (DateTime.Today.Month >= fiscalbegin)
                    {
                        quater = ((DateTime.Today.Month - fiscalbegin)/3) + 1;
                    }
                    else
                    {
                        quater = ((12 + DateTime.Today.Month - fiscalbegin)/3) + 1;
                    }
                    startingmonth = fiscalbegin + 3 * (quater - 2);
                    if (startingmonth < 1)
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, startingmonth + 12, 1);
                    else if (startingmonth > 12)
                        _Fromdate = new DateTime(DateTime.Today.Year, startingmonth - 12, 1);
                    else if (startingmonth >= 11)
                    {
                        // The previous quarter started in November or December, and today is
                        // earlier in the calendar year, so that quarter began last year.
                        if (DateTime.Today.Month < startingmonth)
                            _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, startingmonth, 1);
                        else
                            _Fromdate = new DateTime(DateTime.Today.Year, startingmonth, 1);
                    }
                    else if (startingmonth > DateTime.Today.Month)
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, startingmonth, 1);
                    else
                        _Fromdate = new DateTime(DateTime.Today.Year, startingmonth, 1);
                    break;
                case DateFilter.Filter_By_LastFiscalQuatertodate:
                    if (DateTime.Today.Month >= fiscalbegin)
                    {
                        quater = ((DateTime.Today.Month - fiscalbegin)/3) + 1;
                    }
                    else
                    {
                        quater = ((12 + DateTime.Today.Month - fiscalbegin)/3) + 1;
                    }
                    startingmonth = fiscalbegin + 3 * (quater - 2);
                    if (startingmonth < 1)
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, startingmonth + 12, 1);
                    else if (startingmonth > 12)
                        _Fromdate = new DateTime(DateTime.Today.Year, startingmonth - 12, 1);
                    else if (startingmonth >= 11)
                    {
                        if (DateTime.Today.Month < startingmonth)
                            _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, startingmonth, 1);
                        else
                            _Fromdate = new DateTime(DateTime.Today.Year, startingmonth, 1);
                    }
                    else if (startingmonth > DateTime.Today.Month)
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, startingmonth, 1);
                    else
                        _Fromdate = new DateTime(DateTime.Today.Year, startingmonth, 1);
                    break;
                case DateFilter.Filter_By_NextWeek:
                    dayOfWeek = (int)DateTime.Today.DayOfWeek;
                    // Forward to the coming Sunday: from a Wednesday, 7−3 = 4 days ahead.
                    _Fromdate = DateTime.Today.AddDays(7 - dayOfWeek);

                    break;
                case DateFilter.Filter_By_Next4Week:
                    dayOfWeek = (int)DateTime.Today.DayOfWeek;
                    // The four-week range starts at this week's Sunday, not next week's.
                    _Fromdate = DateTime.Today.AddDays(-dayOfWeek);

                    break;
                case DateFilter.Filter_By_NextMonth:
                    _Fromdate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);

                    break;
                // The quarter after today's fiscal quarter, wrapping from 4 to 1. With fiscal
                // start 10 and today in month 12: quarter 1, next quarter 2, starting month 13,
                // which becomes month 1 of next year. With fiscal start 1 and today in month 11:
                // next quarter 1, starting month 1 ≤ 11, so month 1 of next year.
                case DateFilter.Filter_By_NextFiscalQuater:
                    if (DateTime.Today.Month >= fiscalbegin)
                    {
                        quater = ((DateTime.Today.Month - fiscalbegin)/3) + 1;
                    }
                    else
                    {
                        quater = ((12 + DateTime.Today.Month - fiscalbegin)/3) + 1;
                    }
                    if (quater == 4)
                        nextquater = 1;
                    else
                        nextquater = quater + 1;


                    startingmonth = fiscalbegin + 3 * (nextquater - 1);
                    if (startingmonth > 12 && startingmonth <= 15)
                        _Fromdate = new DateTime(DateTime.Today.AddYears(1).Year, startingmonth - 12, 1);
                    else if (startingmonth > 12)
                        _Fromdate = new DateTime(DateTime.Today.Year, startingmonth - 12, 1);
                    else if (startingmonth <= DateTime.Today.Month)
                        _Fromdate = new DateTime(DateTime.Today.AddYears(1).Year, startingmonth, 1);
                    else
                        _Fromdate = new DateTime(DateTime.Today.Year, startingmonth, 1);
                    break;
                case DateFilter.Filter_By_NextFiscalYear:
                    // Today's month at or after the fiscal start means the current fiscal year
                    // began this year, so the next one starts next year.
                    if (DateTime.Today.Month >= fiscalbegin)
                        _Fromdate = new DateTime(DateTime.Today.AddYears(1).Year, fiscalbegin, 1);
                    else
                        _Fromdate = new DateTime(DateTime.Today.Year, fiscalbegin, 1);

                    break;
                case DateFilter.Filter_By_LastFiscalYear:
                    // Uses greater-than-or-equal, like the this-fiscal-year case. When today's
                    // month equals the fiscal start month, the start lands one year back.
                    if (DateTime.Today.Month >= fiscalbegin)
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, fiscalbegin, 1);
                    else
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-2).Year, fiscalbegin, 1);

                    break;
                // Same start as last fiscal year, but SetToDate ends the range today, so it covers
                // the whole previous fiscal year plus the current one up to today.
                case DateFilter.Filter_By_LastFiscalYeartodate:
                    if (DateTime.Today.Month >= fiscalbegin)
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-1).Year, fiscalbegin, 1);
                    else
                        _Fromdate = new DateTime(DateTime.Today.AddYears(-2).Year, fiscalbegin, 1);
                    break;
                case DateFilter.Filter_By_30days:
                    // Today minus 29 days at midnight: with today included, the range spans 30
                    // days.
                    _Fromdate = DateTime.Today.AddDays(-29);
                    break;
            }
        }
        /// <summary>
        /// Returns the inclusive upper bound currently used by the filters.
        /// </summary>
        public DateTime GetToDate()
        {
            return _Todate;
        }

        /// <summary>
        /// Returns the inclusive lower bound currently used by the filters.
        /// </summary>
        public DateTime GetFromDate()
        {
            return _Fromdate;
        }

        /// <summary>
        /// Holds the page window, with StartIndex inclusive and EndIndex exclusive, plus the total
        /// row count. It derives the prev/next button flags from them and raises its own
        /// PropertyChanged for bindings.
        /// </summary>
        public class TransactionViewCollection : INotifyPropertyChanged
        {
            private int _startIndex;
            private int _endIndex;
            private int _listCount;
            private bool _isprevbuttonenabled;
            private bool _isnextbuttonenabled;

            /// <summary>
            /// Starts on the first page. ListCount is still 0 here, so EndIndex 250 leaves the next
            /// button enabled.
            /// </summary>
            public TransactionViewCollection()
            {
                InitializeIndexes();
            }

            public int ListCount
            {
                get
                {
                    return _listCount;
                }
                set
                {
                    _listCount = value;
                    NotifyPropertyChanged("ListCount");
                }
            }

            /// <summary>
            /// A start of 0 or 1 turns the prev button off, and any other start turns it on. The
            /// change is announced under the DisplayStartIndex name.
            /// </summary>
            public int StartIndex
            {
                get
                {
                    return _startIndex;
                }
                set
                {
                    _startIndex = value;
                    if (_startIndex == 0 || _startIndex == 1)
                        IsPrevButtonEnabled = false;
                    else
                        IsPrevButtonEnabled = true;
                    NotifyPropertyChanged("DisplayStartIndex");
                }
            }

            /// <summary>
            /// One-based start for display, such as 251 for a window starting at index 250. It
            /// shows 0 when the window is empty, since EndIndex is then 0.
            /// </summary>
            public int DisplayStartIndex
            {
                get
                {
                    if (_endIndex == 0)
                        return 0;
                    return _startIndex + 1;

                }
            }
            /// <summary>
            /// Next is off only when EndIndex exactly equals ListCount. An EndIndex past the count,
            /// as after ShowNextSet, keeps it on until RefreshAllTransactionCollection clamps the
            /// end down to the count.
            /// </summary>
            public int EndIndex
            {
                get
                {
                    return _endIndex;
                }
                set
                {
                    _endIndex = value;
                    if (_endIndex == _listCount)
                        IsNextButtonEnabled = false;
                    else
                        IsNextButtonEnabled = true;
                    NotifyPropertyChanged("EndIndex");
                    NotifyPropertyChanged("DisplayStartIndex");
                }
            }

            public bool IsPrevButtonEnabled
            {
                get
                {
                    return _isprevbuttonenabled;
                }

                set
                {
                    _isprevbuttonenabled = value;
                    NotifyPropertyChanged("IsPrevButtonEnabled");
                }
            }

            public bool IsNextButtonEnabled
            {
                get
                {
                    return _isnextbuttonenabled;
                }
                set
                {
                    _isnextbuttonenabled = value;
                    NotifyPropertyChanged("IsNextButtonEnabled");
                }
            }
            /// <summary>
            /// Resets to the first full page regardless of row count. UpdateListCount or a refresh
            /// later trims EndIndex to the real size.
            /// </summary>
            public void InitializeIndexes()
            {
                StartIndex = 0;
                EndIndex = GridDisplaySize;
            }
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises PropertyChanged only when something has subscribed.
            /// </summary>
            protected virtual void NotifyPropertyChanged(string propName)
            {
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }



    }
}
