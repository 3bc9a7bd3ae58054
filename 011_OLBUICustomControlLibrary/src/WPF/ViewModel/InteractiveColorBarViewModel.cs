/*
 * Holds four transaction counts (unmatched, rule-applied, auto-matched and manually added) and
 * derives from them the column widths, button visibility and short or long labels of a WPF color
 * bar. When a count setter sees a new value it calls UpdateWidths, which recomputes every width
 * and visibility flag. The width setters then announce the label whose text depends on that width.
 * Four commands turn button clicks into BarTypes values and pass them to the IColorBarContainer
 * registered through RegisterCallbackInterface. A static CurrentInstance, replaced by the control
 * when its DataContext changes, gives other code a shared instance.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;
using OLBUICustomControlLibrary.Resources;
using ManagedCommon.Commands;
using System.Windows.Input;
using System.Data;
using System.Windows;

namespace OLBUICustomControlLibrary.WPF.ViewModel
{
    /// <summary>
    /// Represents the View model for Color Bar Control Usage
    /// </summary>
    public class InteractiveColorBarViewModel : INotifyPropertyChanged
    {

        #region Declarations

        public bool IsTransactionListInvoked;
        public delegate void setTotalTransactionCount(int TotalTxnCount);
        public event setTotalTransactionCount SetTotalTransactionCount;        
        /// <summary>
        /// TotalTxnsFromBank's setter invokes SetTotalTransactionCount directly whenever this flag
        /// is true, so it should be true only while a handler is attached to that event.
        /// </summary>
        public bool IsTotalTxnCountEventSubscribed;
        /// <summary>
        /// Pixel width for an unmatched, auto-matched or manually added column whose share is under
        /// 16%. The label getters compare against it to choose the short label text.
        /// </summary>
        private const string MinWidth = "44";
        /// <summary>
        /// Pixel floor for the rule-applied column, which its label getter compares against instead
        /// of MinWidth.
        /// </summary>
        private const string MinWidth3 = "50";

        #endregion

        #region IsButtonVisible properties

        /// <summary>
        /// All four start true, so every button shows until the first count change runs
        /// UpdateWidths.
        /// </summary>
        private bool _isManuallyAddedButtonVisible = true;
        private bool _isAutoMatchedButtonVisible = true;
        private bool _isRulesAppliedButtonVisible = true;
        private bool _isUnMatchedButtonVisible = true;            



        /// <summary>
        /// Each command is created in the constructor, ignores its parameter and reports one
        /// BarTypes value through FireBarClicked.
        /// </summary>
        public ICommand LaunchUnmatchedCommand { 
            get;
            set;
        }
        public ICommand LaunchRuleAppliedCommand { get; set; }
        
        public ICommand LaunchAutoMatchedCommand { get; set; }
       
        public ICommand LaunchManuallyAddedCommand { 
            get;
            set;
        }


        /// <summary>
        /// UpdateWidths sets this to whether TxnCntManAdded is positive. A value set directly lasts
        /// only until the next count change.
        /// </summary>
        public bool IsManuallyAddedButtonVisible
        {
            get
            {
                return _isManuallyAddedButtonVisible;
            }
            set
            {
                _isManuallyAddedButtonVisible = value;
                this.NotifyPropertyChanged("IsManuallyAddedButtonVisible");
            }

        }

        /// <summary>
        /// Gets and sets the AutoMatched Button visibility as per availiblity of AutoMatched Transactions
        /// </summary>
        public bool IsAutoMatchedButtonVisible
        {
            get
            {
                return _isAutoMatchedButtonVisible;
            }
            set
            {
                _isAutoMatchedButtonVisible = value;
                this.NotifyPropertyChanged("IsAutoMatchedButtonVisible");
            }

        }

        /// <summary>
        /// Gets and sets the RuleApplied Button visibility as per availiblity of Rule applied Transactions
        /// </summary>
        public bool IsRulesAppliedButtonVisible
        {
            get
            {
                return _isRulesAppliedButtonVisible;
            }
            set
            {
                _isRulesAppliedButtonVisible = value;
                this.NotifyPropertyChanged("IsRulesAppliedButtonVisible");
            }

        }

        /// <summary>
        /// Gets and sets the Unmatched Button visibility as per availiblity of Unmatched Transactions
        /// </summary>
        public bool IsUnMatchedButtonVisible
        {
            get
            {
                return _isUnMatchedButtonVisible;
            }
            set
            {
                _isUnMatchedButtonVisible = value;
                this.NotifyPropertyChanged("IsUnMatchedButtonVisible");
            }

        }

        #endregion


        /// <summary>
        /// Represents ViewModel Constructor
        /// </summary>
        public InteractiveColorBarViewModel()
        {            
            // No count is set here, so the width strings stay empty and every label getter returns
            // the long text until a count first changes.
            LaunchUnmatchedCommand = new DelegateCommand<object>(this.OnLaunchUnmatchedCommand);
            LaunchRuleAppliedCommand = new DelegateCommand<object>(this.OnLaunchRuleAppliedCommand);
            LaunchAutoMatchedCommand = new DelegateCommand<object>(this.OnLaunchAutoMatchedCommand);
            LaunchManuallyAddedCommand = new DelegateCommand<object>(this.OnLaunchManuallyAddedCommand);

        }

        private void OnLaunchUnmatchedCommand(object obj) 
        { 
            FireBarClicked(WPF.BarTypes.Unmatched); 
        }
        private void OnLaunchRuleAppliedCommand(object obj) 
        {
            // A rule-applied click is reported as BarTypes.Renamed.
            FireBarClicked(WPF.BarTypes.Renamed); 
        }
        private void OnLaunchAutoMatchedCommand(object obj) 
        {
            FireBarClicked(WPF.BarTypes.AutoMatched); 
        }
        private void OnLaunchManuallyAddedCommand(object obj) 
        {
            // A manually added click is reported as BarTypes.Reviewed.
            FireBarClicked(WPF.BarTypes.Reviewed); 
        }

        #region Plumbing for clicking ColorBars

        /// <summary>
        /// Only one container is held at a time; registering another replaces it.
        /// </summary>
        private IColorBarContainer _container;

        public void RegisterCallbackInterface(IColorBarContainer parent)
        {
            _container = parent;
        }

        public void UnRegisterCallbackInterface(IColorBarContainer parent)
        {
            // Clears the container only when it is the one passed in, so an older host that
            // unregisters late cannot detach a newer one.
            if (parent == _container)
                _container = null;
        }

        /// <summary>
        /// Public, so code can raise a bar click without the UI. With no container registered, the
        /// click is dropped.
        /// </summary>
        public void FireBarClicked(BarTypes clickedItem)
        {
            if (null != _container)
                _container.OnBarClicked(clickedItem);
        }

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged event.
        /// </summary>
        /// <param name="e">PropertyChanged object.</param>
        protected void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Raises PropertyChanged.
        /// </summary>
        /// <param name="name">PropertyName.</param>
        private void NotifyPropertyChanged(String name)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(name));
        }

        #region Properties

        #region Labels

        /// <summary>
        /// The resource text is upper-cased again on every read.
        /// </summary>
        public string NewTxnsLabel
        {
            get
            {
                return Resource.StatusBar_NewTxnsLabel.ToUpper();
            }
        }

        public string TxnsInRegLabel
        {
            get
            {
                return Resource.StatusBar_TxnsInRegLabel.ToUpper();
            }
        }

        public string TxnCntTotalToReviewLabel
        {
            get
            {
                // The choice depends on the width, not the count: the short text is used only when
                // UpdateWidths has pinned the column to MinWidth. For example, 1 unmatched out of
                // 10 to review is a share of 0.1, below 0.16, so the width is "44" and the label
                // is short.
                if (WidthUnmatched != MinWidth)
                    return Resource.StatusBar_TxnCntUnmatchedLabel.ToUpper();
                else
                    return Resource.StatusBar_TxnCntUnmatchedLabelSmall.ToUpper();
            }
        }

        public string TxnCntRuleAppldLabel
        {
            get
            {
                // Compares against MinWidth3 because the rule-applied column is pinned to "50",
                // not "44".
                if (WidthRuleAppld != MinWidth3)
                    return Resource.StatusBar_TxnCntRuleAppldLabel.ToUpper();
                else
                    return Resource.StatusBar_TxnCntRuleAppldLabelSmall.ToUpper();
            }
        }

        public string TxnCntAutoMatchdLabel
        {
            get
            {
                // The auto-matched share is measured against the grand total, not the to-review
                // subtotal.
                if (WidthAutoMatchd != MinWidth)
                    return Resource.StatusBar_TxnCntAutoMatchdLabel.ToUpper();
                else
                    return Resource.StatusBar_TxnCntAutoMatchdLabelSmall.ToUpper();
            }
        }

        public string TxnCntManAddedLabel
        {
            get
            {
                if (WidthManAdded != MinWidth)
                    return Resource.StatusBar_TxnCntManAddedLabel.ToUpper();
                else
                    return Resource.StatusBar_TxnCntManAddedLabelSmall.ToUpper();
            }
        }

        #endregion

        #region Widths

        /// <summary>
        /// Widths are strings in WPF GridLength form: either a share followed by "*" (star sizing)
        /// or a fixed pixel count. The unmatched and rule-applied columns split the to-review
        /// subtotal between them. The to-review group, auto-matched and manually added columns are
        /// shares of the grand total.
        /// </summary>
        private void UpdateWidths()
        {
            // The to-review subtotal matches TxnCntTotalToReview, but it is read here through the
            // public properties.
            var countTotalToReview = TxnCntUnmatched + TxnCntRuleAppld;
            var countTotal = countTotalToReview + TxnCntAutoMatchd + TxnCntManAdded;

            //Set default width to 44px(This width can accommodate 4(max) digits)
            //Check for relative width Must be 16% and above to accommodate 4 chars
            //if the relative width exceeds 44px, we set the default width as relative width else set minimum width

            double relWidthRuleAppld = 0;
            double relWidthUnmatched = 0;
            double countTotalToReviewWidth = 0;
            double relWidthAutoMatchd = 0;
            double relWidthManAdded = 0;
            // A column whose share falls below 16% is pinned to pixels. The combined to-review
            // group uses twice that threshold, 32%.
            double minimumWidthPercentage = 0.16;
            double minwidthPercentage = minimumWidthPercentage * 2;

            // Fixed pixel width for the to-review group when its share of the grand total is under
            // 32%.
            string minwidthUnmatchedRuleAppld = "90";

            // A zero total makes every share 0 instead of dividing by zero, so those columns get
            // "0*".
            countTotalToReviewWidth = countTotal > 0 ? (double)countTotalToReview / countTotal : 0;
            relWidthAutoMatchd = countTotal > 0 ? (double)TxnCntAutoMatchd / countTotal : 0;
            relWidthManAdded = countTotal > 0 ? (double)TxnCntManAdded / countTotal : 0;

            // The subtotal is split only when there is something to review; otherwise both shares
            // stay 0.
            if (countTotalToReview > 0)
            {
                relWidthRuleAppld = countTotalToReview > 0 ? (double)TxnCntRuleAppld / countTotalToReview : 0;
                relWidthUnmatched = countTotalToReview > 0 ? (double)TxnCntUnmatched / countTotalToReview : 0;

            }

            // The 10-pixel separator appears only when the to-review group and at least one of
            // auto-matched or manually added are both non-empty.
            WidthSeparator = countTotalToReview == 0 || countTotalToReview == countTotal ? "0" : "10";
            // Example: unmatched 8, rule-applied 1, auto-matched 1, manually added 0. The total is
            // 10 and the subtotal is 9. The rule-applied share is 1/9 ≈ 0.111, below 0.16, so it
            // gets "50". Unmatched gets 8/9, about 0.889, followed by "*". The group gets "0.9*".
            // Auto-matched has a share of 0.1 and gets "44". Manually added gets "0*", and the
            // separator is "10".
            WidthRuleAppld = TxnCntRuleAppld > 0 && relWidthRuleAppld < minimumWidthPercentage ? MinWidth3 : relWidthRuleAppld.ToString(CultureInfo.InvariantCulture) + "*";
            // A zero count skips the pixel floor, so an empty column gets a zero star share
            // instead of MinWidth.
            WidthUnmatched = TxnCntUnmatched > 0 && relWidthUnmatched < minimumWidthPercentage ? MinWidth : relWidthUnmatched.ToString(CultureInfo.InvariantCulture) + "*";
            // The to-review group gets its pixel floor only when it has items and its share is
            // under 32%.
            WidthUnmatchedAndRuleAppld = countTotalToReview > 0 && countTotalToReviewWidth < minwidthPercentage ? minwidthUnmatchedRuleAppld : countTotalToReviewWidth.ToString(CultureInfo.InvariantCulture) + "*";
            WidthAutoMatchd = TxnCntAutoMatchd > 0 && relWidthAutoMatchd < minimumWidthPercentage ? MinWidth : relWidthAutoMatchd.ToString(CultureInfo.InvariantCulture) + "*";
            WidthManAdded = TxnCntManAdded > 0 && relWidthManAdded < minimumWidthPercentage ? MinWidth : relWidthManAdded.ToString(CultureInfo.InvariantCulture) + "*";

            // Visibility follows only whether each count is positive, not the computed widths.
            IsUnMatchedButtonVisible = TxnCntUnmatched > 0 ? true : false;
            IsManuallyAddedButtonVisible = TxnCntManAdded > 0 ? true : false;
            IsRulesAppliedButtonVisible = TxnCntRuleAppld > 0 ? true : false;
            IsAutoMatchedButtonVisible = TxnCntAutoMatchd > 0 ? true : false;


        }

        #endregion

        #region TxnCnt
        private int _txnCntRuleAppld = 0;
        public int TxnCntRuleAppld
        {
            get
            {
                return _txnCntRuleAppld;
            }
            set
            {
                // Setting an equal value returns early, so neither UpdateWidths nor any
                // notification runs. UpdateWidths runs before this count's own notification, so
                // listeners already see the new widths.
                if (_txnCntRuleAppld != value)
                {
                    _txnCntRuleAppld = value;
                    UpdateWidths();
                    this.NotifyPropertyChanged("TxnCntRuleAppld");
                    // TxnCntTotalToReview has no setter, so its change is announced from both of
                    // the counts that make it up.
                    this.NotifyPropertyChanged("TxnCntTotalToReview");
                }
            }
        }

        private int _txnCntUnmatched = 0;
        public int TxnCntUnmatched
        {
            get
            {
                return _txnCntUnmatched;
            }
            set
            {
                if (_txnCntUnmatched != value)
                {
                    _txnCntUnmatched = value;
                    UpdateWidths();
                    this.NotifyPropertyChanged("TxnCntUnmatched");
                    this.NotifyPropertyChanged("TxnCntTotalToReview");
                }
            }
        }

        /// <summary>
        /// Computed from the backing fields on every read and never stored.
        /// </summary>
        public int TxnCntTotalToReview
        {
            get
            {
                return _txnCntUnmatched + _txnCntRuleAppld;
            }
        }

        private int _txnCntAutoMatchd = 0;
        public int TxnCntAutoMatchd
        {
            get
            {
                return _txnCntAutoMatchd;
            }
            set
            {
                // Auto-matched is not part of the to-review subtotal, so TxnCntTotalToReview is
                // not announced here.
                if (_txnCntAutoMatchd != value)
                {
                    _txnCntAutoMatchd = value;
                    UpdateWidths();
                    this.NotifyPropertyChanged("TxnCntAutoMatchd");
                }
            }
        }

        private int _txnCntManAdded = 0;
        public int TxnCntManAdded
        {
            get
            {
                return _txnCntManAdded;
            }
            set
            {
                // Manually added is also outside the subtotal. Changing it still recomputes every
                // width and the separator.
                if (_txnCntManAdded != value)
                {
                    _txnCntManAdded = value;
                    UpdateWidths();
                    this.NotifyPropertyChanged("TxnCntManAdded");
                }
            }
        }

        /// <summary>
        /// The count setters never update this total; only UpdateTotalCount or a direct assignment
        /// changes it.
        /// </summary>
        private int _totTxnsFromBank = 0;
        public int TotalTxnsFromBank
        {
            get
            {
                return _totTxnsFromBank;
            }
            set
            {
                // There is no equality check, so assigning the same value still raises the event
                // and the notification.
                _totTxnsFromBank = value;
                if (IsTotalTxnCountEventSubscribed)
                {
                    // The handler receives the total minus the manually added count. For example,
                    // a total of 10 with 2 manually added passes 8.
                    SetTotalTransactionCount(TotalTxnsFromBank - TxnCntManAdded);
                }
                this.NotifyPropertyChanged("TotalTxnsFromBank");
            }
        }

        #endregion


        #region Widths For Controls 

        /// <summary>
        /// The width fields start empty. Empty never equals MinWidth or MinWidth3, so the labels
        /// stay long until UpdateWidths assigns real widths.
        /// </summary>
        private string _widthRuleAppld = string.Empty;
        private string _widthUnmatchedAndRuleAppld = string.Empty;
        private string _widthUnmatched = string.Empty;
        private string _widthAutoMatchd = string.Empty;
        private string _widthManAdded = string.Empty;
        private string _widthSeparator = string.Empty;

        public string WidthRuleAppld
        {
            get
            {
                return _widthRuleAppld;
            }
            set
            {
                if (value != _widthRuleAppld)
                {
                    _widthRuleAppld = value;
                    this.NotifyPropertyChanged("WidthRuleAppld");
                    // A width change can flip the rule-applied label between short and long, so
                    // that label is announced again.
                    this.NotifyPropertyChanged("TxnCntRuleAppldLabel");
                }
            }
        }

        public string WidthUnmatchedAndRuleAppld
        {
            get
            {
                return _widthUnmatchedAndRuleAppld;
            }
            set
            {
                if (value != _widthUnmatchedAndRuleAppld)
                {
                    _widthUnmatchedAndRuleAppld = value;
                    // No label depends on the group width, so only the width itself is announced.
                    this.NotifyPropertyChanged("WidthUnmatchedAndRuleAppld");
                }
            }
        }

        public string WidthSeparator
        {
            get
            {
                return _widthSeparator;
            }
            set
            {
                if (value != _widthSeparator)
                {
                    _widthSeparator = value;
                    this.NotifyPropertyChanged("WidthSeparator");
                }
            }
        }

        public string WidthUnmatched
        {
            get
            {
                return _widthUnmatched;
            }
            set
            {
                if (value != _widthUnmatched)
                {
                    _widthUnmatched = value;
                    this.NotifyPropertyChanged("WidthUnmatched");
                    // The unmatched column's label getter is TxnCntTotalToReviewLabel, so that is
                    // the name announced here.
                    this.NotifyPropertyChanged("TxnCntTotalToReviewLabel");
                }
            }
        }

        public string WidthAutoMatchd
        {
            get
            {
                return _widthAutoMatchd;
            }
            set
            {
                if (value != _widthAutoMatchd)
                {
                    _widthAutoMatchd = value;
                    this.NotifyPropertyChanged("WidthAutoMatchd");
                    // Announces the auto-matched label because its short or long choice follows
                    // this width.
                    this.NotifyPropertyChanged("TxnCntAutoMatchdLabel");
                }
            }
        }

        public string WidthManAdded
        {
            get
            {
                return _widthManAdded;
            }
            set
            {
                if (value != _widthManAdded)
                {
                    _widthManAdded = value;
                    this.NotifyPropertyChanged("WidthManAdded");
                    // Announces the manually added label because its short or long choice follows
                    // this width.
                    this.NotifyPropertyChanged("TxnCntManAddedLabel");
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Starts as a new instance with no container registered. The control's DataContext handler
        /// replaces it, after which changes made through an earlier reference no longer reach the
        /// bound view model.
        /// </summary>
        public static InteractiveColorBarViewModel CurrentInstance = new InteractiveColorBarViewModel();


        /// <summary>
        /// Update the total transaction count for statusbar
        /// </summary>
        public void UpdateTotalCount()
        {
            // Sums the backing fields and assigns the result, which notifies listeners and may
            // raise SetTotalTransactionCount. For example, counts of 3, 2, 4 and 1 give 10, and a
            // subscribed handler receives 9.
            TotalTxnsFromBank = _txnCntUnmatched + _txnCntRuleAppld + _txnCntAutoMatchd + _txnCntManAdded;
        }

    }

}
