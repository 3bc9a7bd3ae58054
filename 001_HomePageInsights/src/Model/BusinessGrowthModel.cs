/*
 * Turns the two period income totals supplied by BusinessGrowthDataModel into the figures, labels
 * and bar-chart data of a business growth view, and lets the user pick the comparison period.
 * SetContinuationTask registers BusinessGrowthDataModel.GetData as the success handler of the
 * growth query. When the data model then raises PropertyChanged for ThisPeriodTotalIncome,
 * BusinessGrowthDataModelOnPropertyChanged negates and rescales both totals, computes percentage
 * growth and trend, builds legend texts with SetLegendValues, sets the axis range, rebuilds
 * NetSalesList and NetSalesView, and raises notifications. The scale multiplier lives in the
 * static StaticConstants.BGCarouselScaleMultiplier, which every display amount and YAxisTitle read
 * back. The filter is kept as a display key and as the matching key of a second dictionary;
 * changing it saves the choice through QBProxy and refreshes dirty widgets.
 */
using System;
using System.Collections.Generic;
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
    public class BusinessGrowthModel : BaseModel
    {
        #region Private Members

        private const BizHealthDateComparisonFilterEnum DefBhFilterEnumValue = BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year;
        /// <summary>
        /// Holds exactly two bars after a recalculation: the previous period first, then the
        /// current one. Each is keyed by its uppercased legend text and holds its scaled income.
        /// </summary>
        private List<KeyValuePair<String, Decimal>> _netSalesList = new List<KeyValuePair<String, Decimal>>();

        /// <summary>
        /// Replaced with a new ListCollectionView after each recalculation, so bindings pick up the
        /// refilled list through the NetSalesView notification.
        /// </summary>
        private CollectionView _netSalesView;
        /// <summary>
        /// Set true once a growth figure exists. That includes the case where both periods are
        /// zero, which then shows "0%" rather than "N/A".
        /// </summary>
        private bool _isBizGrowthCalculated = false;
        private String _currentPeriodText = String.Empty;
        private String _prevPeriodText = String.Empty;
        private Decimal _interval;

        public BusinessGrowthDataModel BusinessGrowthDataModel = new BusinessGrowthDataModel();

        #endregion


        public List<KeyValuePair<String, Decimal>> NetSalesList
        {
            get { return _netSalesList; }
        }

        public CollectionView NetSalesView
        {
            get
            {
                return _netSalesView;
            }
        }
        public Boolean DisplayBusinessGrowthTrendApplicable { get; set; }
        public Decimal BusinessGrowth { get; set; }
        public Int32 BusinessGrowthTrend { get; set; }
        public Decimal SalesGrowthValueChange { get; set; }
        public Decimal ThisPeriodTotalIncome { get; set; }
        public Decimal LastPeriodTotalIncome { get; set; }
        public String DisplayBusinessGrowthTitle
        {
            get
            {
                return DisplayStringResources.BusinessGrowthPageTitle;
            }
        }
        public String DisplayBusinessGrowthTooltip
        {
            get
            {
                return DisplayStringResources.BusinessGrowthToolTip;
            }
        }

        /// <summary>
        /// Chooses the tooltip text from the current period's sign. A zero current income gets the
        /// "both periods zero" text; otherwise the format receives "-" for a negative income and an
        /// empty string for a positive one.
        /// </summary>
        public String BizGrowthLastPeriodZeroIncomeTooltip
        {
            get
            {
                if (ThisPeriodTotalIncome == 0.0m)
                {
                    return DisplayStringResources.BusinessGrowthLastPeriodThisPeriodZeroIncomeTooltipText;
                }
                return String.Format(DisplayStringResources.BusinessGrowthLastPeriodZeroIncomeTooltipText, ThisPeriodTotalIncome < 0.0m ? "-" : String.Empty);
            }
        }

        public String TotalIncomeText
        {
            get
            {
                return DisplayStringResources.TotalIncomeText;
            }
        }

        /// <summary>
        /// Returns "N/A" until a growth value has been computed. Multiples of 10 are printed
        /// without decimals and all other values with one, using en-US grouping, and only positive
        /// values get a "+" prefix. For example 20.0 gives "+20%", 12.5 gives "+12.5%", -7.3 gives
        /// "-7.3%" and 100000 gives "+100,000%".
        /// </summary>
        public String DisplayBusinessGrowth
        {
            get
            {
                if (_isBizGrowthCalculated == true)
                {
                    var format = (BusinessGrowth % 10.0m == 0.0m) ? "N0" : "N1";
                    var valueFormat = (BusinessGrowth > 0.0m) ? "+{0}%" : "{0}%";
                    return String.Format(valueFormat, BusinessGrowth.ToString(format, new CultureInfo("en-US")));
                }
                return "N/A";
            }
        }

        public Boolean DisplayPercentageApplicable
        {
            get
            {
                return _isBizGrowthCalculated;
            }
        }
        /// <summary>
        /// A trend of zero counts as an increase when choosing the base text. A zero trend is then
        /// reworded, and every path formats the text with the lower-cased filter selection, or with
        /// that selection minus its leading "compared to ".
        /// </summary>
        public String DisplayBusinessGrowthTrendDetails
        {
            get
            {
                var trendText = ((BusinessGrowthTrend) >= 0
                                     ? DisplayStringResources.TotalIncomeIncreasedText
                                     : DisplayStringResources.TotalIncomeDecreasedText);
                if (BusinessGrowthTrend == 0)
                {
                    // Each First call throws InvalidOperationException if the display dictionary
                    // has no entry for the requested enum value. The "-to-date" and "-to-last
                    // month" checks work on lower-cased text, so they ignore case.
                    if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Fiscal_Quarter_Last_Year).First().Key.ToString() == _filterViewSelection || InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Month_Last_Year).First().Key.ToString() == _filterViewSelection || _filterViewSelection.ToLower().Contains("-to-date") || _filterViewSelection.ToLower().Contains("-to-last month"))
                    {
                        trendText = DisplayStringResources.BGDetailsZeroIncrementData;
                    }

                    else
                    {

                        trendText = DisplayStringResources.BGDetailsNoDifferenceSinceText;
                        // Strips a leading "compared to " so the text reads naturally. For example
                        // "Compared to last month" becomes "last month" before it is inserted into
                        // the "no difference since" text.
                        String selectedDate = FilterViewSelection.ToLower();
                        String pattern = "compared to ";
                        if (selectedDate.Contains(pattern))
                            selectedDate = selectedDate.Substring(pattern.Length);
                        return String.Format(trendText, selectedDate);
                    }
                }
                return String.Format(trendText, FilterViewSelection.ToLower());
            }
        }
        /// <summary>
        /// Shows only the size of the change; the direction comes from the trend texts. The value
        /// is already in unscaled units because the handler multiplies the multiplier back in.
        /// </summary>
        public String DisplaySalesGrowthValueChange
        {
            get
            {
                return Math.Abs(SalesGrowthValueChange).ToString("N2", new CultureInfo("en-US"));
            }
        }
        public String DisplayLastPeriodTotalIncome
        {
            get
            {
                // The stored totals are divided by the shared scale multiplier, so multiplying
                // here restores the original amount. For example, with a multiplier of 1000 a
                // stored 1.5 prints as "1,500.00".
                return (LastPeriodTotalIncome * StaticConstants.BGCarouselScaleMultiplier).ToString("N2", new CultureInfo("en-US"));
            }
        }

        public String DisplayAbsoluteLastPeriodTotalIncome
        {
            get
            {
                // Same scaling as DisplayLastPeriodTotalIncome, but the sign is dropped.
                return Math.Abs(LastPeriodTotalIncome * StaticConstants.BGCarouselScaleMultiplier).ToString("N2", new CultureInfo("en-US"));
            }
        }

        public String DisplayThisPeriodTotalIncome
        {
            get
            {
                return (ThisPeriodTotalIncome * StaticConstants.BGCarouselScaleMultiplier).ToString("N2", new CultureInfo("en-US"));
            }
        }
        public String DisplayCurrentPeriod { get; set; }
        public String DisplayCurrentPeriodText { get; set; }
        public String DisplayLastPeriodText { get; set; }
        /// <summary>
        /// The getter always returns the uppercase form. NetSalesList keys are built from this
        /// getter, so they match the comparison in SelectedBarKey.
        /// </summary>
        public string CurrentPeriodText
        {
            // SetLegendValues writes the backing field directly and skips this setter's
            // notification. The handler raises "CurrentPeriodText" afterwards.
            get { return _currentPeriodText.ToUpper(); }
            set
            {
                _currentPeriodText = value;
                NotifyPropertyChanged("CurrentPeriodText");

            }
        }
        public string PrevPeriodText
        {
            get { return _prevPeriodText.ToUpper(); }
            set
            {
                _prevPeriodText = value;
                NotifyPropertyChanged("PrevPeriodText");
            }
        }


        public DateTime ThisPeriodStartDate { get; set; }
        public DateTime ThisPeriodEndDate { get; set; }
        public DateTime LastPeriodStartDate { get; set; }
        public DateTime LastPeriodEndDate { get; set; }

        /// <summary>
        /// Pass-through to the data model, which owns these flags.
        /// </summary>
        public bool HasTotalIncomeDataForPrevPeriod
        {
            get { return BusinessGrowthDataModel.HasTotalIncomeDataForPrevPeriod; }

        }

        public bool HasTotalIncomeDataForCurrentPeriod
        {
            get { return BusinessGrowthDataModel.HasTotalIncomeDataForCurrentPeriod; }
        }
        /// <summary>
        /// True when the data model reports no transactions. The handler re-raises it whenever
        /// "HasTransactions" changes.
        /// </summary>
        public bool NoDataFound
        {
            get { return !BusinessGrowthDataModel.HasTransactions; }
        }

        public string Seperator
        {
            get { return DisplayStringResources.SeperatorCharacter; }
        }
        
    /// <summary>
    /// Inserts the absolute income change, formatted N2 in en-US, into the increased or decreased
    /// text. As in DisplayBusinessGrowthTrendDetails, a zero trend uses the increased text.
    /// </summary>
    public string DisplayTotalIncomeTrendText
    {
            get
            {
                var trendText = ((BusinessGrowthTrend) >= 0
                                     ? DisplayStringResources.TotalIncomeIncreasedText
                                     : DisplayStringResources.TotalIncomeDecreasedText);
            return String.Format(trendText, Math.Abs(SalesGrowthValueChange).ToString("N2", new CultureInfo("en-US")));
    }
    }

        /// <summary>
        /// Builds an axis range that always includes zero. The lower end is the smaller total
        /// capped at 0, and the upper end is the larger total raised to at least 0.
        /// GraphInterval.GetDecimalInterval picks a step for that span with 4 as its last argument,
        /// and two steps of padding are added above the maximum and below a negative minimum. A
        /// minimum of exactly 0 stays at 0.
        /// </summary>
        private void SetInterval()
        {
            var minValue = ((ThisPeriodTotalIncome > LastPeriodTotalIncome)
                                ? LastPeriodTotalIncome
                                : ThisPeriodTotalIncome);
            minValue = (minValue > 0.0m ? 0.0m : minValue);

            var maxValue = ((ThisPeriodTotalIncome < LastPeriodTotalIncome)
                                ? LastPeriodTotalIncome
                                : ThisPeriodTotalIncome);
            maxValue = (maxValue < 0.0m ? 0.0m : maxValue);

            Interval = GraphInterval.GetDecimalInterval(minValue, maxValue, 4);
            // Example: totals of 3 and -1 with a returned interval of 1 give MinValue -3 and
            // MaxValue 5.
            MinValue = minValue == 0.0m ? 0.0m : minValue - (2.0m * Interval);
            MaxValue = maxValue + (2.0m * Interval);
        }




        public Decimal Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                // Notifies only on a real change. MinValue and MaxValue have no notification of
                // their own, so the handler raises them by name.
                if (_interval != value)
                {
                    _interval = value;
                    NotifyPropertyChanged("Interval");
                }
            }
        }

        public Decimal MinValue { get; private set; }

        public Decimal MaxValue { get; private set; }




        /// <summary>
        /// Exposes the InsightsRepository singleton as an instance member.
        /// </summary>
        public InsightsRepository InsightsRepositoryInstance
        {
            get
            {
                return InsightsRepository.Instance;
            }
        }
        #region Constructor

        /// <summary>
        /// Starts with the default comparison, Compared_To_Last_Fiscal_Year. The display dictionary
        /// maps user-facing keys to the enum, and BizHealthDateComparisonFilterDictionary maps a
        /// second set of keys to the same enum. The constructor subscribes to the data model before
        /// any query result can arrive.
        /// </summary>
        public BusinessGrowthModel()
        {

            DisplayLastPeriodText = string.Empty;
            DisplayCurrentPeriodText = string.Empty;
            DisplayCurrentPeriod = string.Empty;
            _filterView = new ListCollectionView(InsightsRepositoryInstance.BizHealthDateComparisonFilterDisplayDictionary.Keys.ToList());
            _filterViewSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.First(key => key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year).Key;
            BizHealthDateComparisonFilterEnum filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
            // Resolves the key in the second dictionary whose value matches the selected display
            // key's enum, so both selections always refer to the same comparison.
            _filterSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary.First(key => key.Value == filterEnumVal).Key;
            _netSalesView = new ListCollectionView(NetSalesList);
            BusinessGrowthDataModel.PropertyChanged += BusinessGrowthDataModelOnPropertyChanged;
            // At construction both incomes are still 0, so the span passed to GetMultiplier here
            // is 0.
            var minmultvalue = ((ThisPeriodTotalIncome > LastPeriodTotalIncome) ? LastPeriodTotalIncome : ThisPeriodTotalIncome);
            minmultvalue = (minmultvalue > 0.0m ? 0.0m : minmultvalue);

            var maxmultvalue = ((ThisPeriodTotalIncome < LastPeriodTotalIncome) ? LastPeriodTotalIncome : ThisPeriodTotalIncome);
            maxmultvalue = (maxmultvalue < 0.0m ? 0.0m : maxmultvalue);

            StaticConstants.BGCarouselScaleMultiplier = GetMultiplier(maxmultvalue - minmultvalue);
        }
        #endregion

        #region Private Members

        /// <summary>
        /// Resets the data model and every computed figure to their empty state and clears the bar
        /// list. It does not rebuild NetSalesView or raise notifications; those happen on the next
        /// recalculation.
        /// </summary>
        private void InitData()
        {
            this.BusinessGrowthDataModel.CleanUp();
            _isBizGrowthCalculated = false;
            BusinessGrowth = 0.0m;
            BusinessGrowthTrend = 0;
            SalesGrowthValueChange = 0.0m;
            DisplayBusinessGrowthTrendApplicable = false;
            ThisPeriodTotalIncome = 0.0m;
            LastPeriodTotalIncome = 0.0m;
            this.DisplayCurrentPeriod = string.Empty;
            _netSalesList.Clear();
        }

        /// <summary>
        /// Handles only the business growth stored-procedure query; any other query view falls
        /// through the switch untouched. The task is handed to the data model, and its GetData is
        /// registered to run when the task succeeds.
        /// </summary>
        public void SetContinuationTask(KeyValuePair<QueryItem, Task<IDataReader>> queryKeyValuePair)
        {


            var queryViewToQuery = queryKeyValuePair.Key.QueryView;

            switch (queryViewToQuery)
            {
                case InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc:
                    this.BusinessGrowthDataModel.SetTask(queryKeyValuePair);
                    InsightsRepositoryInstance.RegisterSucceededHandler(queryKeyValuePair.Key, queryKeyValuePair.Value, this.BusinessGrowthDataModel.GetData);
                    break;
            }

        }



        /// <summary>
        /// Reacts to three property names from the data model. "ThisPeriodTotalIncome" triggers the
        /// full recalculation, "HasTransactions" re-raises NoDataFound, and "FinishedLoading" calls
        /// FinishedLoading. Any exception is logged, and the remaining steps for that event are
        /// skipped.
        /// </summary>
        private void BusinessGrowthDataModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            try
            {

                if (String.Compare(propertyChangedEventArgs.PropertyName, "ThisPeriodTotalIncome", StringComparison.Ordinal) == 0)
                {
                    // The list is cleared first and refilled with two entries at the end of this
                    // branch. A failure part-way leaves it empty.
                    this._netSalesList.Clear();
                    this.ThisPeriodStartDate = BusinessGrowthDataModel.ThisPeriodStartDate;
                    this.ThisPeriodEndDate = BusinessGrowthDataModel.ThisPeriodEndDate;
                    this.LastPeriodStartDate = BusinessGrowthDataModel.LastPeriodStartDate;
                    this.LastPeriodEndDate = BusinessGrowthDataModel.LastPeriodEndDate;
                    this.DisplayCurrentPeriod = String.Format("({0} - {1})", ThisPeriodStartDate.ToString("MMM dd, yyyy"), ThisPeriodEndDate.ToString("MMM dd, yyyy"));
                    // Both totals arrive from the data model with the opposite sign to the one
                    // used here. For example, a data model value of -500 becomes 500.
                    ThisPeriodTotalIncome = Decimal.Negate(BusinessGrowthDataModel.ThisPeriodTotalIncome);
                    LastPeriodTotalIncome = Decimal.Negate(BusinessGrowthDataModel.LastPeriodTotalIncome);

                    // Same span as SetInterval: the smaller total capped at 0 and the larger
                    // raised to 0. For example, this period 1200 and last period -300 give -300
                    // and 1200, so GetMultiplier receives 1500.
                    var minmultvalue = ((ThisPeriodTotalIncome > LastPeriodTotalIncome) ? LastPeriodTotalIncome : ThisPeriodTotalIncome);
                    minmultvalue = (minmultvalue > 0.0m ? 0.0m : minmultvalue);

                    var maxmultvalue = ((ThisPeriodTotalIncome < LastPeriodTotalIncome) ? LastPeriodTotalIncome : ThisPeriodTotalIncome);
                    maxmultvalue = (maxmultvalue < 0.0m ? 0.0m : maxmultvalue);

                    StaticConstants.BGCarouselScaleMultiplier = GetMultiplier(maxmultvalue - minmultvalue);
                    // Totals are stored divided by the multiplier so the chart works in scaled
                    // units. Both are divided equally, so the growth ratio below is unchanged by
                    // the scaling.
                    ThisPeriodTotalIncome = ThisPeriodTotalIncome / StaticConstants.BGCarouselScaleMultiplier;
                    LastPeriodTotalIncome = LastPeriodTotalIncome / StaticConstants.BGCarouselScaleMultiplier;



                    // Resets the result before branching, so a zero-to-zero comparison ends with
                    // growth 0 and trend 0.
                    this.BusinessGrowth = 0.0m;
                    this.BusinessGrowthTrend = 0;
                    _isBizGrowthCalculated = false;
                    this.DisplayBusinessGrowthTrendApplicable = false;
                    if (LastPeriodTotalIncome != 0)
                    {

                        // Dividing by the absolute last-period value keeps the sign of the growth
                        // equal to the sign of the change, even when the last period was negative.
                        Decimal absLastPeriodTotalIncome = LastPeriodTotalIncome;
                        if (absLastPeriodTotalIncome < 0)
                            absLastPeriodTotalIncome = Decimal.Negate(absLastPeriodTotalIncome);



                        // Example: last 200 and this 250 give (50 / 200) * 100 = 25.0. Last -200
                        // and this -100 give (100 / 200) * 100 = +50.0. The result is rounded to
                        // one decimal with midpoint values away from zero, so 12.25 becomes 12.3.
                        Decimal bizGrowth = ((ThisPeriodTotalIncome - LastPeriodTotalIncome) / absLastPeriodTotalIncome) * 100;
                        this.BusinessGrowth = Decimal.Round(bizGrowth, 1, MidpointRounding.AwayFromZero);
                        this.DisplayBusinessGrowthTrendApplicable = true;
                        _isBizGrowthCalculated = true;

                        if (ThisPeriodTotalIncome > LastPeriodTotalIncome)
                        {
                            this.BusinessGrowthTrend = 1;
                        }
                        else if (ThisPeriodTotalIncome == LastPeriodTotalIncome)
                        {
                            this.BusinessGrowthTrend = 0;
                        }
                        else
                        {
                            this.BusinessGrowthTrend = -1;
                        }

                    }
                    else
                    {
                        if (ThisPeriodTotalIncome > 0.0m)
                        {
                            BusinessGrowth = 100000;
                            this.BusinessGrowthTrend = 1;
                        }
                        else if (ThisPeriodTotalIncome < 0.0m)
                        {
                            BusinessGrowth = -100000;
                            this.BusinessGrowthTrend = -1;
                        }
                        _isBizGrowthCalculated = true;
                        this.DisplayBusinessGrowthTrendApplicable = true;

                    }
                    // Multiplies the multiplier back in so the change is in original units. For
                    // example, a multiplier of 1000 with scaled totals 1.25 and 1.0 gives 250.
                    this.SalesGrowthValueChange = ((this.ThisPeriodTotalIncome * StaticConstants.BGCarouselScaleMultiplier) - (this.LastPeriodTotalIncome * StaticConstants.BGCarouselScaleMultiplier));
                    // Must run before the bars are added, because their keys come from the period
                    // texts that SetLegendValues writes.
                    SetLegendValues();

                    SetInterval();
                    // When both totals are zero the computed range is replaced by a fixed 0 to 0.5
                    // axis with 0.1 steps.
                    if ((this.ThisPeriodTotalIncome == 0 && this.LastPeriodTotalIncome == 0))
                    {
                        MinValue = 0;
                        MaxValue = 0.5m;

                        Interval = 0.1m;
                    }

                    this._netSalesList.Add(new KeyValuePair<string, decimal>(PrevPeriodText, this.LastPeriodTotalIncome));
                    this._netSalesList.Add(new KeyValuePair<string, decimal>(CurrentPeriodText, this.ThisPeriodTotalIncome));

                    this.NotifyPropertyChanged("DisplayBusinessGrowthTrendApplicable");
                    this.NotifyPropertyChanged("DisplayBusinessGrowth");
                    this.NotifyPropertyChanged("BusinessGrowthTrend");
                    this.NotifyPropertyChanged("DisplaySalesGrowthValueChange");
                    this.NotifyPropertyChanged("DisplayBusinessGrowthTrendDetails");
                    this.NotifyPropertyChanged("TotalIncomeText");
                    this.NotifyPropertyChanged("DisplayThisPeriodTotalIncome");
                    this.NotifyPropertyChanged("DisplayLastPeriodTotalIncome");
                    this.NotifyPropertyChanged("DisplayCurrentPeriod");
                    this.NotifyPropertyChanged("DisplayLastPeriodText");
                    this.NotifyPropertyChanged("DisplayCurrentPeriodText");
                    this.NotifyPropertyChanged("CurrentPeriodText");
                    this.NotifyPropertyChanged("PrevPeriodText");

                    this.NotifyPropertyChanged("MinValue");
                    this.NotifyPropertyChanged("MaxValue");

                    // A fresh view is created over the refilled list, then announced through
                    // NetSalesView.
                    this._netSalesView = new ListCollectionView(NetSalesList);
                    this.NotifyPropertyChanged("NetSalesView");

                    this.NotifyPropertyChanged("DisplayBusinessGrowthFormulaTooltipDenominator");
                    this.NotifyPropertyChanged("DisplayBusinessGrowthFormulaTooltipNumerator");

                    this.NotifyPropertyChanged("ThisPeriodStartDate");
                    this.NotifyPropertyChanged("ThisPeriodEndDate");
                    this.NotifyPropertyChanged("LastPeriodStartDate");
                    this.NotifyPropertyChanged("LastPeriodEndDate");
                    this.NotifyPropertyChanged("YAxisTitle");
                    this.NotifyPropertyChanged("DisplayPercentageApplicable");
                    this.NotifyPropertyChanged("NoDataFound");
                }
                else if (String.Compare(propertyChangedEventArgs.PropertyName, "HasTransactions", StringComparison.Ordinal) == 0)
                {

                    this.NotifyPropertyChanged("NoDataFound");

                }
                else if (String.Compare(propertyChangedEventArgs.PropertyName, "FinishedLoading", StringComparison.Ordinal) == 0)
                {
                    FinishedLoading();
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(
                    "BusinessGrowthModel::BusinessGrowthDataModelOnPropertyChanged - Exception in BusinessGrowthDataModelOnPropertyChanged: " +
                    ex);
            }
        }

        /// <summary>
        /// Builds the bar labels (short fiscal-year, month or quarter texts) and the longer legend
        /// texts for the selected comparison. The selection is matched against each filter's
        /// display key in turn. If none matches, the previous texts stay in place. "Fiscal" wording
        /// becomes the "Financial" resource when QBProxy reports the Canadian locale.
        /// </summary>
        private void SetLegendValues()
        {
            var fiscalStartMonth = InsightsRepository.Instance.FiscalStartMonth;
            string fiscalString = DisplayStringResources.FiscalString;
            if (QBProxy.GetLocale() == (int)QBLocaleCountryVersions.QBLocaleCAN)
                fiscalString = DisplayStringResources.FinancialString;
            DateTime today = new DateTime();
            // Today comes from the repository's date string. If parsing fails, TryParse leaves
            // DateTime.MinValue.
            DateTime.TryParse(InsightsRepository.Instance.Today, out today);
            int fiscalYear = 0;
            string shortFiscalYear = string.Empty;
            string shortFiscalYearNext = string.Empty;
            // With a fiscal year not starting in January, months on or after the start month
            // belong to the fiscal year ending next calendar year. For example, with an April
            // start and June 2023, fiscalYear is 2024 and the short years are "23" and "24". In
            // February 2023 they would be 2023, "22" and "23". A January start always takes the
            // else branch.
            if (fiscalStartMonth != 1 && today.Month >= fiscalStartMonth)
            {
                fiscalYear = today.Year + 1;
                shortFiscalYear = today.ToString("yy");
                shortFiscalYearNext = today.AddYears(1).ToString("yy");
            }
            else
            {
                fiscalYear = today.Year;
                shortFiscalYear = today.AddYears(-1).ToString("yy");
                shortFiscalYearNext = today.ToString("yy");

            }
            string format = "FY {0}";
            // A DateTime custom format that prints the abbreviated month and the year on two
            // lines.
            string formatMonth = string.Format("MMM{0}yyyy", Environment.NewLine);
            // Produces another format string: the quarter prefix, a {0} slot for the quarter
            // number, a newline, and "(FY {1})" for the two-digit fiscal year. Passing "{0}" and
            // "{1}" as arguments re-inserts those placeholders.
            string formatQuarter = string.Format("{0}{1}{2}(FY {3})", DisplayStringResources.PYQuarterlyTextPrefix, "{0}", Environment.NewLine, "{1}");

            if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year).First().Key.ToString() == _filterViewSelection)
            {
                this._currentPeriodText = string.Format(format, shortFiscalYearNext);
                this._prevPeriodText = string.Format(format, shortFiscalYear);
                this.DisplayCurrentPeriodText = String.Format(DisplayStringResources.ThisFiscalYearString, fiscalString);
                this.DisplayLastPeriodText = String.Format(DisplayStringResources.LastFiscalYearString, fiscalString);

            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year_To_Last_Month).First().Key.ToString() == _filterViewSelection)
            {
                this._currentPeriodText = string.Format(format, shortFiscalYearNext);
                this._prevPeriodText = string.Format(format, shortFiscalYear);
                this.DisplayCurrentPeriodText = String.Format(DisplayStringResources.ThisFiscalYearString, fiscalString);
                this.DisplayLastPeriodText = String.Format(DisplayStringResources.LastFiscalYearString, fiscalString);
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year_To_Date).First().Key.ToString() == _filterViewSelection)
            {
                this._currentPeriodText = string.Format(format, shortFiscalYearNext);
                this._prevPeriodText = string.Format(format, shortFiscalYear);
                this.DisplayCurrentPeriodText = String.Format(DisplayStringResources.ThisFiscalYearString, fiscalString);
                this.DisplayLastPeriodText = String.Format(DisplayStringResources.LastFiscalYearString, fiscalString);
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Month).First().Key.ToString() == _filterViewSelection)
            {
                // Month comparisons label the current calendar month and the one before it.
                // AddMonths crosses the year, so in January the previous label is December of the
                // prior year.
                this._currentPeriodText = today.ToString(formatMonth);
                this._prevPeriodText = today.AddMonths(-1).ToString(formatMonth);
                this.DisplayCurrentPeriodText = DisplayStringResources.ThisMonthText;
                this.DisplayLastPeriodText = DisplayStringResources.LastMonthText;
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Month_To_Date).First().Key.ToString() == _filterViewSelection)
            {
                this._currentPeriodText = today.ToString(formatMonth);
                this._prevPeriodText = today.AddMonths(-1).ToString(formatMonth);
                this.DisplayCurrentPeriodText = DisplayStringResources.ThisMonthText;
                this.DisplayLastPeriodText = DisplayStringResources.LastMonthText;
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Quarter).First().Key.ToString() == _filterViewSelection)
            {
                // Converts the calendar month to its position within the fiscal year, from 1 to
                // 12. For example, with an April start, February becomes 2 + 8 + 1 = 11 and July
                // becomes 7 - 4 + 1 = 4. The start month itself is 1.
                int month = 0;
                if (today.Month < fiscalStartMonth)
                {
                    month = today.Month + (12 - fiscalStartMonth) + 1;
                }
                else if (today.Month > fiscalStartMonth)
                {
                    month = today.Month - fiscalStartMonth + 1;
                }
                else
                {
                    month = 1;
                }

                // Maps fiscal month positions 1-3, 4-6, 7-9 and 10-12 to quarters 1-4. For
                // example, position 11 gives floor(13 / 3) = 4.
                int currentQuarter = (int)Math.Floor((month + 2m) / 3);
                this._currentPeriodText = string.Format(formatQuarter, currentQuarter, shortFiscalYearNext);//present quarter
                int prevFiscalYear = fiscalYear;
                // The quarter before Q1 is Q4 of the previous fiscal year. Its two-digit year
                // comes from fiscalYear - 1 through Substring(2), which expects a four-digit year.
                if (currentQuarter == 1)
                {
                    currentQuarter = 4;//prev quarter is q4 
                    prevFiscalYear--;
                }
                else
                {
                    currentQuarter--;
                }
                this._prevPeriodText = string.Format(formatQuarter, currentQuarter, prevFiscalYear.ToString().Substring(2));
                this.DisplayCurrentPeriodText = String.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalString);
                this.DisplayLastPeriodText = String.Format(DisplayStringResources.LastFiscalQuarterString, fiscalString);
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Quarter_To_Date).First().Key.ToString() == _filterViewSelection)
            {
                // Same fiscal-month and quarter derivation as the Compared_To_Last_Fiscal_Quarter
                // branch.
                int month = 0;
                if (today.Month < fiscalStartMonth)
                {
                    month = today.Month + (12 - fiscalStartMonth) + 1;
                }
                else if (today.Month > fiscalStartMonth)
                {
                    month = today.Month - fiscalStartMonth + 1;
                }
                else
                {
                    month = 1;
                }

                int currentQuarter = (int)Math.Floor((month + 2m) / 3);
                //1 2 3 4 5 6 7 8 9 10 11 12
                //1 1 1 2 2 2 3  3  3  4  4  4
                this._currentPeriodText = string.Format(formatQuarter, currentQuarter, shortFiscalYearNext);//present quarter
                int prevFiscalYear = fiscalYear;
                if (currentQuarter == 1)
                {
                    currentQuarter = 4;//prev quarter is q4 
                    prevFiscalYear--;
                }
                else
                {
                    currentQuarter--;
                }
                this._prevPeriodText = string.Format(formatQuarter, currentQuarter, prevFiscalYear.ToString().Substring(2));
                this.DisplayCurrentPeriodText = String.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalString);
                this.DisplayLastPeriodText = String.Format(DisplayStringResources.LastFiscalQuarterString, fiscalString);

            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Month_Last_Year).First().Key.ToString() == _filterViewSelection)
            {
                // Compares the current month with the same month one year earlier.
                this._currentPeriodText = today.ToString(formatMonth);
                this._prevPeriodText = today.AddYears(-1).ToString(formatMonth);
                this.DisplayCurrentPeriodText = DisplayStringResources.ThisMonthText;
                this.DisplayLastPeriodText = string.Format("{0} {1}", DisplayStringResources.ThisMonthText, DisplayStringResources.LastYearText);
            }
            else if (InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.Where(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_This_Fiscal_Quarter_Last_Year).First().Key.ToString() == _filterViewSelection)
            {

                // Uses the same quarter number for both bars and changes only the fiscal year,
                // from shortFiscalYearNext to shortFiscalYear.
                int month = 0;
                if (today.Month < fiscalStartMonth)
                {
                    month = today.Month + (12 - fiscalStartMonth) + 1;
                }
                else if (today.Month > fiscalStartMonth)
                {
                    month = today.Month - fiscalStartMonth + 1;
                }
                else
                {
                    month = 1;
                }

                int currentQuarter = (int)Math.Floor((month + 2m) / 3);
                this._currentPeriodText = string.Format(formatQuarter, currentQuarter, shortFiscalYearNext);//present quarter
                this._prevPeriodText = string.Format(formatQuarter, currentQuarter, shortFiscalYear);
                this.DisplayCurrentPeriodText = String.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalString);
                this.DisplayLastPeriodText = string.Format("{0} {1}", String.Format(DisplayStringResources.ThisFiscalQuarterString, fiscalString), DisplayStringResources.LastYearText);
            }


        }


    #endregion

        #region Public Methods

        /// <summary>
        /// Restores the filter saved in user preferences, or the last-fiscal-year default when the
        /// saved value is empty, and then clears all computed data. The indexer throws
        /// KeyNotFoundException if a saved value is not a current display key.
        /// </summary>
        internal void Initialize()
        {
            string filterSelection = QBProxy.ReadUserDBPreferences(StaticConstants.InsightBHBusinessGrowthFilterProperty, 0);
            this._filterViewSelection = filterSelection != string.Empty ? filterSelection : InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.First(key => key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year).Key;
            BizHealthDateComparisonFilterEnum filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
            this._filterSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary.First(key => key.Value == filterEnumVal).Key;
            InitData();
        }
        /// <summary>
        /// Always clears computed data. With clearAll it also returns the filter to the default,
        /// without writing the preference.
        /// </summary>
        internal void CleanUp(bool clearAll)
        {
            InitData();
            if (clearAll)
            {
                this._filterViewSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.First(key => key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year).Key;
                BizHealthDateComparisonFilterEnum filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
                this._filterSelection = InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary.First(key => key.Value == filterEnumVal).Key;
            }
        }

        private readonly CollectionView _filterView;
        public CollectionView FilterView
        {
            get
            {
                return _filterView;
            }
        }

        private string _filterViewSelection;

        /// <summary>
        /// Acts only on a real change, and an empty string selects the last-fiscal-year default.
        /// The new value is tracked, resolved to the second dictionary's key, saved as a user
        /// preference, and its widget is marked dirty and refreshed. An unknown key throws at the
        /// indexer after the tracking call.
        /// </summary>
        public string FilterViewSelection
        {
            get { return this._filterViewSelection; }
            set
            {
                if (this._filterViewSelection != value)
                {
                    this._filterViewSelection = (value == string.Empty) ? InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary.First(Key => Key.Value == BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year).Key : value;
                    InsightsRepository.Instance.TrackCarouselFilterChanged(this._filterViewSelection);
                    BizHealthDateComparisonFilterEnum filterEnumVal = InsightsRepository.Instance.BizHealthDateComparisonFilterDisplayDictionary[_filterViewSelection];
                    this._filterSelection =InsightsRepository.Instance.BizHealthDateComparisonFilterDictionary.First(key => key.Value == filterEnumVal).Key;
                    QBProxy.WriteUserDBPreferences(StaticConstants.InsightBHBusinessGrowthFilterProperty, this._filterViewSelection);
                    InsightsRepository.Instance.MarkWidgetDirty(1008);
                    InsightsRepository.Instance.RefreshDirtyWidgets();
                    NotifyPropertyChanged("NetSalesView");
                }
                
                
                


            }
        }

        private string _filterSelection;
        public string FilterSelection
        {
            get { return this._filterSelection; }
            set {
                this._filterSelection = value;  
            }
            
        }


        /// <summary>
        /// Empty when the multiplier is 1. Otherwise the multiplier is inserted with en-US
        /// grouping, so 1000 appears as "1,000".
        /// </summary>
        public String YAxisTitle
        {
            get
            {
                var stringFormat = DisplayStringResources.GraphsAmountMultiplierText;

                var mul = StaticConstants.BGCarouselScaleMultiplier;
                if (mul != 1.00m)
                {
                    return String.Format(stringFormat, mul.ToString("N0", new CultureInfo("en-US")));
                }

                return String.Empty;
            }
        }

        /// <summary>
        /// Receives the clicked bar's list entry and opens an itemized report for that bar's date
        /// range. A value that is not a KeyValuePair&lt;string, decimal&gt; throws
        /// InvalidCastException on the cast.
        /// </summary>
        public Object SelectedBarKey
        {
            set
            {
                if (value != null)
                {
                    var selectedKey = (KeyValuePair<string, decimal>)(value);
                    string fromDate = string.Empty;
                    string toDate = string.Empty;
                    // Keys hold the uppercased period texts, and those getters return uppercase
                    // too, so the comparison matches. If neither key matches, empty From and To
                    // values are still sent.
                    if (selectedKey.Key.Equals(this.CurrentPeriodText))
                    {
                        // The "-" in the format is a literal separator, replaced afterwards. For
                        // example, 30 June 2023 becomes "2023/06/30".
                        fromDate = this.ThisPeriodStartDate.ToString("yyyy-MM-dd").Replace("-","/");
                        toDate = this.ThisPeriodEndDate.ToString("yyyy-MM-dd").Replace("-", "/");
                    }
                    else if (selectedKey.Key.Equals(this.PrevPeriodText))
                    {
                        fromDate = this.LastPeriodStartDate.ToString("yyyy-MM-dd").Replace("-", "/");
                        toDate = this.LastPeriodEndDate.ToString("yyyy-MM-dd").Replace("-", "/");
                    }
                    string arg = "3";
                    string url = "qbw:pandl_itemized";
                    // Example result:
                    // "qbw:pandl_itemized?Dates=Custom&From=2023/04/01&To=2023/06/30&Type=3",
                    // passed to ExecuteCommand as a GraphBarClicked event.
                    string custom = @"?Dates=Custom&From=" + fromDate + "&To=" + toDate + "&Type=" + arg;
                    url = url + custom;
                    InsightsRepository.Instance.ExecuteCommand(url, EventType.GraphBarClicked);
                }

            }
        }
        #endregion

    }
}
