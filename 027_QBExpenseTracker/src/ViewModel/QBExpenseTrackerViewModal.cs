/*
 * Backs a transaction tracker screen as a WPF view model: it turns XML assigned to MoneyBarXML,
 * AllCustomerNameXML and AddUpdateDeleteCustomerXml into entities stored in the shared
 * QBExpenseTrackerDataRepository singleton, and exposes that repository's collections with combo
 * lists, column flags and menu visibility strings for binding. User choices arrive as property
 * setters (view tiles, type, status, date and customer combos, menu texts), which turn the
 * selected indexes into the repository's CurrentView, filterValue and date filter and then call
 * ApplyFilterCriteria and RefreshAllTransactionCollection. Rebuilding a combo list also resets its
 * index, and some index setters have side effects (the date index re-runs SetDateFilter), so the
 * order of the Set calls matters. Row and batch actions go to ProxyToQb as operation names,
 * command strings carrying a record number, or %-separated id lists, and many are logged through
 * Tracking.
 */
#pragma warning disable 1591,419,108

namespace QBExpenseTracker.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Xml.Linq;
    using Commands;
    using Model;
    using Utils;
    using ManagedCommon.Utils;
    using DataAccess;
    using System.Windows.Interop;
    using ManagedCommon.Utils.Tracing;
    using System.Collections.ObjectModel;

    public class QBExpenseTrackerViewModal : INotifyPropertyChanged
    {
        /// <summary>
        /// Templates for opening an existing transaction. String.Format puts the row's TransId into
        /// {0}, so an Invoice row with TransId 57 gives "qbw:invoice?MasterRecordNumber=57".
        /// LaunchEditSelectedTransCommandExecute then passes the result to
        /// OnExecuteQBCommandQBMoneyBar.
        /// </summary>
        private const string kQBCommandOpenInvoice = "qbw:invoice?MasterRecordNumber={0}";
        private const string kQBCommandOpenEstimate = "qbw:estimate?MasterRecordNumber={0}";
        private const string kQBCommandOpenReceivePayment = "qbw:recvpmts?MasterRecordNumber={0}";
        private const string kQBCommandOpenSalesOrder = "qbw:salesordermenu?MasterRecordNumber={0}";
        private const string kQBCommandOpenStatmentChange = "qbw:statement_charges?MasterRecordNumber={0}";
        private const string kQBCommandOpenStatmentChargeAndPrint = "qbw:statement_charges?MasterRecordNumber={0}&print=1";
        private const string kQBCommandOpenCreditMemo = "qbw:creditmemo?MasterRecordNumber={0}";
        private const string kQBCommandOpenSalesReceipt = "qbw:cashsale?MasterRecordNumber={0}";
        private const string kQBCommandOpenGeneralJournal = "qbw:genjrnl?MasterRecordNumber={0}";

        /// <summary>
        /// Command strings without a record number. The Launch...FormCommand methods pass them to
        /// OnExecuteQBCommandQBMoneyBar to open a blank form of each kind.
        /// </summary>
        private const string kQBCommandNewInvoice = "qbw:invoice";
        private const string kQBCommandNewEstimate = "qbw:estimate";
        private const string kQBCommandNewReceivePayment = "qbw:recvpmts";
        private const string kQBCommandNewSalesOrder = "qbw:salesordermenu";
        private const string kQBCommandNewStatmentChange = "qbw:statement_charges";
        private const string kQBCommandNewCreditMemo = "qbw:creditmemo";
        private const string kQBCommandNewSalesReceipt = "qbw:cashsale";
        

        /// <summary>
        /// Menu command names for the history and journal context-menu commands. Each is passed to
        /// OnExecuteAppCommandMoneybarBar together with the selected row's type text and TransId.
        /// </summary>
        private const string kQBMenuCmdTxnHistory = "TransHistory";
        private const string kQBMenuCmdTxnJrnl = "TransJournal";

        /// <summary>
        /// Bill and purchase order versions of the templates above. The New strings back
        /// LaunchNewBillForm and LaunchNewPurchaseOrderForm. The Open strings are filled in when a
        /// highlighted Bill or Purchase Order row is edited.
        /// </summary>
        private const string kQBCommandNewBill = "qbw:bill";
        private const string kQBCommandOpenBill = "qbw:bill?MasterRecordNumber={0}";

        private const string kQBCommandNewPurchaseOrder = "qbw:purchord";
        private const string kQBCommandOpenPurchaseOrder = "qbw:purchord?MasterRecordNumber={0}";

        /// <summary>
        /// GetHapID returns this value unchanged.
        /// </summary>
        private const string kHapId = "HAP_INCOME_TRACKER";

        /// <summary>
        /// Holds the repository singleton taken at construction and exposed through DataRepository.
        /// All other code here reaches the repository through
        /// QBExpenseTrackerDataRepository.Instance, so assigning another repository to this field
        /// does not redirect those calls.
        /// </summary>
        public QBExpenseTrackerDataRepository _dataRepository = QBExpenseTrackerDataRepository.Instance;
        /// <summary>
        /// Backing field of selectedItem. Its setter also recomputes the context-menu visibility
        /// strings.
        /// </summary>
        QBAllIncomeTransactionEntity _selctedItem = null;

        /// <summary>
        /// Backing lists for the status, type and date combo boxes. The constructor creates them
        /// once. After that, SetStatus, SetType and SetDateType only clear and refill them, so
        /// bound controls keep the same collection instances.
        /// </summary>
        ObservableCollection<string> TxnStatus = null;
        ObservableCollection<string> TxnType = null;
        ObservableCollection<string> DateType = null;
        /// <summary>
        /// Last status text from the status combo. It is set through QBSelectedProperty, whose
        /// setter re-runs ChangeTxnStatus.
        /// </summary>
        string SelectedProperty { get; set; }
        /// <summary>
        /// Position in the status list. SetStatus sets it back to 0, the first status, each time it
        /// rebuilds the list.
        /// </summary>
        int _selectedindex = 0;
        /// <summary>
        /// Last type text from the type combo. It is set through SelectedItemType, which re-runs
        /// ChangeSelectedType.
        /// </summary>
        string SelectedType { get; set; }
        /// <summary>
        /// Visibility strings for context-menu entries, holding "Visible", "Collapsed" or "Hidden".
        /// The selectedItem accessors and HideBatchEstimateOption write them, and the matching
        /// public properties at the end of the class read them.
        /// </summary>
        string ConvertToBillsCtxtMenuStat;
        string ReceivePayCtxtMenuStat;
        string PayBillCtxtMenuStat;
        string _batchPrintSOVisibility;
        string UpdateStatusCtxtMenuStat;
        string BatchEstimateCtxtMenuStat;
        string EmailStatementChargesCtxtMenuVisibility;
        /// <summary>
        /// Positions in the type and date lists. SetType and SetDateType set them to 0 when they
        /// rebuild their lists.
        /// </summary>
        int _indexforselectedtype = 0;
        int _indexforSelectedDateType = 0;
        /// <summary>
        /// Grid column visibility flags. ShowHideColumns writes them from the current view.
        /// </summary>
        bool _Isduedatevisible;
        bool _Ismemovisible;
        bool _Isagingvisible;
        bool _Isphonenumbervisible;
        /// <summary>
        /// Enable flags for the batch print menu entries. EnableBatchPrintItems computes them from
        /// the Present flags below and from the current view.
        /// </summary>
        bool _isBatchPrintInvoicesEnabled;
        bool _isMarkAsInactiveEnabled;
        bool _isBatchPrintCreditMemosEnabled;
        bool _isBatchPrintSalesReceiptEnabled;
        bool _isBatchPrintSalesOrderEnabled;
        /// <summary>
        /// Each flag is set by BatchPrintMenuSelection when at least one selected row of that kind
        /// exists. EnableBatchPrintItems reads them, so BatchPrintMenuSelection must run first,
        /// which it does by calling it at its end.
        /// </summary>
        public bool isBatchPrintInvoicesPresent = false;
        public bool isBatchPrintCreditMemosPresent = false;
        public bool isBatchPrintSalesReceiptPresent = false;
        public bool isBatchPrintSalesOrderPresent = false;
        private string _daterange;
        string _salesOrderVisibility;
        /// <summary>
        /// Read once in the constructor from ProxyToQb. ChangeSelectedType and ChangeTxnStatus use
        /// them to decide which filter a type index stands for. The selectedItem setter uses
        /// IsSOEnabled to decide whether an Estimate row offers Pay Bill.
        /// </summary>
        bool IsSOEnabled;
        bool IsEstEnabled;
        string _estimatesVisibility;
        string _unbilledLabelVisibility;
        bool _isBatchEmailEnabled;
        bool _isInduvidualPrintEnabled;
        bool _isInduvidualEmailEnabled;
        /// <summary>
        /// The SelectedComboItem getter overwrites this with "Select" on every read.
        /// </summary>
        public string _selectedComboItem;
        /// <summary>
        /// State of the show-all button. HideShowAllButton, SearchString and the view loaders set
        /// it.
        /// </summary>
        bool _isShowAllButtonVisible;
        bool _isShowAllButtonClicked;
        bool _isUnAppliedPaymentVisible;
        bool _isOpenBalanceVisible;
        bool _isTypeUnAppliedPaymentVisible;
        bool _isTypePaymentVisible;
        string _selectedComboItemBatchAction;
        string _selectedComboItemManagedTransaction;
        /// <summary>
        /// Open state of the two drop-down menus. Opening the batch menu recounts the selected rows
        /// before the entries are shown.
        /// </summary>
        bool _batchActionMenuItemDropDownOpen;
        bool _managedTransactionMenuDropDownOpen;
        
        /// <summary>
        /// Header texts chosen by country in the constructor. CreditMemoHeader also serves as the
        /// label that both menu setters compare against for credit memos.
        /// </summary>
        string _agingHeader;
        string _creditMemoHeader;

        /// <summary>
        /// List returned as is by QBExpenseTrackerList.
        /// </summary>
        private List<string> _QBExpenseTrackerList = new List<string>();
        /// <summary>
        /// Gateway for calls into the host application. The constructor makes this one instance,
        /// while BatchEmailCommand builds a separate proxy of its own.
        /// </summary>
        ProxyToQb _proxyToQb;
        /// <summary>
        /// Last raw XML assigned to AllCustomerNameXML and AddUpdateDeleteCustomerXml.
        /// </summary>
        string _allCustomerNameXML;
        string _addUpdateDeleteCustomerNameXML;
        /// <summary>
        /// Created lazily by Instance. The constructor is public, so other instances can also exist
        /// beside this one.
        /// </summary>
        public static QBExpenseTrackerViewModal _instance;
        /// <summary>
        /// Last raw XML assigned to MoneyBarXML.
        /// </summary>
        string _QBExpenseTrackerXML;
        string _customerText;
        /// <summary>
        /// Row index of the data grid and index in the customer combo. SetDataGridIndex and
        /// SetCustomerComboBoxIndex set them back to 0, which is the first row and the "All"
        /// customer entry.
        /// </summary>
        int _indexForSelectedTrans = 0;
        int _indexForSelectedCus = 0;

        /// <summary>
        /// Reads host feature flags, turns them into visibility strings, puts the repository into
        /// the all-transactions view with no date filter, fills the combo lists and logs a load
        /// event. CurrentView and dateFilter are set before SetStatus, SetType, SetDateType,
        /// SetDateRange and ShowHideColumns run, because each of those reads them.
        /// </summary>
        public QBExpenseTrackerViewModal()
        {
            // Created first, because every feature flag and country check below queries it.
            _proxyToQb = new ProxyToQb();
            // Fixed counter texts. The class never changes them afterwards and raises no change
            // event for them.
            NumberOfUnbilledTimeCosts = "0 UNBILLED ITEMS";
            UnbilledTimeCostsContent = "0";
            

            // The visibility strings rely on WPF converting "Visible", "Collapsed" and "Hidden"
            // into Visibility values. Collapsed gives up the element's layout space; Hidden keeps
            // it.
            IsSOEnabled = _proxyToQb.IsSalesOrderEnabled();
            if (IsSOEnabled)
            {
                IsSalesOrderEnabled = "Visible";
            }
            else
            {
                IsSalesOrderEnabled = "Collapsed";
            }

            // Same pattern for estimates. IsEstEnabled is kept alongside IsSOEnabled because the
            // type index mapping later depends on both.
            IsEstEnabled = _proxyToQb.GetIsEstimatingEnabled();
            if (IsEstEnabled)
            {
                IsEstimatesEnabled = "Visible";
            }
            else
            {
                IsEstimatesEnabled = "Collapsed";
            }

            // The combined sales order and estimate element is collapsed only when both features
            // are off. If either feature is on, the element shows.
            if (IsEstEnabled == false && IsSOEnabled == false)
            {
                IsSOAndEstCollapsed = "Collapsed";
            }
            else
            {
                IsSOAndEstCollapsed = "Visible";
            }
            // Multi-user mode uses "Hidden" rather than "Collapsed", so the element keeps its
            // space even when it is not shown.
            if (_proxyToQb.IsMultiUserMode())
            {
                IsMultiUserMode = "Visible";
            }
            else
            {
                IsMultiUserMode = "Hidden";
            }
            
            // The lists must exist before the Set calls below, because those calls clear and fill
            // them.
            TxnStatus = new ObservableCollection<string>();
            TxnType = new ObservableCollection<string>();
            DateType = new ObservableCollection<string>();
            // The repository starts in the all-transactions view with no date filter. That makes
            // SetDateRange below produce an empty range text.
            QBExpenseTrackerDataRepository.Instance.CurrentView = ExpenseTrackerView.ExpenseTracker_AllTransaction;
            QBExpenseTrackerDataRepository.Instance.dateFilter = DateFilter.Filter_By_All;
            // SetStatus runs while IndexForSelectedType is still 0, so the status list is All,
            // Open, Overdue, Paid. SetDateType resets the date index to 0. Its setter then calls
            // SetDateFilter(0, "") because no customer is chosen yet, and also refreshes the range
            // and the button.
            SetStatus();
            SetType();
            SetDateType();
            SetDateRange();
            ShowHideColumns();
            SetDataGridIndex();
            // Both indexes start at 0: the first grid row and the "All" customer.
            SetCustomerComboBoxIndex();

            // UK company files use "AGEING" and "Credit Notes/Refunds". The credit label then also
            // becomes the menu text that SelectedComboItemBatchAction and
            // SelectedComboItemManagedTransaction compare against.
            if (_proxyToQb.IsCountryUK())
            {
                AgingHeader = "AGEING";
                CreditMemoHeader = "Credit Notes/Refunds";
            }
            else
            {
                AgingHeader = "AGING";
                CreditMemoHeader = "Credit Memos/Refunds";
            }

            // Starts hidden because no filter differs from its default yet.
            Isshowallbuttonvisible = false;
            Tracking.TrackEvent(Constant.TrackingCode.IncomeTracker_Loaded);
        }


        public QBExpenseTrackerDataRepository DataRepository
        {
            // Plain accessors. Repository calls elsewhere in the class do not go through this
            // property.
            get { return _dataRepository; }

            set { _dataRepository = value; }
        }

        /// <summary>
        /// Selected entry of the customer combo. The entry is stored in the repository, not in this
        /// class, so every instance sees the same choice. Assigning it re-applies the customer
        /// filter right away.
        /// </summary>
        public QBAllCustomerNameEntity SearchString
        {
            get { return QBExpenseTrackerDataRepository.Instance.CustomerSearch; }
            set
            {
                // Null is ignored, so the stored customer can never be cleared through this
                // setter.
                if (value == null)
                {
                    return;
                }
                var data = value;
                QBExpenseTrackerDataRepository.Instance.CustomerSearch = data;
                if (data != null)
                {
                    // For entries with Sublevel above 0, CustomerName is overwritten with
                    // CustomerFullName before the change is announced. That changes the shared
                    // entity in the customer list.
                    if (data.Sublevel > 0)
                    {
                        data.CustomerName = data.CustomerFullName;
                    }
                }

                OnPropertyChanged("SearchString");

                // There are three outcomes. A real customer filters to that customer. The "All"
                // entry at index 0, with the button hidden, reloads the whole all-transactions
                // view. "All" while the button is visible re-applies the remaining filters. A
                // non-zero index with an empty full name matches none of these and only resets the
                // grid row.
                try
                {
                    if (IsCustomerFilterApplied())
                    {
                        // The button is made visible before filtering. A later return to "All"
                        // therefore takes the re-apply branch rather than the full reload.
                        Isshowallbuttonvisible = true;
                        QBExpenseTrackerDataRepository.Instance.SearchCustomer(data.CustomerFullName);
                        QBExpenseTrackerDataRepository.Instance.ApplyFilterCriteria(true);
                        // The filter is applied first and the grid collection refreshed second.
                        // This order repeats wherever a filter changes in this class.
                        QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
                    }
                    else if (IndexForSelectedCus == 0 && !Isshowallbuttonvisible)
                    {
                        
                        // ShowAllTransaction switches to the all-transactions view, reloads its
                        // data and rebuilds every combo list. As a result, the type, status and
                        // date choices also go back to their first entries.
                        ShowAllTransaction();
                    }
                    else if (IndexForSelectedCus == 0 && Isshowallbuttonvisible)
                    {
                        // Here "All" drops only the customer part. ApplyFilterCriteria runs again
                        // with the type, status and date filters still in place.
                        QBExpenseTrackerDataRepository.Instance.ApplyFilterCriteria(true);
                        QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
                    }
                    // After any refilter, the grid selection returns to the first row.
                    SetDataGridIndex();
                    if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                    {
                        // Only in the all-transactions view is the button recomputed from the four
                        // indexes. Other views keep the state set when they were opened.
                        HideShowAllButton();
                    }
                }
                catch (Exception ex)
                {
                    // Failures are traced and swallowed. The new customer stays stored in the
                    // repository even if filtering failed.
                    TraceMessage.Error("Exception caught in Customer Search: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// The highlighted grid row. Both accessors set the context-menu strings. When no row is
        /// held, even reading the getter resets the strings and raises change events.
        /// </summary>
        public QBAllIncomeTransactionEntity selectedItem
        {
            get
            {
                
                if (_selctedItem == null)
                {
                    ConvertToBillsSelected = "Collapsed";
                    PayBillSelected = "Collapsed";
                    UpdateStatusSelected = "Collapsed";
                    ReceivePaymentSelected = "Collapsed";
                    EmailStatementChargesVisibility = "Visible";
                    IsInduvidualPrintEnabled = false;
                    IsInduvidualEmailEnabled = false;
                }
                return _selctedItem;
            }
            set
            {
                _selctedItem = value;
                if (_selctedItem != null)
                {
                    // The row's type text decides the menu. Invoice offers Receive Payment.
                    // Estimate offers convert and status update, plus Pay Bill only with sales
                    // orders enabled. Sales Order offers convert. Stmt Charge and General Journal
                    // collapse the email statement entry. Any other type text leaves every string
                    // as it was for the previous row.
                    if (_selctedItem.Type == "Invoice")
                    {
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;
                        ConvertToBillsSelected = "Collapsed";
                        EmailStatementChargesVisibility = "Visible";
                        ReceivePaymentSelected = "Visible";
                        PayBillSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";
                    }
                    else if (_selctedItem.Type == "Estimate")
                    {
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;
                        ConvertToBillsSelected = "Visible";
                        EmailStatementChargesVisibility = "Visible";
                        UpdateStatusSelected = "Visible";
                        ReceivePaymentSelected = "Collapsed";
                        if (IsSOEnabled)
                        {
                            PayBillSelected = "Visible";
                        }
                        else
                        {
                            PayBillSelected = "Collapsed";
                        }
                    }
                    else if (_selctedItem.Type == "Stmt Charge" || _selctedItem.Type == GetNameTxnTypeEnum(txnTypeAsEnum.GeneralJournal))
                    {
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;
                        EmailStatementChargesVisibility = "Collapsed";
                        ReceivePaymentSelected = "Collapsed";
                        ConvertToBillsSelected = "Collapsed";
                        PayBillSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";
                    }
                    else if (_selctedItem.Type == "Sales Receipt" || _selctedItem.Type == "Payment" || _selctedItem.Type == "Credit Memo" || _selctedItem.Type == "Credit Note")
                    {
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;
                        EmailStatementChargesVisibility = "Visible";
                        ReceivePaymentSelected = "Collapsed";
                        ConvertToBillsSelected = "Collapsed";
                        PayBillSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";
                    }
                    else if (_selctedItem.Type == "Sales Order")
                    {
                        IsInduvidualPrintEnabled = true;
                        IsInduvidualEmailEnabled = true;
                        EmailStatementChargesVisibility = "Visible";
                        ReceivePaymentSelected = "Collapsed";
                        ConvertToBillsSelected = "Visible";
                        PayBillSelected = "Collapsed";
                        UpdateStatusSelected = "Collapsed";
                    }
                }
                else
                {
                    ConvertToBillsSelected = "Collapsed";
                    PayBillSelected = "Collapsed";
                    UpdateStatusSelected = "Collapsed";
                    ReceivePaymentSelected = "Collapsed";
                    EmailStatementChargesVisibility = "Visible";
                    IsInduvidualPrintEnabled = false;
                    IsInduvidualEmailEnabled = false;
                }
                // Raised after all menu strings are updated, so bindings that react to the new row
                // see consistent menu state.
                OnPropertyChanged("selectedItem");
            }
        }

        public List<string> QBExpenseTrackerList
        {
            get
            {
                return _QBExpenseTrackerList;
            }
        }

        /// <summary>
        /// Lazily created shared instance. It is built on the first read, and the constructor's
        /// queries to the host run at that moment.
        /// </summary>
        public static QBExpenseTrackerViewModal Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new QBExpenseTrackerViewModal();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Pass-through to the repository's customer list. Its first entry is the "All" placeholder
        /// added by AllCustomerNameXML, which is why customer index 0 means no customer filter.
        /// </summary>
        public ObservableCollection<QBAllCustomerNameEntity> QBAllCsutomerDatacollection
        {
            get
            {
                return QBExpenseTrackerDataRepository.Instance.QBAllCustomerNameEntityList;

            }
            set
            {
                QBExpenseTrackerDataRepository.Instance.QBAllCustomerNameEntityList = value;
            }
        }

        /// <summary>
        /// Text of the customer combo's editable part. It is only stored and announced; filtering
        /// runs through SearchString.
        /// </summary>
        public string Cutomercombotext
        {
            get
            {
                return _customerText;

            }
            set
            {
                _customerText = value;
                OnPropertyChanged("Cutomercombotext");
            }
        }

        /// <summary>
        /// Grid row index bound to the view. SetDataGridIndex moves it back to the first row after
        /// every refilter.
        /// </summary>
        public int IndexForSelectedTrans
        {
            get
            {
                return _indexForSelectedTrans;
            }
            set
            {
                _indexForSelectedTrans = value;
                OnPropertyChanged("IndexForSelectedTrans");
            }
        }

        public int IndexForSelectedCus
        {
            get
            {
                return _indexForSelectedCus;
            }
            set
            {
                //when no customers are present in the dropdown, index for the dropdown should not be -1, has to be 0 for proper highlighting
                if(value == -1)
                {
                    value = 0;
                }
                _indexForSelectedCus = value;
                OnPropertyChanged("IndexForSelectedCus");
            }
        }

        public string GetHapID()
        {
            return kHapId;
        }

        /// <summary>
        /// Grid source, stored in the repository. The filter methods refresh this same collection.
        /// </summary>
        public ObservableCollection<QBAllIncomeTransactionEntity> QBAllIncomeTransactionEntityList
        {
            get
            {
                return QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCol;
            }
            set
            {
                QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCol = value;
            }
        }

        /// <summary>
        /// Replacing the whole collection raises a change event. The Set methods instead change the
        /// existing collection in place.
        /// </summary>
        public ObservableCollection<string> QBTxnStatus
        {
            get
            {
                return TxnStatus;
            }
            set
            {
                TxnStatus = value;
                OnPropertyChanged("QBTxnStatus");
            }
        }

        public ObservableCollection<string> QBTxnType
        {
            get
            {
                return TxnType;
            }
            set
            {
                TxnType = value;
                OnPropertyChanged("QBTxnType");
            }
        }

        public ObservableCollection<string> QBDateType
        {
            get
            {
                return DateType;
            }
            set
            {
                DateType = value;
                OnPropertyChanged("QBDateType");
            }
        }

        /// <summary>
        /// Status combo text. A null value is ignored and does not recompute the filter. Any other
        /// value re-runs ChangeTxnStatus, which works from SelectedIndex rather than from this
        /// text.
        /// </summary>
        public string QBSelectedProperty
        {
            get
            {
                return SelectedProperty;
            }
            set
            {
                if (value != null)
                {
                    SelectedProperty = value;
                    
                        ChangeTxnStatus();

                    OnPropertyChanged("QBSelectedProperty");

                }
            }
        }

        
        /// <summary>
        /// Type combo text. Non-null values re-run ChangeSelectedType, which maps
        /// IndexForSelectedType, not this text, to a filter.
        /// </summary>
        public string SelectedItemType
        {
            get
            {
                return SelectedType;
            }
            set
            {
                if (value != null)
                {
                    SelectedType = value;
                    ChangeSelectedType();
                    OnPropertyChanged("SelectedItemType");
                }
            }
        }

        /// <summary>
        /// Text shown for the active date range, filled by SetDateRange. Null is ignored and keeps
        /// the previous text.
        /// </summary>
        public string DateRange
        {
            get
            {
                return _daterange;
            }
            set
            {
                if (value != null)
                {
                    _daterange = value;

                    OnPropertyChanged("DateRange");
                }
            }
        }

        /// <summary>
        /// Reads the paging start index from the repository's view collection. The setter only
        /// raises a change event so that bindings read the index again.
        /// </summary>
        public int DisplayRange
        {
            get
            {
                return QBExpenseTrackerDataRepository.Instance.TransactionViewCollectionObject.StartIndex;
            }
            set
            {
                OnPropertyChanged("DisplayRange");
            }
        }

        public bool Isduedatevisible
        {
            get { return _Isduedatevisible; }
            set
            {
                _Isduedatevisible = value;
                OnPropertyChanged("Isduedatevisible");
            }
        }

        public bool Ismemovisible
        {
            get { return _Ismemovisible; }
            set
            {
                _Ismemovisible = value;
                OnPropertyChanged("Ismemovisible");
            }
        }

        public bool Isshowallbuttonvisible
        {
            get { return _isShowAllButtonVisible; }
            set
            {
                _isShowAllButtonVisible = value;
                OnPropertyChanged("Isshowallbuttonvisible");
            }
        }

        public bool IsShowAllButtonClicked
        {
            get { return _isShowAllButtonClicked; }
            set
            {
                _isShowAllButtonClicked = value;
                OnPropertyChanged("IsShowAllButtonClicked");
            }
        }

        public string AgingHeader
        {
            get { return _agingHeader; }
            set
            {
                _agingHeader = value;
                OnPropertyChanged("AgingHeader");
            }
        }

        public string CreditMemoHeader
        {
            get { return _creditMemoHeader; }
            set
            {
                _creditMemoHeader = value;
                OnPropertyChanged("CreditMemoHeader");
            }
        }

        /// <summary>
        /// Row action menu. The getter always returns "Select", so the combo shows its prompt again
        /// after each choice. The setter runs the action matching the label; unknown labels run no
        /// action.
        /// </summary>
        public string SelectedComboItem
        {
            get
            {
                _selectedComboItem = "Select";
                return _selectedComboItem;
            }

            set
            {
                // Labels are compared as exact strings, so a change to the menu text in the view
                // needs a matching change here.
                if (value == "Convert to Bill")
                {
                    CreateBillCommand();
                }
                else if (value == "Pay Bill")
                {
                    ConvertToPayBillCommand();
                }
                else if (value == "Mark as Closed")
                {
                    MarkPOAsClosedComand();
                }
                else if (value == "Copy PO" || value == "Copy Bill")
                {
                    // Copy PO and Copy Bill both go to DuplicateTransaction, which itself checks
                    // that the row is a Bill or Purchase Order.
                    DuplicateTransaction();
                }
                else if (value == "Print Row")
                {
                    IndividualPrintCommand();
                }
                else if (value == "Email Row")
                {
                    IndividualEmailCommand();
                }
                // Called after every label, whether it matched or not, so the row refreshes its
                // action items after any menu use.
                selectedItem.NotifyActionItemsOnSelectionChanged();
            }
        }

        public bool Isagingvisible
        {
            get { return _Isagingvisible; }
            set
            {
                _Isagingvisible = value;
                OnPropertyChanged("Isagingvisible");
            }
        }

        public bool Isphonenumbervisible
        {
            get { return _Isphonenumbervisible; }
            set
            {
                _Isphonenumbervisible = value;
                OnPropertyChanged("Isphonenumbervisible");
            }
        }

        public bool IsInduvidualPrintEnabled
        {
            get { return _isInduvidualPrintEnabled; }
            set
            {
                _isInduvidualPrintEnabled = value;
                OnPropertyChanged("IsInduvidualPrintEnabled");
            }
        }

        public bool IsUnAppliedPaymentVisible
        {
            get { return _isUnAppliedPaymentVisible; }
            set
            {
                _isUnAppliedPaymentVisible = value;
                OnPropertyChanged("IsUnAppliedPaymentVisible");
            }
        }

        public bool IsOpenBalanceVisible
        {
            get { return _isOpenBalanceVisible; }
            set
            {
                _isOpenBalanceVisible = value;
                OnPropertyChanged("IsOpenBalanceVisible");
            }
        }

        public string BatchPrintSOVisibility
        {
            get { return _batchPrintSOVisibility; }
            set
            {
                _batchPrintSOVisibility = value;
                OnPropertyChanged("BatchPrintSOVisibility");
            }
        }

        public bool IsInduvidualEmailEnabled
        {
            get { return _isInduvidualEmailEnabled; }
            set
            {
                _isInduvidualEmailEnabled = value;
                OnPropertyChanged("IsInduvidualEmailEnabled");
            }
        }

        public bool IsBatchPrintInvoicesEnabled
        {
            get { return _isBatchPrintInvoicesEnabled; }
            set
            {
                _isBatchPrintInvoicesEnabled = value;
                OnPropertyChanged("IsBatchPrintInvoicesEnabled");
            }
        }

        public bool IsBatchEmailEnabled
        {
            get { return _isBatchEmailEnabled; }
            set
            {
                _isBatchEmailEnabled = value;
                OnPropertyChanged("IsBatchEmailEnabled");
            }
        }

        public bool IsBatchPrintCreditMemosEnabled
        {
            get { return _isBatchPrintCreditMemosEnabled; }
            set
            {
                _isBatchPrintCreditMemosEnabled = value;
                OnPropertyChanged("IsBatchPrintCreditMemosEnabled");
            }
        }

        public bool IsBatchPrintSalesReceiptEnabled
        {
            get { return _isBatchPrintSalesReceiptEnabled; }
            set
            {
                _isBatchPrintSalesReceiptEnabled = value;
                OnPropertyChanged("IsBatchPrintSalesReceiptEnabled");
            }
        }

        public bool IsBatchPrintSalesOrderEnabled
        {
            get { return _isBatchPrintSalesOrderEnabled; }
            set
            {
                _isBatchPrintSalesOrderEnabled = value;
                OnPropertyChanged("IsBatchPrintSalesOrderEnabled");
            }
        }

        /// <summary>
        /// Constant texts. These getters return literals and no field backs them.
        /// </summary>
        public string NumberOfUnbilleditems
        {
            get
            {
                return "0 UNBILLED ITEMS";
            }
        }

        public bool IsMarkAsInactiveEnabled
        {
            get { return _isMarkAsInactiveEnabled; }
            set
            {
                _isMarkAsInactiveEnabled = value;
                OnPropertyChanged("IsMarkAsInactiveEnabled");
            }
        }

        public string UnbilledContent
        {
            get
            {
                return "0";
            }
        }

        public bool IsTypePaymentsVisible
        {
            get { return _isTypePaymentVisible; }
            set
            {
                _isTypePaymentVisible = value;
                OnPropertyChanged("IsTypePaymentsVisible");
            }
        }

        public bool IsTypeUnAppliedPaymentVisible
        {
            get { return _isTypeUnAppliedPaymentVisible; }
            set
            {
                _isTypeUnAppliedPaymentVisible = value;
                OnPropertyChanged("IsTypeUnAppliedPaymentVisible");
            }
        }

        /// <summary>
        /// A -1 is stored but raises no change event. Reading SelectedIndex afterwards returns -1
        /// until SetStatus sets it to 0.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedindex;
            }
            set
            {
                _selectedindex = value;
                if (value == -1)
                {
                    return;
                }
                OnPropertyChanged("SelectedIndex");
            }
        }
        /// <summary>
        /// Same pattern as SelectedIndex. Setting this index only raises a change event;
        /// ChangeSelectedType runs from the SelectedItemType text setter instead.
        /// </summary>
        public int IndexForSelectedType
        {
            get
            {
                return _indexforselectedtype;
            }
            set
            {
                _indexforselectedtype = value;
                if (value == -1)
                {
                    return;
                }
                OnPropertyChanged("IndexForSelectedType");
            }
        }

        /// <summary>
        /// Setting the date index applies the date filter at once. The show-all button, the range
        /// text and the grid row are then refreshed. SetDateType starts all of this whenever it
        /// resets the index to 0.
        /// </summary>
        public int IndexForSelectedDateType
        {
            get
            {
                return _indexforSelectedDateType;
            }
            set
            {
                _indexforSelectedDateType = value;
                // A -1 is stored but skips filtering and notification, so the date filter in the
                // repository stays as it was.
                if (value == -1)
                {
                    return;
                }

                // Index 0 is the "All" customer entry, so it counts as no customer even when
                // SearchString still holds one. The name is then passed as an empty string.
                if (SearchString != null && IndexForSelectedCus != 0)
                {
                    QBExpenseTrackerDataRepository.Instance.SetDateFilter(value, SearchString.CustomerFullName);
                }
                else
                {
                    QBExpenseTrackerDataRepository.Instance.SetDateFilter(value, "");
                }
                
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    HideShowAllButton();
                }
                // The range is refreshed after SetDateFilter, so GetFromDate and GetToDate report
                // the newly chosen period.
                SetDateRange();
                SetDataGridIndex();
                OnPropertyChanged("IndexForSelectedDateType");
            }
        }

        /// <summary>
        /// True only when a customer entry with a non-empty full name is held and the combo is not
        /// on the "All" entry at index 0.
        /// </summary>
        private bool IsCustomerFilterApplied()
        {
            return (SearchString != null && !string.IsNullOrEmpty(SearchString.CustomerFullName)) && (IndexForSelectedCus != 0);
            
        }
        /// <summary>
        /// The button shows whenever any of the type, date, status or customer indexes differs from
        /// 0. For example, status 2 with everything else at 0 shows it.
        /// </summary>
        public void HideShowAllButton()
        {
            if (IndexForSelectedType == 0 && IndexForSelectedDateType == 0 && SelectedIndex == 0 && IndexForSelectedCus == 0)
            {
                Isshowallbuttonvisible = false;
            }
            else
            {
                Isshowallbuttonvisible = true;
            }
        }

        /// <summary>
        /// Maps the type index, within CurrentView, to a repository filterValue and then re-applies
        /// the filters. The same index means different types in different views. In the
        /// all-transactions branch, each enabled feature among estimates and sales orders moves
        /// later types down one slot: index 4 is statement charges with both on, credit memos with
        /// one, and unapplied payments with none.
        /// </summary>
        public void ChangeSelectedType()
        {
            // SetStatus runs first so the status list matches the new type and SelectedIndex is
            // back at 0 before the filter is chosen.
            SetStatus();
            // This is checked against the previous filter. When it was receive payments or sales
            // receipts, SetDateType resets the date index and calls SetDateFilter(0, ...) while
            // that filter is still set. The date list itself is rebuilt later, at the
            // Filter_By_30days check.
            if (QBExpenseTrackerDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT
                || QBExpenseTrackerDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_SALESRECEIPT)
            {
                SetDateType();
            }
            // Index 0 means "All" in every view list, so each view gets its own catch-all filter.
            // Views without a branch keep the previous filterValue.
            if (IndexForSelectedType == 0)
            {
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Paid)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_PAID_INVOICE;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Overdueinvoice)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_PaidBills)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_PAID_BILLS;
                }
            }
            else if (IndexForSelectedType == 1)
            {
                // Index 1 is Bills in the all-transactions view, Received Payments in the paid
                // view, Invoices in the invoice views, and Bill Pmt-Check in the paid bills view.
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_BILLS;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Paid)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Overdueinvoice)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_PaidBills)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_PAID_BILLS_CHECK;
                }
            }
            else if (IndexForSelectedType == 2)
            {
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_PURCHASE_ORDERS;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Paid)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Overdueinvoice)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_PaidBills)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_PAID_BILLS_CCARD;
                }
            }
            else if (IndexForSelectedType == 3)
            {
                // From index 3 on, the all-transactions mapping depends on both feature flags. The
                // invoice and overdue views map by their fixed list order.
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    if (IsEstEnabled == true && IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                    }
                    else if (IsEstEnabled == true || IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                    }
                    else
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    }
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Overdueinvoice)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                }
            }
            else if (IndexForSelectedType == 4)
            {
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    if (IsEstEnabled == true && IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                    }
                    else if (IsEstEnabled == true || IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    }
                    else
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                    }
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                }
            }
            else if (IndexForSelectedType == 5)
            {
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    if (IsEstEnabled == true && IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    }
                    else if (IsEstEnabled == true || IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                    }
                    else
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                    }
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_GENJRNL;
                }
                // Types that may be receive payments or sales receipts rebuild the date list after
                // filterValue is set. SetDateType therefore sees the new filter and offers only
                // "Last 30 days" for them.
                SetDateType();
            }
            else if (IndexForSelectedType == 6)
            {
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    if (IsEstEnabled == true && IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                    }
                    else if (IsEstEnabled == true || IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                    }
                    else
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                    }
                }
                SetDateType();
            }
            if (IndexForSelectedType == 7)
            {
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    if (IsEstEnabled == true && IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT;
                    }
                    else if (IsEstEnabled == true || IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                    }
                    else
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_GENJRNL;
                    }
                }
                SetDateType();
            }
            else if (IndexForSelectedType == 8)
            {
                // Only the all-transactions view handles indexes 8 and 9. Every other view keeps
                // its previous filterValue for them.
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    if (IsEstEnabled == true && IsSOEnabled == true)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_SALESRECEIPT;
                    }
                    else
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_GENJRNL;
                    }
                    SetDateType();
                }
            }
            else if (IndexForSelectedType == 9)
            {
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_GENJRNL;
                    SetDateType();
                }
            }

            // Columns follow the view. The filter is then applied and the grid reloaded, and the
            // grid row returns to 0 afterwards.
            ShowHideColumns();
            QBExpenseTrackerDataRepository.Instance.ApplyFilterCriteria(true);
            QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
            SetDataGridIndex();
            // If the date filter is still the 30-day one, the date list is rebuilt now that the
            // new filterValue is set. A filter other than receive payments or sales receipts then
            // gets the full list back outside the paid view. Rebuilding resets the date index and
            // so re-runs SetDateFilter(0, ...).
            if (QBExpenseTrackerDataRepository.Instance.dateFilter == DateFilter.Filter_By_30days)
            {
                SetDateType();
            }

            // The button check comes last, after SetStatus and SetDateType may have set their
            // indexes back to 0.
            if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
            {
                HideShowAllButton();
            }
        }

        /// <summary>
        /// Display label for each type value. These strings fill the type combo, and one is
        /// compared with row type text in selectedItem. The enum number is not the combo index: in
        /// the invoice view "Invoices" sits at index 1 although txnTypeAsEnum.Invoices is 3.
        /// Unlisted values give an empty string.
        /// </summary>
        public string GetNameTxnTypeEnum(txnTypeAsEnum type)
        {
            switch (type)
            {
                case txnTypeAsEnum.All: return "All";
                case txnTypeAsEnum.CreditMemosRefunds: return "Credit Memos/Refunds";
                case txnTypeAsEnum.CreditNotesRefunds: return "Credit Notes/Refunds";
                case txnTypeAsEnum.Estimates: return "Estimates";
                case txnTypeAsEnum.Invoices: return "Invoices";
                case txnTypeAsEnum.ReceivedPayments: return "Received Payments";
                case txnTypeAsEnum.SalesOrders: return "Sales Orders";
                case txnTypeAsEnum.SalesReceipts: return "Sales Receipts";
                case txnTypeAsEnum.StatementCharges: return "Statement Charges";
                case txnTypeAsEnum.UnappliedPayments: return "Unapplied Payments";
                case txnTypeAsEnum.GeneralJournal: return "General Journal";
                case txnTypeAsEnum.Bills: return "Bills";
                case txnTypeAsEnum.BillsPaidByCheck: return "Bill Pmt-Check";
                case txnTypeAsEnum.BillsPaidByCreditCard: return "Bill Pmt-CCard";
                case txnTypeAsEnum.PurchaseOrders: return "Purchase Order";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Menu labels for batch actions. SelectedComboItemBatchAction compares the chosen text
        /// against them. Unlisted values give an empty string.
        /// </summary>
        public string GetBatchActionOptions(BatchActionItems items)
        {
            switch (items)
            {
                case BatchActionItems.BatchActions: return "Batch Actions";
                case BatchActionItems.PrintSelected: return "Print Selected";
                case BatchActionItems.Invoices: return "Invoices";
                case BatchActionItems.SalesOrders: return "Sales Orders";
                case BatchActionItems.SalesReceipt: return "Sales Receipts";
                case BatchActionItems.CreditMemos: return "Credit Memos";
                case BatchActionItems.MarkAsInactive: return "Mark As Inactive";
                case BatchActionItems.ConsolidatedEmail: return "Batch Email";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Labels for the manage-transaction menu. SelectedComboItemManagedTransaction matches the
        /// chosen text against them. Unlisted values give an empty string.
        /// </summary>
        public string ManagedTransactionOptions(ManagedTransactionItems items)
        {
            switch (items)
            {
                case ManagedTransactionItems.ManageTransaction: return "Manage Transaction";
                case ManagedTransactionItems.CreateNew: return "Create New";
                case ManagedTransactionItems.Estimates: return "Estimates";
                case ManagedTransactionItems.Invoices: return "Invoices";
                case ManagedTransactionItems.SalesOrders: return "Sales Orders";
                case ManagedTransactionItems.SalesReceipt: return "Sales Receipts";
                case ManagedTransactionItems.StatementCharges: return "Statement Charges";
                case ManagedTransactionItems.ReceivePayments: return "Receive Payments";
                case ManagedTransactionItems.EditHighlightedRow: return "Edit Highlighted Row";
                case ManagedTransactionItems.PurchaseOrder: return "Purchase Order";
                case ManagedTransactionItems.Bill: return "Bill";
                default: return string.Empty;
            }
        }

        /// <summary>
        /// Opening the drop-down recounts the selected rows and recomputes which entries are
        /// enabled. Change events then follow for the estimate entry, the sales order print
        /// visibility, the selected text and the open state itself. Closing only raises those
        /// events.
        /// </summary>
        public bool BatchActionMenuDropDownOpen
        {
            get
            {
                return _batchActionMenuItemDropDownOpen;
            }
            set
            {
                _batchActionMenuItemDropDownOpen = value;
                if (_batchActionMenuItemDropDownOpen)
                {
                    // The command runs BatchPrintMenuSelection, which sets the Present flags,
                    // BatchPrintSOVisibility and the email and inactive flags before the menu
                    // shows.
                    BatchPrintMenuSelectionList.Execute(this);
                }
                // HideBatchEstimateOption writes the estimate field without an event. This
                // notification is what lets the menu see the current value.
                OnPropertyChanged("BatchEstimateEnable");
                OnPropertyChanged("BatchPrintSOVisibility");
                OnPropertyChanged("SelectedComboItemBatchAction");
                OnPropertyChanged("BatchActionMenuDropDownOpen");
            }
        }

        /// <summary>
        /// Announces EditHighlightedRow on every open or close, so the edit entry matches the
        /// current row selection.
        /// </summary>
        public bool ManagedTransactionMenuDropDownOpen
        {
            get
            {
                return _managedTransactionMenuDropDownOpen;
            }
            set
            {
                _managedTransactionMenuDropDownOpen = value;
                OnPropertyChanged("EditHighlightedRow");
                OnPropertyChanged("SelectedComboItemManagedTransaction");
                OnPropertyChanged("ManagedTransactionMenuDropDownOpen");
            }
        }

        /// <summary>
        /// Batch action menu. The getter always returns an empty string, so the combo shows no
        /// chosen entry after an action. Credit memos are matched by CreditMemoHeader, so the text
        /// must be "Credit Memos/Refunds" or, in UK files, "Credit Notes/Refunds". Unmatched text
        /// runs nothing but still raises the change event.
        /// </summary>
        public string SelectedComboItemBatchAction
        {
            get
            {
                return string.Empty;
            }

            set
            {
                _selectedComboItemBatchAction = value;
                // The value is already a string, so the cast only changes the variable type. Null
                // matches no label and runs no command.
                String selectedComboItemBatchActionString = value as string;
                if (GetBatchActionOptions(BatchActionItems.Invoices) == selectedComboItemBatchActionString)
                {
                    BatchPrintInvoices.Execute(this);
                }
                else if (GetBatchActionOptions(BatchActionItems.SalesOrders) == selectedComboItemBatchActionString)
                {
                    BatchPrintSalesOrders.Execute(this);
                }
                else if (GetBatchActionOptions(BatchActionItems.SalesReceipt) == selectedComboItemBatchActionString)
                {
                    BatchPrintSalesReceipt.Execute(this);
                }
                else if (CreditMemoHeader == selectedComboItemBatchActionString)
                {
                    BatchPrintCreditMemos.Execute(this);
                }
                else if (GetBatchActionOptions(BatchActionItems.MarkAsInactive) == selectedComboItemBatchActionString)
                {
                    BatchMarkAsInactive.Execute(this);
                }
                else if (GetBatchActionOptions(BatchActionItems.ConsolidatedEmail) == selectedComboItemBatchActionString)
                {
                    ConsolidatedEmail.Execute(this);
                }
                // The event makes the binding read the empty getter again, which clears the
                // displayed choice.
                NotifyPropertyChanged("SelectedComboItemBatchAction");  
            }
        }

        /// <summary>
        /// Create and edit menu, following the batch menu pattern: an empty getter, dispatch by
        /// label, and credit memos matched by CreditMemoHeader. Each match calls Execute on a newly
        /// built command.
        /// </summary>
        public string SelectedComboItemManagedTransaction
        {
            get
            {
                return string.Empty;
            }

            set
            {
                _selectedComboItemManagedTransaction = value;
                String selectedComboItemManagedTransaction = value as string;
                if (ManagedTransactionOptions(ManagedTransactionItems.Estimates) == selectedComboItemManagedTransaction)
                {
                    LaunchEstimateForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.SalesOrders) == selectedComboItemManagedTransaction)
                {
                    LaunchSalesOrderForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.Invoices) == selectedComboItemManagedTransaction)
                {
                    LaunchInvoiceForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.SalesReceipt) == selectedComboItemManagedTransaction)
                {
                    LaunchCashsaleForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.StatementCharges) == selectedComboItemManagedTransaction)
                {
                    LaunchStateChargesForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.ReceivePayments) == selectedComboItemManagedTransaction)
                {
                    LaunchApppayForm.Execute(this);
                }
                else if (CreditMemoHeader == selectedComboItemManagedTransaction)
                {
                    // The credit memo entry is matched by the country-dependent header, which is
                    // the same text the batch menu uses.
                    LaunchCreditmemoForm.Execute(this);
                }
                else if (ManagedTransactionOptions(ManagedTransactionItems.EditHighlightedRow) == selectedComboItemManagedTransaction)
                {
                    LaunchEditSelectedTrans.Execute(this);
                }
                else if(ManagedTransactionOptions(ManagedTransactionItems.Bill) == selectedComboItemManagedTransaction)
                {
                    LaunchNewBill.Execute(this);
                }
                else if(ManagedTransactionOptions(ManagedTransactionItems.PurchaseOrder) == selectedComboItemManagedTransaction)
                {
                    LaunchNewPurchaseOrder.Execute(this);
                }
                NotifyPropertyChanged("SelectedComboItemManagedTransaction");
            }
        }

        /// <summary>
        /// Maps the status index, together with view and type index, to a filterValue, then
        /// re-applies the filter. In the all-transactions view the statuses are All, Open, Overdue
        /// and Paid, so for Bills (type 1) index 0 gives all bills, 1 open bills, 2 overdue bills
        /// and 3 paid bills.
        /// </summary>
        public void ChangeTxnStatus()
        {

            if (SelectedIndex == 0)
            {

                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    if (IndexForSelectedType == 0)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
                    }
                    else if (IndexForSelectedType == 1)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_BILLS;
                    }
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
                {
                    if (IndexForSelectedType == 0)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK;
                    }
                    else if (IndexForSelectedType == 1)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICE;
                    }
                    else if (IndexForSelectedType == 2)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_STATEMENTCHARGES;
                    }
                    else if (IndexForSelectedType == 3)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_CREDITMEMO;
                    }
                    else if (IndexForSelectedType == 4)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_UNAPPLIEDPAYMENT;
                    }
                }
                else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_OpenBills)
                {
                    // Status 0 of the open bills view, which is "All", shows every open bill.
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_OPEN_BILLS;
                }
            }
            else if (SelectedIndex == 1)
            {
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
                {
                    if (IndexForSelectedType == 0)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                    }
                    else if (IndexForSelectedType == 1)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                    }
                    else if (IndexForSelectedType == 2)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                    }
                    else if (IndexForSelectedType == 3)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                    }
                }
                // The all-transactions overdue mappings move with the feature flags, as in
                // ChangeSelectedType. With both estimates and sales orders on, invoices are type
                // 3; with one of them on, invoices are type 2. Bills at type 1 are checked first.
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    if (IndexForSelectedType == 1)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OPEN_BILLS;
                    }
                    else if (IsEstEnabled == true && IsSOEnabled == true)
                    {
                        if (IndexForSelectedType == 3)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        else if (IndexForSelectedType == 4)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        else if (IndexForSelectedType == 5)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                    else if (IsEstEnabled == true || IsSOEnabled == true)
                    {
                        if (IndexForSelectedType == 2)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        else if (IndexForSelectedType == 3)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        else if (IndexForSelectedType == 4)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                    else
                    {
                        if (IndexForSelectedType == 1)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        if (IndexForSelectedType == 2)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        if (IndexForSelectedType == 3)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                }
                // The open bills view has its own mapping. Status 1 gives open bills and status 2
                // gives overdue bills, matching its All, Open, Overdue list.
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_OpenBills)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OPEN_BILLS;
                }
            }
            else if (SelectedIndex == 2)
            {
                // Status 2 is "Overdue" in the all-transactions list. Type 0 here gives every
                // overdue transaction.
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    if (IndexForSelectedType == 1)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_BILLS;
                    }
                    else if (IsEstEnabled == true && IsSOEnabled == true)
                    {
                        if (IndexForSelectedType == 0)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                        }
                        if (IndexForSelectedType == 3)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        if (IndexForSelectedType == 4)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        if (IndexForSelectedType == 5)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                    else if (IsEstEnabled == true || IsSOEnabled == true)
                    {
                        if (IndexForSelectedType == 0)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                        }
                        if (IndexForSelectedType == 2)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        if (IndexForSelectedType == 3)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        if (IndexForSelectedType == 4)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                    else
                    {
                        if (IndexForSelectedType == 0)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
                        }
                        if (IndexForSelectedType == 1)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_INVOICES;
                        }
                        if (IndexForSelectedType == 2)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_STATEMENTCHARGES;
                        }
                        if (IndexForSelectedType == 3)
                        {
                            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_CREDITMEMO;
                        }
                    }
                }
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_OpenBills)
                {
                    QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_BILLS;
                }
            }
            else if (SelectedIndex == 3)
            {
                // Status 3 is "Paid". Only Bills has a paid mapping in this view.
                if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
                {
                    if (IndexForSelectedType == 1)
                    {
                        QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_PAID_BILLS;
                    }
                }
                
            }

            // Filters are re-applied and the grid reloaded even when no branch changed
            // filterValue.
            QBExpenseTrackerDataRepository.Instance.ApplyFilterCriteria(true);
            QBExpenseTrackerDataRepository.Instance.RefreshAllTransactionCollection();
            SetDataGridIndex();
            if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
            {
                HideShowAllButton();
            }
        }

        /// <summary>
        /// Copies the event delegate to a local before the null check, so an unsubscribe between
        /// the check and the call cannot lead to a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Links to commands
        /// </summary>
        public ICommand BatchPrintMenuSelectionList
        {
            // Each command property builds a new DelegatedCommand on every read. The ones built
            // with MenuItemCommandCanExecute can only run while a row is selected.
            get { return new DelegatedCommand(BatchPrintMenuSelection); }
        }
        public ICommand BatchPrintInvoices
        {
            get { return new DelegatedCommand(BatchPrintCommandInvoices); }
        }
        public ICommand BatchPrintCreditMemos
        {
            get { return new DelegatedCommand(BatchPrintCommandCreditMemos); }
        }
        public ICommand BatchPrintSalesOrders
        {
            get { return new DelegatedCommand(BatchPrintCommandSalesOrder); }
        }

        public ICommand BatchPrintSalesReceipt
        {
            get { return new DelegatedCommand(BatchPrintCommandSalesReceipt); }
        }

        public ICommand CreateInvoice
        {
            // CreateInvoice and ConvertToBill both run CreateBillCommand, which acts only on
            // Purchase Order rows.
            get { return new DelegatedCommand(CreateBillCommand); }
        }
        public ICommand RecievePayment
        {
            // Converts the selected invoice into a received payment through the proxy.
            get { return new DelegatedCommand(RecievePayementCommand); }
        }

        public ICommand IndividualPrint
        {
            get { return new DelegatedCommand(IndividualPrintCommand); }
        }

        public ICommand IndividualEmail
        {
            get { return new DelegatedCommand(IndividualEmailCommand); }
        }

        public ICommand NewNotes
        {
            get { return new DelegatedCommand(NewNotesCommand); }
        }
        public ICommand Previous
        {
            // Paging is left to the repository. DisplayRange reports where the shown set starts.
            get { return new DelegatedCommand(PreviousCommand); }
        }
        public ICommand Next
        {
            get { return new DelegatedCommand(NextCommand); }
        }
        public ICommand BatchEmail
        {
            get { return new DelegatedCommand(BatchEmailCommand); }
        }
        public ICommand AllEstimateTxn
        {
            get { return new DelegatedCommand(GetAllEstimateTxn); }
        }
        public ICommand AllSalesOrderTxn
        {
            get { return new DelegatedCommand(GetSalesOrderTxn); }
        }
        public ICommand AllInvoiceTxn
        {
            get { return new DelegatedCommand(GetAllInvoiceTxn); }
        }
        public ICommand OverdueInvoices
        {
            get { return new DelegatedCommand(GetOverdueInvoices); }
        }
        public ICommand ConvertToBill
        {
            get { return new DelegatedCommand(CreateBillCommand); }
        }
        public ICommand ConvertToPayBill
        {
            get { return new DelegatedCommand(ConvertToPayBillCommand); }
        }
        public ICommand UpdateStatusCommand
        {
            get { return new DelegatedCommand(UdateEstimateStatusCommand); }
        }
        public ICommand ShowAllTxn
        {
            get { return new DelegatedCommand(ShowAllTransaction); }
        }
        public ICommand BatchMarkAsInactive
        {
            get { return new DelegatedCommand(BatchMarkAsInactiveCmd); }
        }

        public ICommand EditCustomerJob
        {
            // Has a CanExecute check, so the edit customer entry needs a selected row.
            get { return new DelegatedCommand(EditCustomerJobCmd, MenuItemCommandCanExecute); }
        }

        public ICommand ConsolidatedEmail
        {
            // Uses the same handler as BatchEmail. The batch menu's "Batch Email" label triggers
            // it.
            get { return new DelegatedCommand(BatchEmailCommand); }
        }

        public ICommand ShowOpenBills
        {
            get { return new DelegatedCommand(ShowOpenBillsCommand); }
        }

        public ICommand ShowPurchaseOrders
        {
            get { return new DelegatedCommand(ShowPurchaseOrdersCommand); }
        }

        public ICommand ShowOverdueBills
        {
            get { return new DelegatedCommand(ShowOverdueBillsCommand); }
        }

        public ICommand PaidBills
        {
            get { return new DelegatedCommand(GetAllPaidBillsCommand); }
        }

        /// <summary>
        /// Each view tile sets CurrentView and a starting filterValue. UpdateAndLoadGridData then
        /// loads that view's data and resets the combos, and a tracking event is logged.
        /// </summary>
        private void ShowOpenBillsCommand()
        {
            QBExpenseTrackerDataRepository.Instance.CurrentView = ExpenseTrackerView.ExpenseTracker_OpenBills;
            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_OPEN_BILLS;
            UpdateAndLoadGridData();

            Tracking.TrackEvent(Constant.TrackingCode.OpenBillsBlock_Clicked);
        }

        private void ShowPurchaseOrdersCommand()
        {
            QBExpenseTrackerDataRepository.Instance.CurrentView = ExpenseTrackerView.ExpenseTracker_PurchaseOrders;
            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_PURCHASE_ORDERS;
            UpdateAndLoadGridData();

            Tracking.TrackEvent(Constant.TrackingCode.PurchaseOrderBlock_Clicked);
        }

        private void ShowOverdueBillsCommand()
        {
            QBExpenseTrackerDataRepository.Instance.CurrentView = ExpenseTrackerView.ExpenseTracker_OverdueBills;
            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_BILLS;
            UpdateAndLoadGridData();

            Tracking.TrackEvent(Constant.TrackingCode.OpenBillsBlock_Clicked);
        }

        private void GetAllPaidBillsCommand()
        {
            QBExpenseTrackerDataRepository.Instance.CurrentView = ExpenseTrackerView.ExpenseTracker_PaidBills;
            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_PAID_BILLS;
            UpdateAndLoadGridData();

            Tracking.TrackEvent(Constant.TrackingCode.PaidBillsBlock_Clicked);
        }

        /// <summary>
        /// Opens the host's customer edit dialog for the row's TransId. Nothing happens without a
        /// selection.
        /// </summary>
        private void EditCustomerJobCmd()
        {
            if (selectedItem != null)
            {
                _proxyToQb.EditCustomerDlg(selectedItem.TransId);
            }
        }

        /// <summary>
        /// Writes the backing field directly, so no change event fires here.
        /// BatchActionMenuDropDownOpen raises "BatchEstimateEnable" when the menu opens.
        /// </summary>
        private void HideBatchEstimateOption(bool bHide)
        {
            if(bHide)
                BatchEstimateCtxtMenuStat = "Hidden";
            else
                BatchEstimateCtxtMenuStat = "Visible";
        }

        //Add TransactionJournal and TransactiontHistory
        public ICommand TransHistory
        {
            // The history and journal commands both need a selected row, because their handlers
            // read its type and id.
            get { return new DelegatedCommand(TransactionHistoryCommandExecute, MenuItemCommandCanExecute); }
        }

        public ICommand TransJournal
        {
            get { return new DelegatedCommand(TransactionJournalCommandExecute, MenuItemCommandCanExecute); }
        }

        // Commands for context menu New Transaction History
        private void TransactionHistoryCommandExecute()
        {
            // Runs only when CanExecute saw a selected row. The row's type text and id are passed
            // with the menu command name.
            _proxyToQb.OnExecuteAppCommandMoneybarBar(kQBMenuCmdTxnHistory, selectedItem.Type, selectedItem.TransId);
            Tracking.TrackEvent(Constant.TrackingCode.TransactionHistoryFromIncomeTracker_Clicked);
        }

        //Command for context Menu Edit Transaction Journal
        private void TransactionJournalCommandExecute()
        {
            _proxyToQb.OnExecuteAppCommandMoneybarBar(kQBMenuCmdTxnJrnl, selectedItem.Type, selectedItem.TransId);
            Tracking.TrackEvent(Constant.TrackingCode.TransactionJournalFromIncomeTracker_Clicked);
        }

        public bool EditHighlightedRow
        {
            get {
                // Bound to the edit menu entry. It is announced when the manage-transaction menu
                // opens or closes.
                return (selectedItem != null ? true : false);
            }

        }

        /// <summary>
        /// Determines whether the selected customer menu item can execute.
        /// </summary>
        /// <returns><c>true</c> if this instance can execute; otherwise, <c>false</c>.</returns>
        private bool MenuItemCommandCanExecute()
        {
            // Reads selectedItem, whose getter resets the context-menu strings when no row is
            // held.
            return selectedItem != null ? true : false;  
        }

        /// <summary>
        /// Marks the highlighted transaction inactive through the proxy and shows a message box
        /// when the call returns false.
        /// </summary>
        private void UdateEstimateStatusCommand()
        {
            if (selectedItem != null)
            {
                if (!_proxyToQb.SetEstimateToInActive(selectedItem.TransId))
                {
                    MessageBox.Show("Failed to change the selected transaction to \"Inactive \" ");
                }
            }
        }

        private void ConvertToPayBillCommand()
        {
            if (selectedItem != null)
            {
                // Operations are named by string. "Pay Bill" is passed with the row's TransId
                // whatever the row's type.
                _proxyToQb.ExecuteExpenseTrackerOperation(selectedItem.TransId, "Pay Bill");
            }
        }

        private void GetOverdueInvoices()
        {
            // Each tile sets the view before the filter, because UpdateAndLoadGridData chooses its
            // loader by view alone.
            QBExpenseTrackerDataRepository.Instance.CurrentView = ExpenseTrackerView.ExpenseTracker_Overdueinvoice;
            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_OVERDUE_Txn;
            UpdateAndLoadGridData();

            Tracking.TrackEvent(Constant.TrackingCode.OverdueBlock_Clicked);

        }
        private void GetAllEstimateTxn()
        {
            QBExpenseTrackerDataRepository.Instance.CurrentView = ExpenseTrackerView.ExpenseTracker_Estimate;
            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_ESTIMATE;
            UpdateAndLoadGridData();

            Tracking.TrackEvent(Constant.TrackingCode.EstimateBlock_Clicked);
        }

        private void GetSalesOrderTxn()
        {
            QBExpenseTrackerDataRepository.Instance.CurrentView = ExpenseTrackerView.ExpenseTracker_SalesOrder;
            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_SALES_ORDER;
            UpdateAndLoadGridData();

            Tracking.TrackEvent(Constant.TrackingCode.SalesOrderBlock_Clicked);
            
        }
        private void GetAllInvoiceTxn()
        {
            QBExpenseTrackerDataRepository.Instance.CurrentView = ExpenseTrackerView.ExpenseTracker_Invoice;
            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_INVOICESBLOCK;
            UpdateAndLoadGridData();

            Tracking.TrackEvent(Constant.TrackingCode.InvoiceBlock_Clicked);
            
        }
        /// <summary>
        /// Used by the show-all button and by SearchString when the "All" customer is picked with
        /// no other filter.
        /// </summary>
        private void ShowAllTransaction()
        {
            QBExpenseTrackerDataRepository.Instance.CurrentView = ExpenseTrackerView.ExpenseTracker_AllTransaction;
            QBExpenseTrackerDataRepository.Instance.filterValue = FilterCriteria.FILTER_BY_ALL_TXN;
            UpdateAndLoadGridData();

            Tracking.TrackEvent(Constant.TrackingCode.ShowAllButton_Clicked);
        }

        /// <summary>
        /// Loads the data for CurrentView and resets the combos to match it. LockRefresh stays true
        /// while the data loads and the status, type and column settings are reset. It is cleared
        /// before SetDateType, whose reset of the date index calls SetDateFilter. Views without a
        /// case throw ArgumentOutOfRangeException.
        /// </summary>
        private void UpdateAndLoadGridData()
        {
            QBExpenseTrackerDataRepository.Instance.LockRefresh = true;
            // The customer index goes back to 0, the "All" entry, so switching view drops the
            // customer filter from the combo.
            SetCustomerComboBoxIndex();
            switch (QBExpenseTrackerDataRepository.Instance.CurrentView)
            {
                case ExpenseTrackerView.ExpenseTracker_AllTransaction:
                    {
                        // IsShowAllButtonClicked is raised and lowered around hiding the button,
                        // so bindings see a true change event and then a false one.
                        IsShowAllButtonClicked = true;
                        Isshowallbuttonvisible = false;
                        IsShowAllButtonClicked = false;
                        break;
                    }
                case ExpenseTrackerView.ExpenseTracker_Invoice:
                    {
                        QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData.LoadAllInvoices();
                        // SetStatus reads the type index set here before SetType resets it to 0.
                        // For the invoice view, index 1 yields the Open and Overdue statuses.
                        // Estimate and sales order views get a single Open entry whatever the
                        // index.
                        IndexForSelectedType = 1;
                        Isshowallbuttonvisible = true;
                        break;
                    }
                case ExpenseTrackerView.ExpenseTracker_Estimate:
                    {
                        QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData.LoadAllEstimates();
                        IndexForSelectedType = 3;
                        Isshowallbuttonvisible = true;
                        break;
                    }
                case ExpenseTrackerView.ExpenseTracker_SalesOrder:
                    {
                        QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData.LoadAllSalesOrder();
                        IndexForSelectedType = 2;
                        Isshowallbuttonvisible = true;
                        break;
                    }
                case ExpenseTrackerView.ExpenseTracker_Paid:
                    {
                        // The paid view gets no type index here, so SetStatus sees whatever index
                        // was left over. Its status list is "Paid" in every case.
                        QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData.LoadAllPaidTxn();
                        Isshowallbuttonvisible = true;
                        break;
                    }
                case ExpenseTrackerView.ExpenseTracker_Overdueinvoice:
                    {
                        QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData.LoadAllOverdueInvoices();
                        Isshowallbuttonvisible = true;
                        break;
                    }
                case ExpenseTrackerView.ExpenseTracker_PurchaseOrders:
                    {
                        QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData.LoadAllPurchaseOrders();
                        Isshowallbuttonvisible = true;
                        break;
                    }
                case ExpenseTrackerView.ExpenseTracker_OpenBills:
                    {
                        QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData.LoadAllOpenBills();
                        Isshowallbuttonvisible = true;
                        break;
                    }
                case ExpenseTrackerView.ExpenseTracker_OverdueBills:
                    {
                        QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData.LoadOverdueBills();
                        Isshowallbuttonvisible = true;
                        break;
                    }
                case ExpenseTrackerView.ExpenseTracker_PaidBills:
                    {
                        QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData.LoadAllPaidBills();
                        Isshowallbuttonvisible = true;
                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // SetStatus runs before SetType so that it still sees the index chosen in the switch.
            SetStatus();
            SetType();
            ShowHideColumns();
            QBExpenseTrackerDataRepository.Instance.LockRefresh = false;
            // SetDateType runs after the new view and filter are in place. It picks the short or
            // the full date list and applies date index 0 through SetDateFilter.
            SetDateType();
            SetDateRange();
            SetDataGridIndex();
        }

        /// <summary>
        /// Puts every combo back to its first entry for the current view without loading data.
        /// SetType runs before SetStatus here, so the status list is built for type index 0.
        /// SelectAll in the repository is cleared at the end.
        /// </summary>
        public void ResetAllFiltersInComboboxes()
        {
            IsShowAllButtonClicked = true;
            SetType();
            SetDateType();
            SetDateRange();
            SetStatus();
            ShowHideColumns();
            SetDataGridIndex();
            Isshowallbuttonvisible = false;
            IsShowAllButtonClicked = false;
            SetCustomerComboBoxIndex();
            QBExpenseTrackerDataRepository.Instance.SelectAll = false;
        }

        /// <summary>
        /// Shows or hides the grid columns for the current view.
        /// </summary>
        public void ShowHideColumns()
        {

            // Views without a branch, such as the bill and purchase order views, keep the flags of
            // the previous view. Within each branch, open balance is the inverse of unapplied
            // payment, and the payment type column is the inverse of the unapplied payment type
            // column.
            if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Paid)
            {
                Isduedatevisible = false;
                Ismemovisible = true;
                Isagingvisible = false;
                Isphonenumbervisible = false;
                IsUnAppliedPaymentVisible = true;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = false;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = true;
                Isphonenumbervisible = false;
                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = true;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }

            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Overdueinvoice)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = true;
                Isphonenumbervisible = true;
                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = false;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Estimate)
            {
                Isduedatevisible = false;
                Ismemovisible = false;
                Isagingvisible = false;
                Isphonenumbervisible = false;
                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = false;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = false;
                Isphonenumbervisible = false;
                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = true;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_SalesOrder)
            {
                Isduedatevisible = true;
                Ismemovisible = false;
                Isagingvisible = false;
                Isphonenumbervisible = false;
                IsUnAppliedPaymentVisible = false;
                IsOpenBalanceVisible = !IsUnAppliedPaymentVisible;
                IsTypeUnAppliedPaymentVisible = false;
                IsTypePaymentsVisible = !IsTypeUnAppliedPaymentVisible;
            }
            // The batch estimate entry is visible only in the estimate view. No event is raised
            // until the batch menu opens.
            if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Estimate)
            {
                HideBatchEstimateOption(false);
            }
            else
            {
                HideBatchEstimateOption(true);
            }
        }

        /// <summary>
        /// Index 0 is the "All" entry that AllCustomerNameXML puts first.
        /// </summary>
        public void SetCustomerComboBoxIndex()
        {
            IndexForSelectedCus = 0;
        }

        public void SetDataGridIndex()
        {
            IndexForSelectedTrans = 0;
        }
        /// <summary>
        /// Clears and refills the status list for CurrentView; in the all-transactions and invoice
        /// views it also uses IndexForSelectedType. SelectedIndex returns to 0, which only raises a
        /// change event and does not run ChangeTxnStatus. An all-transactions type index above 2
        /// leaves the list empty.
        /// </summary>
        public void SetStatus()
        {
            QBTxnStatus.Clear();
            SelectedIndex = 0;
            if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
            {
                if (IndexForSelectedType == 0)
                {
                    TxnStatus.Add("All");
                    TxnStatus.Add("Open");
                    TxnStatus.Add("Overdue");
                    TxnStatus.Add("Paid");
                }
                else if (IndexForSelectedType == 1)
                {
                    TxnStatus.Add("All");
                    TxnStatus.Add("Open");
                    TxnStatus.Add("Overdue");
                    TxnStatus.Add("Paid");
                }
                else if (IndexForSelectedType == 2)
                {
                    TxnStatus.Add("Open");
                }
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
            {
                // In the invoice view, types 0 to 3 get Open and Overdue, type 5 gets only Open,
                // and any other index, such as 4, gets only Paid.
                if (IndexForSelectedType == 0 || IndexForSelectedType == 1 || IndexForSelectedType == 2 || IndexForSelectedType == 3)
                {
                    TxnStatus.Add("Open");
                    TxnStatus.Add("Overdue");
                }
                else if (IndexForSelectedType == 5)
                {
                    TxnStatus.Add("Open");
                }
                else
                {
                    TxnStatus.Add("Paid");
                }

            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Paid)
            {
                TxnStatus.Add("Paid");
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_SalesOrder)
            {
                TxnStatus.Add("Open");
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Estimate)
            {
                TxnStatus.Add("Open");
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Overdueinvoice)
            {
                TxnStatus.Add("Overdue");
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_PurchaseOrders)
            {
                TxnStatus.Add("Open");
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_OpenBills)
            {
                // The open bills view offers All, Open and Overdue, the indexes that
                // ChangeTxnStatus maps for this view.
                TxnStatus.Add("All");
                TxnStatus.Add("Open");
                TxnStatus.Add("Overdue");
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_OverdueBills)
            {
                TxnStatus.Add("Overdue");
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_PaidBills)
            {
                TxnStatus.Add("Paid");
            }
        }

        /// <summary>
        /// Rebuilds the date list and sets the date index to 0. Through its setter that applies
        /// SetDateFilter(0, ...), redraws the range and resets the grid row. The reset happens
        /// after clearing and before adding, and 0 means "Last 30 days" in the short list but "All"
        /// in the full one.
        /// </summary>
        public void SetDateType()
        {
            QBDateType.Clear();
            IndexForSelectedDateType = 0;
            // Sales receipts, received payments and the paid view offer only "Last 30 days".
            if (QBExpenseTrackerDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_SALESRECEIPT
                || QBExpenseTrackerDataRepository.Instance.filterValue == FilterCriteria.FILTER_BY_ALL_RECIEVEPAYMENT
                || QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Paid)
            {
                QBDateType.Add("Last 30 days");
            }
            else
            {
                // The full list has 25 entries. UK files get "Financial" labels at the same
                // positions as the "Fiscal" ones, so an index passed to SetDateFilter means the
                // same period in both; for example, 7 is the current quarter.
                QBDateType.Add("All");

                QBDateType.Add("Last 90 Days");
                QBDateType.Add("Today");
                QBDateType.Add("This Week");
                QBDateType.Add("This Week-to-date");
                QBDateType.Add("This Month");
                QBDateType.Add("This Month-to-date");

                if (_proxyToQb.IsCountryUK())
                {
                    QBDateType.Add("This Financial Quarter");
                    QBDateType.Add("This Financial Quarter-to-date");
                    QBDateType.Add("This Financial Year");
                    QBDateType.Add("This Financial Year-to-date");
                }
                else
                {
                    QBDateType.Add("This Fiscal Quarter");
                    QBDateType.Add("This Fiscal Quarter-to-date");
                    QBDateType.Add("This Fiscal Year");
                    QBDateType.Add("This Fiscal Year-to-date");
                }

                QBDateType.Add("Yesterday");
                QBDateType.Add("Last Week");
                QBDateType.Add("Last Week-to-date");
                QBDateType.Add("Last Month");
                QBDateType.Add("Last Month-to-date");

                if (_proxyToQb.IsCountryUK())
                {
                    QBDateType.Add("Last Financial Quarter");
                    QBDateType.Add("Last Financial Quarter-to-date");
                    QBDateType.Add("Last Financial Year");
                    QBDateType.Add("Last Financial Year-to-date");
                }
                else
                {
                    QBDateType.Add("Last Fiscal Quarter");
                    QBDateType.Add("Last Fiscal Quarter-to-date");
                    QBDateType.Add("Last Fiscal Year");
                    QBDateType.Add("Last Fiscal Year-to-date");
                }

                QBDateType.Add("Next Week");
                QBDateType.Add("Next 4 Weeks");
                QBDateType.Add("Next Month");

                if (_proxyToQb.IsCountryUK())
                {
                    QBDateType.Add("Next Financial Quarter");
                    QBDateType.Add("Next Financial Year");
                }
                else
                {
                    QBDateType.Add("Next Fiscal Quarter");
                    QBDateType.Add("Next Fiscal Year");
                }         
            }
        }

        /// <summary>
        /// Formats the repository's from and to dates with the current culture's short date pattern
        /// and joins them with " - ". With the All date filter, the range is a single space.
        /// </summary>
        public void SetDateRange()
        {
            if (QBExpenseTrackerDataRepository.Instance.dateFilter != DateFilter.Filter_By_All)
            {
                var enddate = QBExpenseTrackerDataRepository.Instance.GetToDate();
                string to = enddate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                string from = (QBExpenseTrackerDataRepository.Instance.GetFromDate().ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
                DateRange = from + " - " + to;

            }
            else
            {
                DateRange = " ";

            }
        }

        /// <summary>
        /// Refills the type list for CurrentView and resets its index to 0. That raises a change
        /// event but does not call ChangeSelectedType. The invoice view gets six entries, the
        /// overdue invoice view four, and the paid and paid bills views three each.
        /// </summary>
        public void SetType()
        {
            QBTxnType.Clear();
            IndexForSelectedType = 0;
            if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Bills));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.PurchaseOrders));
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Invoices));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.StatementCharges));
                // Only the credit label changes by country, and it stays at index 3, so
                // ChangeSelectedType maps both spellings the same way.
                if (_proxyToQb.IsCountryUK())
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditNotesRefunds));
                }
                else
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditMemosRefunds));
                }
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.UnappliedPayments));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.GeneralJournal));
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Overdueinvoice)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Invoices));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.StatementCharges));
                //For UK, QB refers CreditMemo as "Credit Notes/Refunds"
                if (_proxyToQb.IsCountryUK())
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditNotesRefunds));
                }
                else
                {
                    QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.CreditMemosRefunds));
                }
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Paid)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.ReceivedPayments));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.SalesReceipts));
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_SalesOrder)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.SalesOrders));
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Estimate)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Estimates));
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_PurchaseOrders)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.PurchaseOrders));
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_OpenBills)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Bills));
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_OverdueBills)
            {
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.Bills));
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_PaidBills)
            {
                // The paid bills list order, All, check and credit card, matches indexes 0 to 2 in
                // ChangeSelectedType's paid bills branches.
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.All));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.BillsPaidByCheck));
                QBTxnType.Add(GetNameTxnTypeEnum(txnTypeAsEnum.BillsPaidByCreditCard));
            }
        }

        /// <summary>
        /// Starts with all four entries disabled. An entry is enabled only when the current view
        /// allows that kind and BatchPrintMenuSelection found a selected row of it. The estimate
        /// view and views without a branch leave all four disabled.
        /// </summary>
        public void EnableBatchPrintItems()
        {
            IsBatchPrintInvoicesEnabled = false;
            IsBatchPrintCreditMemosEnabled = false;
            IsBatchPrintSalesReceiptEnabled = false;
            IsBatchPrintSalesOrderEnabled = false;

            // The all-transactions view allows all four kinds. The invoice views allow only
            // invoices and credit memos.
            if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_AllTransaction)
            {
                if (isBatchPrintInvoicesPresent == true)
                {
                    IsBatchPrintInvoicesEnabled = true;
                }
                if (isBatchPrintCreditMemosPresent == true)
                {
                    IsBatchPrintCreditMemosEnabled = true;
                }
                if (isBatchPrintSalesReceiptPresent == true)
                {
                    IsBatchPrintSalesReceiptEnabled = true;
                }
                if (isBatchPrintSalesOrderPresent == true)
                {
                    IsBatchPrintSalesOrderEnabled = true;
                }
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Invoice)
            {
                if (isBatchPrintInvoicesPresent == true)
                {
                    IsBatchPrintInvoicesEnabled = true;
                }
                if (isBatchPrintCreditMemosPresent == true)
                {
                    IsBatchPrintCreditMemosEnabled = true;
                }
                IsBatchPrintSalesReceiptEnabled = false;
                IsBatchPrintSalesOrderEnabled = false;

            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Overdueinvoice)
            {
                if (isBatchPrintInvoicesPresent == true)
                {
                    IsBatchPrintInvoicesEnabled = true;
                }
                if (isBatchPrintCreditMemosPresent == true)
                {
                    IsBatchPrintCreditMemosEnabled = true;
                }
                IsBatchPrintSalesReceiptEnabled = false;
                IsBatchPrintSalesOrderEnabled = false;
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Paid)
            {
                IsBatchPrintInvoicesEnabled = false;
                IsBatchPrintCreditMemosEnabled = false;
                if (isBatchPrintSalesReceiptPresent == true)
                {
                    IsBatchPrintSalesReceiptEnabled = true;
                }
                IsBatchPrintSalesOrderEnabled = false;
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_SalesOrder)
            {
                IsBatchPrintInvoicesEnabled = false;
                IsBatchPrintCreditMemosEnabled = false;
                IsBatchPrintSalesReceiptEnabled = false;
                if (isBatchPrintSalesOrderPresent == true)
                {
                    IsBatchPrintSalesOrderEnabled = true;
                }
            }
            else if (QBExpenseTrackerDataRepository.Instance.CurrentView == ExpenseTrackerView.ExpenseTracker_Estimate)
            {
                IsBatchPrintInvoicesEnabled = false;
                IsBatchPrintCreditMemosEnabled = false;
                IsBatchPrintSalesReceiptEnabled = false;
                IsBatchPrintSalesOrderEnabled = false;
            }
        }

        private void NewNotesCommand()
        {
            if (selectedItem != null)
            {
                // Passes the row's Name, not its id, when adding a note.
                _proxyToQb.AddNewNotes(selectedItem.Name);
            }
        }
        private void PreviousCommand()
        {
            QBExpenseTrackerDataRepository.Instance.ShowPreviousSet();
        }
        private void NextCommand()
        {
            QBExpenseTrackerDataRepository.Instance.ShowNextSet();
        }

        /// <summary>
        /// Before the batch email window opens, every selected row needs an email address, and the
        /// company needs one too. While either is missing, the MissingEmailID dialog lists one
        /// entry per customer name, and cancelling it ends the command. Once the check passes,
        /// BatchEmailView opens if any row is selected.
        /// </summary>
        private void BatchEmailCommand()
        {
            // A separate proxy is used here. Its GetCompanyEmailID is asked again on each loop
            // pass, so a company address added while the dialog is open is seen on the next pass.
            ProxyToQb proxyToQb = new ProxyToQb();
            // The query is deferred, so Any and Count read the cached list again each time they
            // run.
            var selectedItems = from x in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList
                                where (x.Isselected == true) && (x.Email == string.Empty)
                                select x;

            if (selectedItems.Any() || (proxyToQb.GetCompanyEmailID() == string.Empty))
            {
                while ((selectedItems.Count() != 0) || (proxyToQb.GetCompanyEmailID() == string.Empty))
                {
                    // The missing-address list is rebuilt from scratch on each pass. The query is
                    // lazy and the list is filled inside the foreach, so the IndexOf test sees
                    // names already added in the same pass and each customer name appears once.
                    QBExpenseTrackerDataRepository.Instance.QBMissingEmailIdList.Clear();
                    foreach (var missingEmailIdStruct in selectedItems.Select(qbTransactionEnt => new QBMissingEmailIdStructure()
                        {
                            CustID = QBAllCsutomerDatacollection.FirstOrDefault(X => X.CustomerFullName == qbTransactionEnt.Name).RecNum,
                            CustomerName = qbTransactionEnt.Name,
                            EmailId = qbTransactionEnt.Email
                        }).Select(missingEmailIdStruct => new { missingEmailIdStruct, indexRecNum = QBExpenseTrackerDataRepository.Instance.QBMissingEmailIdList.IndexOf(QBExpenseTrackerDataRepository.Instance.QBMissingEmailIdList.FirstOrDefault(x => x.CustomerName == missingEmailIdStruct.CustomerName)) }).Where(missingEmailIdStruct => missingEmailIdStruct.indexRecNum == -1).Select(d => d.missingEmailIdStruct))
                    {
                        QBExpenseTrackerDataRepository.Instance.QBMissingEmailIdList.Add(missingEmailIdStruct);
                    }

                    // ShowDialog blocks until the dialog closes. Setting Owner through
                    // WindowInteropHelper parents the WPF dialog to the host window handle.
                    MissingEmailID missingEmailIdpopup = new MissingEmailID();
                    var windowInteropHelper = new WindowInteropHelper(missingEmailIdpopup);
                    windowInteropHelper.Owner = QBExpenseTrackerDataRepository.Instance.QBParent;
                    missingEmailIdpopup.ShowDialog();
                    // Cancelling ends the command without showing the batch email window.
                    if (missingEmailIdpopup.DialogResult == false)
                    {
                        return;
                    }
                    // Queried again after the dialog, so rows that were given an address drop out
                    // and the loop can end.
                    selectedItems = from x in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList
                                    where (x.Isselected == true) && (x.Email == string.Empty)
                                    select x;
                }
            }

            // The second query drops the missing-email condition, so every selected row counts.
            selectedItems = from x in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList
                            where (x.Isselected == true)
                            select x;

            if (selectedItems.Count() != 0)
            {
                try
                {
                    // The batch email window is built with no arguments and is given only its
                    // owner here.
                    BatchEmailView singleTransaction = new BatchEmailView();
                    var windowInteropHelper = new WindowInteropHelper(singleTransaction);
                    windowInteropHelper.Owner = QBExpenseTrackerDataRepository.Instance.QBParent;
                    singleTransaction.ShowDialog();
                }
                catch (Exception exception)
                {
                    // Errors while opening the window go to the trace and are not shown to the
                    // user.
                    Trace.WriteLine(exception.ToString());
                }
            }
        }

        /// <summary>
        /// Collects the ids of every selected cached row first, then asks the proxy to mark each
        /// one inactive. One message box appears per id that fails.
        /// </summary>
        private void BatchMarkAsInactiveCmd()
        {
            List<int> txnIdList = new List<int>();
            foreach (QBAllIncomeTransactionEntity txnEntry in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                if (txnEntry != null && txnEntry.Isselected == true)
                {
                    txnIdList.Add(txnEntry.TransId);
                }
            }
            foreach (int txnId in txnIdList)
            {
                if (!_proxyToQb.SetEstimateToInActive(txnId))
                {
                    MessageBox.Show("Failed to set estimate as inactive");
                }
            }
        }

        private void RecievePayementCommand()
        {
            if (selectedItem != null)
            {
                _proxyToQb.ConvertInvoicetoRecvPayment(selectedItem.TransId, selectedItem.Name);
            }
        }
        /// <summary>
        /// Only Purchase Order, Bill, Credit and Bill Pmt-Check rows have a print operation, and
        /// other types do nothing. The tracking event is sent in every case, including when nothing
        /// is selected.
        /// </summary>
        private void IndividualPrintCommand()
        {
            if (selectedItem != null)
            {
                if (selectedItem.Type == "Purchase Order")
                {
                    _proxyToQb.ExecuteExpenseTrackerOperation(selectedItem.TransId, "PrintPO");
                }
                else if (selectedItem.Type == "Bill" || selectedItem.Type == "Credit")
                {
                    _proxyToQb.ExecuteExpenseTrackerOperation(selectedItem.TransId, "PrintBill");
                }
                else if (selectedItem.Type == "Bill Pmt-Check")
                {
                    _proxyToQb.ExecuteExpenseTrackerOperation(selectedItem.TransId, "PrintBill-Check");
                }
            }
            Tracking.TrackEvent(Constant.TrackingCode.IndividualPrint_Clicked);
        }

        /// <summary>
        /// Emails only Purchase Order rows. The tracking event is sent for every type.
        /// </summary>
        private void IndividualEmailCommand()
        {
            if (selectedItem.Type == "Purchase Order")
            {
                _proxyToQb.EmailIndividualTransaction(selectedItem.TransId);
            }
            Tracking.TrackEvent(Constant.TrackingCode.IndividualEmail_Clicked);
        }

        /// <summary>
        /// Scans the selected cached rows to decide what the batch menu may offer. Any selection
        /// enables batch email, and estimates enable Mark As Inactive. Invoices, credit memos,
        /// sales orders and sales receipts set the Present flags, which EnableBatchPrintItems turns
        /// into enabled entries.
        /// </summary>
        private void BatchPrintMenuSelection()
        {
            // All flags start false, so a row deselected since the last opening no longer counts.
            isBatchPrintInvoicesPresent = false;
            isBatchPrintCreditMemosPresent = false;
            isBatchPrintSalesOrderPresent = false;
            isBatchPrintSalesReceiptPresent = false;
            IsBatchEmailEnabled = false;
            IsMarkAsInactiveEnabled = false;

            // The sales order print entry follows the feature flag, not the selection.
            if (IsSOEnabled == true)
            {
                BatchPrintSOVisibility = "Visible";
            }
            else
            {
                BatchPrintSOVisibility = "Collapsed";
            }

            foreach (var item in from item in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList
                                 where item.Isselected
                                 select item)
            {
                IsBatchEmailEnabled = true;
                // There are two separate chains. A row flagged as an invoice is not also tested as
                // a credit memo, and a row flagged as an estimate is not tested for sales order or
                // receipt. One row can still count in both chains.
                if (item.IsInvoice == true)
                {
                    isBatchPrintInvoicesPresent = true;
                }
                else if (item.IsCreditMemo == true)
                {
                    isBatchPrintCreditMemosPresent = true;
                }
                if (item.IsEstimate == true)
                {
                    IsMarkAsInactiveEnabled = true;
                }
                else if (item.IsSalesOrder == true)
                {
                    isBatchPrintSalesOrderPresent = true;
                }
                else if (item.IsSalesReceipt == true)
                {
                    isBatchPrintSalesReceiptPresent = true;
                }
            }
            EnableBatchPrintItems();

            Tracking.TrackEvent(Constant.TrackingCode.BatchActionButton_Clicked);
        }

        /// <summary>
        /// Builds an id list that ends each id with %; for example, selected invoices 12 and 40
        /// give "12%40%". The list is sent with print type 0. With nothing selected, the empty
        /// string is still sent.
        /// </summary>
        private void BatchPrintCommandInvoices()
        {
            Boolean selected = false;
            Boolean invoice = false;
            short printType = 0;
            string txnStrList = string.Empty;
            foreach (var item in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                invoice = item.IsInvoice;
                if (invoice == true)
                {
                    selected = item.Isselected;
                    if (selected == true)
                    {
                        txnStrList += item.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(txnStrList, printType);

            Tracking.TrackEvent(Constant.TrackingCode.BatchActionInvoiceButton_Clicked);
        }

        /// <summary>
        /// Same walk as the invoice batch, filtered by IsCreditMemo and sent with print type 1.
        /// </summary>
        private void BatchPrintCommandCreditMemos()
        {
            Boolean selected = false;
            Boolean creditmemo = false;
            short printType = 1;
            string txnStrList = string.Empty;
            foreach (var item in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                creditmemo = item.IsCreditMemo;
                if (creditmemo == true)
                {
                    selected = item.Isselected;
                    if (selected == true)
                    {
                        txnStrList += item.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(txnStrList, printType);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionCreditMemoButton_Clicked);
        }

        /// <summary>
        /// Same walk, filtered by IsSalesOrder and sent with print type 2.
        /// </summary>
        private void BatchPrintCommandSalesOrder()
        {
            Boolean selected = false;
            Boolean salesOrder = false;
            short printType = 2;
            string txnStrList = string.Empty;
            foreach (var item in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                salesOrder = item.IsSalesOrder;
                if (salesOrder == true)
                {
                    selected = item.Isselected;
                    if (selected == true)
                    {
                        txnStrList += item.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(txnStrList, printType);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionSalesOrderButton_Clicked);
        }

        /// <summary>
        /// Same walk, filtered by IsSalesReceipt and sent with print type 3.
        /// </summary>
        private void BatchPrintCommandSalesReceipt()
        {
            Boolean selected = false;
            Boolean salesReceipt = false;
            string txnList = string.Empty;
            short printType = 3;
            foreach (var item in QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                salesReceipt = item.IsSalesReceipt;
                if (salesReceipt == true)
                {
                    selected = item.Isselected;
                    if (selected == true)
                    {
                        txnList += item.TransId.ToString() + "%";
                    }
                }
            }
            _proxyToQb.BatchPrintTransaction(txnList, printType);
            Tracking.TrackEvent(Constant.TrackingCode.BatchActionSalesReceiptButton_Clicked);
        }

        /// <summary>
        /// Converts only Purchase Order rows to a bill. The tracking event fires even when nothing
        /// is converted.
        /// </summary>
        private void CreateBillCommand()
        {
            if (selectedItem != null)
            {
                if (selectedItem.Type == "Purchase Order")
                {
                    _proxyToQb.ExecuteExpenseTrackerOperation(selectedItem.TransId, "ConvertPOToBill");
                }
            }
            Tracking.TrackEvent(Constant.TrackingCode.CreateBill_Clicked);
        }

        /// <summary>
        /// Duplicates Bill and Purchase Order rows only. Other types and an empty selection do
        /// nothing.
        /// </summary>
        private void DuplicateTransaction()
        {
            if (selectedItem != null)
            {
                if (selectedItem.Type == "Bill" || selectedItem.Type == "Purchase Order")
                {
                    _proxyToQb.ExecuteExpenseTrackerOperation(selectedItem.TransId, "DuplicateTransaction");
                }
            }
        }

        /// <summary>
        /// Closes Purchase Order rows only.
        /// </summary>
        private void MarkPOAsClosedComand()
        {
            if (selectedItem != null)
            {
                if (selectedItem.Type == "Purchase Order")
                {
                    _proxyToQb.ExecuteExpenseTrackerOperation(selectedItem.TransId, "MarkPOAsClosed");
                }
            }
        }

        /// <summary>
        /// Loads the customer combo. Index 0 is reserved for an "All" entry: the first load creates
        /// it with RecNum 0, and later loads remove every entry after it and reset the combo index.
        /// One entity is then added per AllName element. Null is stored and changes nothing. No
        /// exception is caught here, so malformed XML throws out of the setter after the list is
        /// trimmed.
        /// </summary>
        public string AllCustomerNameXML
        {
            get { return _allCustomerNameXML; }
            set
            {

                _allCustomerNameXML = value;

                if (_allCustomerNameXML != null)
                {
                    if (QBExpenseTrackerDataRepository.Instance.QBAllCustomerNameEntityList.Count != 0)
                    {
                        // Removes the entry at index 1 until one entry is left, keeping the "All"
                        // entry from the first load. A list of 6 needs 5 removals.
                        while (QBExpenseTrackerDataRepository.Instance.QBAllCustomerNameEntityList.Count > 1)
                        {
                            QBExpenseTrackerDataRepository.Instance.QBAllCustomerNameEntityList.RemoveAt(1);
                        }
                        SetCustomerComboBoxIndex();
                    }
                    else
                    {
                        // Placeholder that makes index 0 stand for no customer filter.
                        var QBCustomerdata = new QBAllCustomerNameEntity()
                        {
                            CustomerName = "All",
                            CustomerFullName = "All",
                            EmailId = "",
                            RecNum = 0,
                            ParentId = 0,
                            Sublevel = 0,
                            PhoneNumber = ""
                        };
                        QBExpenseTrackerDataRepository.Instance.AddAllCustomerData(QBCustomerdata);
                    }
              
                        // Parsing runs after either branch, so the new names go to
                        // AddAllCustomerData in document order after the "All" entry.
                        var doc = XDocument.Parse(_allCustomerNameXML);
                        foreach (var node in doc.Descendants("AllVendorData"))
                        {
                            foreach (var vendorNode in doc.Descendants("AllName"))
                            {
                                // Each field comes from a child element's Value. Convert.ToInt32
                                // throws on non-numeric RecNum, ParentID or SubLevel text.
                                var CustomerName = new QBAllCustomerNameEntity()
                                {
                                    CustomerName = vendorNode.Element("QBName").Value,
                                    CustomerFullName = vendorNode.Element("QBFullName").Value,
                                    CustomerSalutation = vendorNode.Element("QBSalutation").Value,
                                    CustomerFirstName = vendorNode.Element("QBFirstName").Value,
                                    CustomerMiName = vendorNode.Element("QBMiName").Value,
                                    CustomerLastName = vendorNode.Element("QBLastName").Value,
                                    EmailId = vendorNode.Element("EmailId").Value,
                                    RecNum = Convert.ToInt32(vendorNode.Element("RecNum").Value),
                                    ParentId = Convert.ToInt32(vendorNode.Element("ParentID").Value),
                                    Sublevel = Convert.ToInt32(vendorNode.Element("SubLevel").Value),
                                    PhoneNumber = vendorNode.Element("PhoneNumber").Value
                                };
                                QBExpenseTrackerDataRepository.Instance.AddAllCustomerData(CustomerName);
                            }
                        }
                    }
                }
                
        }


        /// <summary>
        /// Only stores the XML. AddUpdateDeleteCustomerName parses it later, so the XML must be
        /// assigned before that call.
        /// </summary>
        public string AddUpdateDeleteCustomerXml
        {
            get { return _addUpdateDeleteCustomerNameXML; }
            set
            {
                _addUpdateDeleteCustomerNameXML = value;
            }
        }

        /// <summary>
        /// The values match the int passed to AddUpdateDeleteCustomerName: 1 add, 2 update, 3
        /// delete.
        /// </summary>
        public enum CustomerOperation
        {
            Add = 1,
            Update = 2,
            Delete = 3
        };

        /// <summary>
        /// Parses AddUpdateDeleteCustomerXml and applies one operation to every AllCustomerName
        /// element; Operation 3, for example, deletes each listed customer. Other operation numbers
        /// reach no case and change nothing. Empty XML is skipped. A parse or conversion exception
        /// is traced and stops the remaining elements.
        /// </summary>
        public void AddUpdateDeleteCustomerName(int Operation)
        {
            try
            {
                if (!string.IsNullOrEmpty(AddUpdateDeleteCustomerXml))
                {
                    var doc = XDocument.Parse(AddUpdateDeleteCustomerXml);

                    foreach (var node in doc.Descendants("AllCustomerData"))
                    {
                        foreach (var CustomerNode in doc.Descendants("AllCustomerName"))
                        {
                            // Unlike the full load, these elements carry a QBCustomer prefix, such
                            // as QBCustomerFullName. The entity is built before the operation is
                            // read.
                            var CustomerName = new QBAllCustomerNameEntity()
                            {
                                CustomerName = CustomerNode.Element("QBCustomerName").Value,
                                CustomerFullName = CustomerNode.Element("QBCustomerFullName").Value,
                                CustomerSalutation = CustomerNode.Element("QBCustomerSalutation").Value,
                                CustomerFirstName = CustomerNode.Element("QBCustomerFirstName").Value,
                                CustomerMiName = CustomerNode.Element("QBCustomerMiName").Value,
                                CustomerLastName = CustomerNode.Element("QBCustomerLastName").Value,
                                EmailId = CustomerNode.Element("EmailId").Value,
                                RecNum = Convert.ToInt32(CustomerNode.Element("RecNum").Value),
                                ParentId = Convert.ToInt32(CustomerNode.Element("ParentID").Value),
                                Sublevel = Convert.ToInt32(CustomerNode.Element("SubLevel").Value),
                                PhoneNumber = CustomerNode.Element("PhoneNumber").Value
                            };
                            CustomerOperation operationCode = (CustomerOperation)Operation;

                            switch (operationCode)
                            {
                                case CustomerOperation.Add:
                                    QBExpenseTrackerDataRepository.Instance.AddCustomerData(CustomerName);
                                break;

                                case CustomerOperation.Update:
                                    QBExpenseTrackerDataRepository.Instance.UpdateCustomerData(CustomerName);
                                break;

                                case CustomerOperation.Delete:
                                    QBExpenseTrackerDataRepository.Instance.DeleteCustomerData(CustomerName);
                             break;
                            };   
                         
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Exception in AddUpdateDeleteCustomerName function." + ex.Message);
            }
        }


        /// <summary>
        /// Parses the transaction XML and adds one entity per QBAllTxnData element to the
        /// repository. Each entity is added as soon as it is built, so an exception midway is
        /// traced and leaves the earlier rows in place.
        /// </summary>
        public string MoneyBarXML
        {
            get { return _QBExpenseTrackerXML; }
            set
            {
                try
                {
                    _QBExpenseTrackerXML = value;
                    var data = XDocument.Parse(_QBExpenseTrackerXML);
                    foreach (var allTransactionData in data.Descendants("AllTxnList"))
                    {
                        foreach (var transaction in data.Descendants("QBAllTxnData"))
                        {
                            // Amounts are negated, so a QBAmount of -150.00 becomes a Total of
                            // 150.00, and a null parse result gives 0. A missing transaction date
                            // becomes DateTime.MinValue, while DueDate may stay null. NoPost is
                            // false only for the exact text "false". Every row is marked active
                            // and receivable.
                            QBAllIncomeTransactionEntity QBIncomeTransactionEntityObj = new QBAllIncomeTransactionEntity()
                            {
                                TransId = Convert.ToInt32(transaction.Element("TransactionId").Value),
                                Type = transaction.Element("QBTransactionView").Value,
                                Name = transaction.Element("QBName").Value,
                                Num = transaction.Element("DocNum").Value,
                                NoPost = (transaction.Element("QBNoPost").Value == "false" ? 0 : 1) == 1,
                                Paid = transaction.Element("Paid").Value,
                                Total = -(DecimalConverterUtil.TryParse(transaction.Element("QBAmount").Value) 
                                ?? decimal.Zero),
                                AmountDue = -(DecimalConverterUtil.TryParse(transaction.Element("BalanceDue").Value) 
                                ?? decimal.Zero),
                                Date = DateTimeConverterUtil.TryParse(transaction.Element("QBTransactionDate").Value) 
                                ?? DateTime.MinValue,
                                DueDate = DateTimeConverterUtil.TryParse(transaction.Element("QBDueDate").Value),
                                Status = transaction.Element("QBStatus").Value,
                                SentStatus = transaction.Element("SentStatus").Value,
                                Aging = IntConverter.TryParse(transaction.Element("Aging").Value),
                                Memo = transaction.Element("Memo").Value,
                                PhoneNumber = transaction.Element("PhoneNumber").Value,
                                Email = transaction.Element("EmailId").Value,
                                IsActive = true,
                                IsAccntRecievable = true,
                                IsFullyInvoiced = false
                            };
                            AddAllTxnData(QBIncomeTransactionEntityObj);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Both the message and the stack trace are logged. The exception goes no
                    // further than this setter.
                    TraceMessage.Error("Error Occured at Conversion of XmltoIncometracerTransactionobject " + ex.Message);
                    TraceMessage.Error(ex.StackTrace);
                }
            }
        }

        /// <summary>
        /// Single route from parsing into the repository's transaction store.
        /// </summary>
        public void AddAllTxnData(QBAllIncomeTransactionEntity QBIncomeTransaction)
        {
            QBExpenseTrackerDataRepository.Instance.AddTxnData(QBIncomeTransaction);
        }

        //Create New Transaction Section
        public ICommand LaunchInvoiceForm
        {
            // Each Launch command opens a blank form in the host through its new-form command
            // string and logs a tracking event.
            get { return new DelegatedCommand(LaunchInvoiceFormCommand); }
        }

        //Command to launch Money Bar For New Invoice Transaction
        private void LaunchInvoiceFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewInvoice);
            Tracking.TrackEvent(Constant.TrackingCode.CreateInvoice_Clicked);
        }

        public ICommand LaunchSalesOrderForm
        {
            get { return new DelegatedCommand(LaunchSalesOrderFormCommand); }
        }

        //Command to launch Money Bar For New Sales Order Transaction
        private void LaunchSalesOrderFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewSalesOrder);
            Tracking.TrackEvent(Constant.TrackingCode.CreateSalesOrder_Clicked);
        }

        public ICommand LaunchCashsaleForm
        {
            get { return new DelegatedCommand(LaunchCashsaleFormCommand); }
        }

        //Command to launch Money Bar For New Sales Receipt Transaction
        private void LaunchCashsaleFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewSalesReceipt);
            Tracking.TrackEvent(Constant.TrackingCode.CreateSalesReceipt_Clicked);
        }

        public ICommand LaunchStateChargesForm
        {
            get { return new DelegatedCommand(LaunchStateChargesFormCommand); }
        }

        //Command to launch Money Bar For New Statement Charges Transaction
        private void LaunchStateChargesFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewStatmentChange);
            Tracking.TrackEvent(Constant.TrackingCode.CreateStatementCharges_Clicked);
        }

        public ICommand LaunchApppayForm
        {
            get { return new DelegatedCommand(LaunchApppayFormCommand); }
        }

        //Command to launch Money Bar For New Receive Payment Transaction
        private void LaunchApppayFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewReceivePayment);
            Tracking.TrackEvent(Constant.TrackingCode.CreateReceivePayments_Clicked);
        }

        public ICommand LaunchCreditmemoForm
        {
            get { return new DelegatedCommand(LaunchCreditmemoFormCommand); }
        }

        //Command to launch Money Bar For New Credit Memo Transaction
        private void LaunchCreditmemoFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewCreditMemo);
            Tracking.TrackEvent(Constant.TrackingCode.CreateCreditMemo_Clicked);
        }

        public ICommand LaunchEstimateForm
        {
            get { return new DelegatedCommand(LaunchEstimateFormCommand); }
        }

        //Command to launch Money Bar For New Estimate Transaction
        private void LaunchEstimateFormCommand()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewEstimate);
            Tracking.TrackEvent(Constant.TrackingCode.CreateEstimate_Clicked);
        }

        public ICommand LaunchEditSelectedTrans
        {
            get { return new DelegatedCommand(LaunchEditSelectedTransCommandExecute, MenuItemCommandCanExecute); }
        }

        public ICommand LaunchNewBill
        {
            // The new bill and purchase order commands use MenuItemCommandCanExecute, so they need
            // a highlighted row even though they open blank forms.
            get { return new DelegatedCommand(LaunchNewBillForm, MenuItemCommandCanExecute); }
        }

        public ICommand LaunchNewPurchaseOrder
        {
            get { return new DelegatedCommand(LaunchNewPurchaseOrderForm, MenuItemCommandCanExecute); }
        }

        public void LaunchNewBillForm()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewBill);
            Tracking.TrackEvent(Constant.TrackingCode.CreateBill_Clicked);
        }

        public void LaunchNewPurchaseOrderForm()
        {
            _proxyToQb.OnExecuteQBCommandQBMoneyBar(kQBCommandNewPurchaseOrder);
            Tracking.TrackEvent(Constant.TrackingCode.CreatePurchaseOrder_Clicked);
        }
        

        // Command to launch Money Bar For Editing Selected Transaction
        public void LaunchEditSelectedTransCommandExecute()
        {
             // Picks the open-form template by the row's type text and fills in TransId; a Payment
             // row with id 8 gives "qbw:recvpmts?MasterRecordNumber=8". Credit Memo and Credit
             // Note share one template. A type with no case leaves the command empty, and the
             // empty string is still sent.
             string launchEditSelectedTxnMoneybarCommand = "";
             // Relies on the command's CanExecute having seen a selected row.
             int transactionId = selectedItem.TransId;
           
                switch (selectedItem.Type)
                {
                    case "Invoice":
                        launchEditSelectedTxnMoneybarCommand = String.Format(kQBCommandOpenInvoice, transactionId);
                        break;

                    case "Estimate":
                        launchEditSelectedTxnMoneybarCommand = String.Format(kQBCommandOpenEstimate, transactionId);
                        break;

                    case "Sales Order":
                        launchEditSelectedTxnMoneybarCommand = String.Format(kQBCommandOpenSalesOrder, transactionId);
                        break;

                    case "Payment":
                        launchEditSelectedTxnMoneybarCommand = String.Format(kQBCommandOpenReceivePayment, transactionId);
                        break;

                    case "Sales Receipt":
                        launchEditSelectedTxnMoneybarCommand = String.Format(kQBCommandOpenSalesReceipt, transactionId);
                        break;

                    case "Credit Memo":
                    case "Credit Note":
                        launchEditSelectedTxnMoneybarCommand = String.Format(kQBCommandOpenCreditMemo, transactionId);
                        break;

                    case "Stmt Charge":
                        launchEditSelectedTxnMoneybarCommand = String.Format(kQBCommandOpenStatmentChange, transactionId);
                        break;

                    case "General Journal":
                        launchEditSelectedTxnMoneybarCommand = String.Format(kQBCommandOpenGeneralJournal, transactionId);
                        break;
                        
                    case "Bill":
                        launchEditSelectedTxnMoneybarCommand = String.Format(kQBCommandOpenBill, transactionId);
                        break;
                    case "Purchase Order":
                        launchEditSelectedTxnMoneybarCommand = String.Format(kQBCommandOpenPurchaseOrder, transactionId);
                        break;
                }
                _proxyToQb.OnExecuteQBCommandQBMoneyBar(launchEditSelectedTxnMoneybarCommand);
            
        }

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the same event as OnPropertyChanged. The two menu setters use this one.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
        }

        /// <summary>
        /// Set once in the constructor.
        /// </summary>
        public string NumberOfUnbilledTimeCosts { get; set; }
        public string UnbilledTimeCostsContent { get; set; }

        public string IsSalesOrderEnabled
        {
            get { return _salesOrderVisibility; }
            set
            {
                _salesOrderVisibility = value;
                OnPropertyChanged("IsSalesOrderEnabled");
            }
        }

        public string IsEstimatesEnabled
        {
            get { return _estimatesVisibility; }
            set
            {
                _estimatesVisibility = value;
                OnPropertyChanged("IsEstimatesEnabled");
            }
        }

        public string IsSOAndEstCollapsed
        {
            get { return _unbilledLabelVisibility; }
            set
            {
                _unbilledLabelVisibility = value;
                OnPropertyChanged("IsSOAndEstCollapsed");
            }
        }

        /// <summary>
        /// Plain auto-property, assigned once in the constructor without a change event.
        /// </summary>
        public string IsMultiUserMode { get; set; }


        public string ConvertToBillsSelected
        {
            get { return ConvertToBillsCtxtMenuStat; }
            set
            {
                ConvertToBillsCtxtMenuStat = value;
                OnPropertyChanged("ConvertToBillsSelected");
            }
        }

        public string ReceivePaymentSelected
        {
            get { return ReceivePayCtxtMenuStat; }
            set
            {
                ReceivePayCtxtMenuStat = value;
                OnPropertyChanged("ReceivePaymentSelected");
            }
        }

        public string PayBillSelected
        {
            get { return PayBillCtxtMenuStat; }
            set
            {
                PayBillCtxtMenuStat = value;
                OnPropertyChanged("PayBillSelected");
            }
        }

        public string EmailStatementChargesVisibility
        {
            get { return EmailStatementChargesCtxtMenuVisibility; }
            set
            {
                EmailStatementChargesCtxtMenuVisibility = value;
                OnPropertyChanged("EmailStatementChargesVisibility");
            }
        }
        public string UpdateStatusSelected
        {
            get { return UpdateStatusCtxtMenuStat; }
            set
            {
                UpdateStatusCtxtMenuStat = value;
                OnPropertyChanged("UpdateStatusSelected");
            }
        }

        /// <summary>
        /// Menu binding for the batch estimate entry. HideBatchEstimateOption writes its field
        /// directly.
        /// </summary>
        public string BatchEstimateEnable
        {
            get { return BatchEstimateCtxtMenuStat; }
            set
            {
                BatchEstimateCtxtMenuStat = value;
                OnPropertyChanged("BatchEstimateEnable");
            }
        }

        #endregion

        #region Skype call support

        /// <summary>
        /// Make a skype call
        /// </summary>
        public ICommand SkypeCall
        {
            get { return new DelegatedCommand(MakeASkypeCall); }
        }

        /// <summary>
        /// Opens the call URI through the shell. Any failure to start it is shown in a message box.
        /// </summary>
        private void MakeASkypeCall()
        {
            try
            {
                Process.Start("skype:helpdesk-example?call");
            }

            catch (Exception ex)
            {
                MessageBox.Show("Error while making skype call: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Identifiers for the batch menu labels. GetBatchActionOptions turns them into the texts
        /// that SelectedComboItemBatchAction compares against.
        /// </summary>
        public enum BatchActionItems
        {
            BatchActions = 0,
            PrintSelected = 1,
            Invoices = 2,
            SalesOrders = 3,
            SalesReceipt = 4,
            CreditMemos = 5,
            MarkAsInactive = 6,
            ConsolidatedEmail = 7
        }

        /// <summary>
        /// Identifiers for the manage-transaction menu labels produced by
        /// ManagedTransactionOptions.
        /// </summary>
        public enum ManagedTransactionItems
        {
            ManageTransaction = 0,
            CreateNew = 1,
            Estimates = 2,
            SalesOrders = 3,
            Invoices = 4,
            SalesReceipt = 5,
            StatementCharges = 6,
            ReceivePayments = 7,
            EditHighlightedRow = 8,
            PurchaseOrder = 9,
            Bill = 10
        }

        /// <summary>
        /// Type identifiers that GetNameTxnTypeEnum turns into combo labels. The numbers are only
        /// identifiers, because each view builds its own combo order.
        /// </summary>
        public enum txnTypeAsEnum
        {
            All = 0,
            Estimates = 1,
            SalesOrders = 2,
            Invoices = 3,
            StatementCharges = 4,
            CreditNotesRefunds = 5,
            CreditMemosRefunds = 6,
            UnappliedPayments = 7,
            ReceivedPayments = 8,
            SalesReceipts = 9,
            GeneralJournal = 10,
            Bills = 11,
            BillsPaidByCheck = 12,
            BillsPaidByCreditCard = 13,
            PurchaseOrders = 14
        }
    }
}
