/*
 * Presents an expense-tracker widget's data to a bound view. It formats the net expense, reports
 * whether the donut chart holds only zero-state placeholder slices, and builds the text for the
 * selected date range. The date filter is kept as two linked keys, a display key and a filter key,
 * matched through InsightsRepository dictionaries by their shared DateFilterEnum value. Initialize
 * loads the filter from user preferences, CleanUp can reset it to the this-month default, and
 * changing FilterViewSelection logs, saves and refreshes the widget. Change events from
 * ExpenseTrackerData are relayed as notifications for the derived properties here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using HomePageInsights.Utils;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Model
{
    public class ExpenseTrackerModel : BaseModel
    {
        /// <summary>
        /// True when every slice's account name starts with the first zero-state name or equals the
        /// fourth; the loop stops at the first slice that matches neither.
        /// </summary>
        public bool NoDataFound
        {
            get
            {
                // Starting at true means an empty donut collection also reports no data.
                var retVal = true;

                var ct = ExpenseTrackerData.DonutParts.Count;

                string zeroStateName1 = DisplayStringResources.ZeroStateExpenseTrackerCategoryName1o2;
                string zeroStateName4 = DisplayStringResources.ZeroStateExpenseTrackerCategory4Name;

                for (int i = 0; i < ct; i++)
                {
                    string acctname = ExpenseTrackerData.DonutParts[i].AccountName;
                    if (!(acctname.StartsWith(zeroStateName1) || acctname.Equals(zeroStateName4)))
                    {
                        retVal = false;
                        break;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Empty when either date is still DateTime.MinValue. Day filters show only the start date;
        /// other filters snap the start to the first of its month and show one date or a range.
        /// </summary>
        public string ExpTrckrFilterText
        {
            get
            {
                string retVal = String.Empty;

                var start = ExpenseTrackerData.StartDate;
                var end = ExpenseTrackerData.EndDate;

                if (!start.Equals(DateTime.MinValue) && !end.Equals(DateTime.MinValue))
                {
                    string format = DisplayStringResources.DateFormatToShow;
                    // Case-sensitive substring test on the current display key.
                    if (FilterViewSelection.Contains("day"))
                    {
                        retVal = start.ToString(format);
                    }
                    else
                    {
                        // Example: a start of 15 March becomes 1 March; if the end is exactly 1
                        // March at the same time of day, a single date is shown.
                        start = new DateTime(start.Year, start.Month, 1);
                        if (start == end)
                        {
                            retVal = start.ToString(format);       
                        }
                        else
                        {
                            retVal = string.Format(DisplayStringResources.FilterDurationFormat, start.ToString(format), end.ToString(format));    
                        }
                        
                    }

                }

                return retVal;
            }
        }

        private const DateFilterEnum DefExpTrckrFilterEnumValue = DateFilterEnum._02ThisMonth;
        private readonly CollectionView _filterView;

        private string _filterSelection;
        private string _filterViewSelection;

        public InsightsRepository InsightsRepositoryInstance
        {
            get { return InsightsRepository.Instance; }
        }


        /// <summary>
        /// Works on the absolute value. Amounts above one million are divided by a million and
        /// suffixed with M, so 2,345,678 becomes "2.35M". The fixed en-US culture gives comma
        /// separators and a dot decimal whatever the user's culture. Negative results are then
        /// wrapped in the NegativeAmount format.
        /// </summary>
        public string DisplayNetExpenseAmount
        {
            get
            {
                string displayAmount;
                decimal amount = ExpenseTrackerData.NetExpense;
                var negative = amount < 0;
                if (negative)
                {
                    amount *= -1;
                }

                // Exactly 1,000,000 is not over the limit and shows as "1,000,000.00".
                var over1M = amount > 1000000;
                if (over1M)
                {
                    displayAmount = (amount / 1000000M).ToString("N2", new CultureInfo("en-US")) + "M";
                   
                }
                else
                {
                    displayAmount = amount.ToString("N2", new CultureInfo("en-US"));
                }

                if (negative)
                {
                    displayAmount = String.Format(DisplayStringResources.NegativeAmount, displayAmount);
                }


                // make the display amount as 0.00, if the amount * 1000 is at most 5. So, net expense amount is <= $0.005 i.e at most half a penny
                if((amount*1000) <= 5)
                {
                    // This runs after the negative wrapping and tests the absolute amount, so a
                    // value such as -0.004 also ends up as plain 0.00.
                    displayAmount = "0.00";
                }

                return displayAmount;
            }
        }

        public ObservableCollection<DonutPart> DonutPartCollection
        {
            get { return ExpenseTrackerData.DonutParts; }
        }

        /// <summary>
        /// The constructor subscribes to this object's PropertyChanged, and the donut collection
        /// exposed below is its DonutParts.
        /// </summary>
        public ExpenseTrackerDataModel ExpenseTrackerData = new ExpenseTrackerDataModel();

        public CollectionView FilterView
        {
            get { return _filterView; }
        }

        public string FilterSelection
        {
            get { return _filterSelection; }
            set { _filterSelection = value; }
        }

        public string FilterViewSelection
        {
            get { return _filterViewSelection; }
            // A null or empty value is replaced by the first display key whose enum is the
            // this-month default. The display key is mapped to its enum and then to the first
            // filter key with the same enum; a value that is not a display key makes the
            // dictionary indexer throw.
            set
            {
                // Setting the current value again skips tracking, saving and the reload.
                if (_filterViewSelection != value)
                {
                    _filterViewSelection = string.IsNullOrEmpty(value)
                                               ? InsightsRepository.Instance.DateFilterDisplayDictionary.First(
                                                   key => key.Value == DefExpTrckrFilterEnumValue).Key
                                               : value;

                    // A tracking failure is only traced, so the selection is still saved and the
                    // widget still refreshed.
                    try
                    {
                        var tracking = new TrackingInfo()
                        {
                            TrackingEvent = EventType.ExpenseFilterChanged,
                            FilterName = _filterViewSelection
                        };
                        QuickBaseLogger.TrackInsightsUsingIpd(tracking);
                    }
                    catch (Exception ex)
                    {
                        TraceMessage.Error("ExpenseTrackerModel::FilterViewSelection Tracking Exception: " + ex);
                    }

                    var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];

                    _filterSelection =
                        InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;

                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightExpenseTrackerFilterProperty,
                                                   _filterViewSelection);
                    // The widget is marked dirty first so that the following refresh includes it.
                    InsightsRepositoryInstance.MarkWidgetDirty(WidgetId.ExpenseTrackerWidget);
                    InsightsRepositoryInstance.RefreshDirtyWidgets();
                }
            }
        }

        public ExpenseTrackerModel()
        {
            // The list is built from a copy of the display keys taken at construction time.
            _filterView = new ListCollectionView(InsightsRepositoryInstance.DateFilterDisplayDictionary.Keys.ToList());

            ExpenseTrackerData.PropertyChanged += ExpenseTrackerDataModelOnPropertyChanged;
        }

        /// <summary>
        /// Always clears the loaded data. With clearAll it also resets the filter to the default by
        /// writing the fields directly, so no tracking, preference write or refresh happens, unlike
        /// the setter.
        /// </summary>
        public void CleanUp(bool clearAll)
        {
            ExpenseTrackerData.CleanUp();
            if (clearAll)
            {
                _filterViewSelection =
                    InsightsRepository.Instance.DateFilterDisplayDictionary.First(
                        key => key.Value == DefExpTrckrFilterEnumValue).Key;
                var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];

                _filterSelection =
                    InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;
            }
            // This is the same collection as ExpenseTrackerData.DonutParts.
            DonutPartCollection.Clear();
        }

        public void Initialize()
        {
            // Only an empty string selects the default; any other stored value is used as a
            // display key and must exist in the dictionary.
            string prefDate = QBProxy.ReadUserDBPreferences(StaticConstants.InsightExpenseTrackerFilterProperty);

            _filterViewSelection = prefDate == string.Empty
                                       ? InsightsRepository.Instance.DateFilterDisplayDictionary.First(
                                           key => key.Value == DefExpTrckrFilterEnumValue).Key
                                       : prefDate;
            var filterEnumVal = InsightsRepository.Instance.DateFilterDisplayDictionary[_filterViewSelection];

            _filterSelection =
                InsightsRepository.Instance.DateFilterDictionary.First(key => key.Value == filterEnumVal).Key;
        }

        /// <summary>
        /// Hands the query and its pending reader task to the data model, then registers the
        /// model's GetData with the repository to run when that task succeeds.
        /// </summary>
        public void SetContinuationTask(KeyValuePair<QueryItem, Task<IDataReader>> queryKeyValuePair)
        {
            ExpenseTrackerData.SetTask(queryKeyValuePair);
            InsightsRepositoryInstance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value,
                                                            ExpenseTrackerData.GetData);
        }

        /// <summary>
        /// Comparisons are ordinal and case-sensitive, so property names must match exactly.
        /// </summary>
        private void ExpenseTrackerDataModelOnPropertyChanged(object sender,
                                                              PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (string.Compare(propertyChangedEventArgs.PropertyName,
                               "NetExpense", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged("DisplayNetExpenseAmount");
            }

            if (string.Compare(propertyChangedEventArgs.PropertyName,
                               "DonutParts", StringComparison.Ordinal) == 0)
            {
                NotifyPropertyChanged("DonutPartCollection");
                // The filter text depends on the data model's StartDate and EndDate, so it is
                // re-raised whenever the donut parts change.
                NotifyPropertyChanged("FilterViewSelection");
                NotifyPropertyChanged("ExpTrckrFilterText");
                NotifyPropertyChanged("NoDataFound");
            
            }

            if (string.Compare(propertyChangedEventArgs.PropertyName,
                               "FinishedLoading", StringComparison.Ordinal) == 0)
            {
                // Passes the data model's loading-finished signal on through the base model.
                FinishedLoading();
            }
        }
        #region MoveMoneyButon&Header
        /// <summary>
        /// Header and button texts come straight from the display string resources.
        /// </summary>
        public string MoneyOutHeaderText
        {
            get
            {
                return DisplayStringResources.MoneyOutHeader;
            }
        }
        public string MoneyOutButtonText
        {
            get
            {
                return DisplayStringResources.MoneyOutButtonText;
            }
        }
        #endregion MoveMoneyButon&Header
    }
}
