using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using HomePageInsights.DataAccess;
using HomePageInsights.Resources;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

namespace HomePageInsights.Model
{
    /// <summary>
    /// The insights home page's shared state: the widget models, their filter lists, what the host gives (company file
    /// connection, today, fiscal year start) and the queries that load the widgets marked dirty.
    /// </summary>
    public class InsightsRepository
    {
        private static readonly InsightsRepository s_instance = new InsightsRepository();

        private readonly ConcurrentDictionary<int, bool> _dirtyWidgets = new ConcurrentDictionary<int, bool>();
        private readonly Lazy<BusinessGrowthModel> _businessGrowthModel = new Lazy<BusinessGrowthModel>(() => new BusinessGrowthModel());
        private readonly Lazy<ExpenseTrackerModel> _expenseTrackerModel = new Lazy<ExpenseTrackerModel>(() => new ExpenseTrackerModel());
        private readonly Lazy<IncomeTrackerModel> _incomeTrackerModel = new Lazy<IncomeTrackerModel>(() => new IncomeTrackerModel());
        private readonly Lazy<TopCustomersBySalesModel> _topCustomersBySalesModel = new Lazy<TopCustomersBySalesModel>(() => new TopCustomersBySalesModel());
        private volatile string _dbConnectionString;

        public static InsightsRepository Instance
        {
            get { return s_instance; }
        }

        #region What the host gives

        /// <summary>The company file's connection string; queries wait until the host has given it.</summary>
        public string DbConnectionString
        {
            get { return _dbConnectionString; }
            set { _dbConnectionString = value; }
        }

        /// <summary>The program's date today (yyyy-MM-dd).</summary>
        public string Today { get; set; } = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>The first month of the company's fiscal year (1 = January).</summary>
        public int FiscalStartMonth { get; set; } = 1;

        public bool IsPrintPreviewOn { get; set; }

        #endregion

        #region Filters

        public Dictionary<string, BizHealthDateComparisonFilterEnum> BizHealthDateComparisonFilterDisplayDictionary { get; } = new Dictionary<string, BizHealthDateComparisonFilterEnum>
        {
            { "Compared to last fiscal year", BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year },
            { "Compared to last fiscal year-to-date", BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year_To_Date },
            { "Compared to last fiscal year-to-last month", BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year_To_Last_Month },
            { "Compared to last fiscal quarter", BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Quarter },
            { "Compared to last fiscal quarter-to-date", BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Quarter_To_Date },
            { "Compared to this fiscal quarter last year", BizHealthDateComparisonFilterEnum.Compared_To_This_Fiscal_Quarter_Last_Year },
            { "Compared to last month", BizHealthDateComparisonFilterEnum.Compared_To_Last_Month },
            { "Compared to last month-to-date", BizHealthDateComparisonFilterEnum.Compared_To_Last_Month_To_Date },
            { "Compared to this month last year", BizHealthDateComparisonFilterEnum.Compared_To_This_Month_Last_Year }
        };

        /// <summary>The business growth filters by their own names (a model's FilterSelection).</summary>
        public Dictionary<string, BizHealthDateComparisonFilterEnum> BizHealthDateComparisonFilterDictionary { get; } =
            Enum.GetValues(typeof(BizHealthDateComparisonFilterEnum)).Cast<BizHealthDateComparisonFilterEnum>().ToDictionary(filter => filter.ToString());

        public Dictionary<string, DateFilterEnum> DateFilterDisplayDictionary { get; } = new Dictionary<string, DateFilterEnum>
        {
            { DisplayStringResources.TodayText, DateFilterEnum._01Today },
            { DisplayStringResources.ThisMonthText, DateFilterEnum._02ThisMonth },
            { DisplayStringResources.LastMonthText, DateFilterEnum._03LastMonth },
            { DisplayStringResources.ThisQuarterText, DateFilterEnum._04ThisQuarter },
            { DisplayStringResources.LastQuarter, DateFilterEnum._05LastQuarter },
            { DisplayStringResources.ThisYearText, DateFilterEnum._06ThisYear },
            { DisplayStringResources.LastYearText, DateFilterEnum._07LastYear }
        };

        /// <summary>The date filters by their own names (a model's FilterSelection).</summary>
        public Dictionary<string, DateFilterEnum> DateFilterDictionary { get; } =
            Enum.GetValues(typeof(DateFilterEnum)).Cast<DateFilterEnum>().ToDictionary(filter => filter.ToString());

        /// <summary>The report macro of each date filter in the host's report links.</summary>
        public Dictionary<DateFilterEnum, int> DateFilterReportIdDictionary { get; } = new Dictionary<DateFilterEnum, int>
        {
            { DateFilterEnum._01Today, 1 },
            { DateFilterEnum._02ThisMonth, 2 },
            { DateFilterEnum._03LastMonth, 3 },
            { DateFilterEnum._04ThisQuarter, 4 },
            { DateFilterEnum._05LastQuarter, 5 },
            { DateFilterEnum._06ThisYear, 6 },
            { DateFilterEnum._07LastYear, 7 }
        };

        #endregion

        #region Widgets

        public BusinessGrowthModel BusinessGrowthModelInstance
        {
            get { return _businessGrowthModel.Value; }
        }

        public ExpenseTrackerModel ExpenseTrackerModelInstance
        {
            get { return _expenseTrackerModel.Value; }
        }

        public IncomeTrackerModel IncomeTrackerModelInstance
        {
            get { return _incomeTrackerModel.Value; }
        }

        public TopCustomersBySalesModel TopCustomersBySalesModel
        {
            get { return _topCustomersBySalesModel.Value; }
        }

        public NetProfitMarginModel NetProfitMarginModelInstance { get; } = new NetProfitMarginModel();

        public PAndLModel PAndLModel { get; } = new PAndLModel();

        public PYIncomeCompareModel PYIncomeCompareModel { get; } = new PYIncomeCompareModel();

        private BaseModel WidgetModel(int widgetId)
        {
            switch ((InsightsWidgetId)widgetId)
            {
                case InsightsWidgetId.BusinessGrowth: return BusinessGrowthModelInstance;
                case InsightsWidgetId.ExpenseTracker: return ExpenseTrackerModelInstance;
                case InsightsWidgetId.IncomeTracker: return IncomeTrackerModelInstance;
                case InsightsWidgetId.TopCustomersBySales: return TopCustomersBySalesModel;
                default: return null;
            }
        }

        /// <summary>The widget's data is out of date: RefreshDirtyWidgets loads it again.</summary>
        public void MarkWidgetDirty(int widgetId)
        {
            BaseModel model = WidgetModel(widgetId);
            if (model == null)
            {
                TraceMessage.Warning("InsightsRepository::MarkWidgetDirty : no widget " + widgetId);
                return;
            }
            model.IsDirtyWidget = true;
            _dirtyWidgets[widgetId] = true;
        }

        /// <summary>Starts the queries of each widget marked dirty, with its model's filter, and hands them to the model.</summary>
        public void RefreshDirtyWidgets()
        {
            DateTime today = DateTime.Parse(Today, CultureInfo.InvariantCulture);
            foreach (int widgetId in _dirtyWidgets.Keys)
            {
                bool dirty;
                if (!_dirtyWidgets.TryRemove(widgetId, out dirty))
                {
                    continue;
                }
                switch ((InsightsWidgetId)widgetId)
                {
                    case InsightsWidgetId.BusinessGrowth:
                        BizHealthDateComparisonFilterEnum comparison = BizHealthDateComparisonFilterDictionary[BusinessGrowthModelInstance.FilterSelection];
                        BusinessGrowthModelInstance.SetContinuationTask(StartQuery(InsightsQueryView.InsightsBusinessHealthBusinessGrowthStoredProc, SqlQueries.BusinessGrowthProc, GetComparisonPeriods(comparison, today)));
                        break;
                    case InsightsWidgetId.ExpenseTracker:
                        DateTime[] expenseRange = GetDateRange(DateFilterDictionary[ExpenseTrackerModelInstance.FilterSelection], today);
                        ExpenseTrackerModelInstance.SetContinuationTask(StartQuery(InsightsQueryView.InsightsExpenseTracker, SqlQueries.ExpenseTrackerProc, expenseRange));
                        break;
                    case InsightsWidgetId.TopCustomersBySales:
                        DateTime[] salesRange = GetDateRange(DateFilterDictionary[TopCustomersBySalesModel.FilterSelection], today);
                        TopCustomersBySalesModel.SetContinuationTask(StartQuery(InsightsQueryView.InsightsTopCustomersBySales, SqlQueries.TopCustomersBySalesProc, salesRange));
                        break;
                    case InsightsWidgetId.IncomeTracker:
                        // Open and overdue: unpaid invoices due from today on and before today; paid: in the last 30 days.
                        IncomeTrackerModelInstance.SetContinuationTask(StartQuery(InsightsQueryView.InsightsOpenInvoice, SqlQueries.OpenInvoicesProc, today));
                        IncomeTrackerModelInstance.SetContinuationTask(StartQuery(InsightsQueryView.InsightsOverdueinvoice, SqlQueries.OverdueInvoicesProc, today));
                        IncomeTrackerModelInstance.SetContinuationTask(StartQuery(InsightsQueryView.InsightsPaid, SqlQueries.PaidInvoicesProc, today.AddDays(-30), today));
                        break;
                }
            }
        }

        /// <summary>
        /// This and the last period that a business growth filter compares: this period's start and end, the last
        /// period's start and end. Fiscal years and quarters start in FiscalStartMonth; a to-date period ends today.
        /// </summary>
        internal DateTime[] GetComparisonPeriods(BizHealthDateComparisonFilterEnum filter, DateTime today)
        {
            DateTime month = new DateTime(today.Year, today.Month, 1);
            DateTime fiscalYear = new DateTime(today.Month >= FiscalStartMonth ? today.Year : today.Year - 1, FiscalStartMonth, 1);
            DateTime fiscalQuarter = fiscalYear.AddMonths(((today.Year - fiscalYear.Year) * 12 + today.Month - fiscalYear.Month) / 3 * 3);
            switch (filter)
            {
                case BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year_To_Date: return ComparePeriods(fiscalYear, today, 12);
                case BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Year_To_Last_Month: return ComparePeriods(fiscalYear, month.AddDays(-1), 12);
                case BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Quarter: return ComparePeriods(fiscalQuarter, 3, 3);
                case BizHealthDateComparisonFilterEnum.Compared_To_Last_Fiscal_Quarter_To_Date: return ComparePeriods(fiscalQuarter, today, 3);
                case BizHealthDateComparisonFilterEnum.Compared_To_This_Fiscal_Quarter_Last_Year: return ComparePeriods(fiscalQuarter, 3, 12);
                case BizHealthDateComparisonFilterEnum.Compared_To_Last_Month: return ComparePeriods(month, 1, 1);
                case BizHealthDateComparisonFilterEnum.Compared_To_Last_Month_To_Date: return ComparePeriods(month, today, 1);
                case BizHealthDateComparisonFilterEnum.Compared_To_This_Month_Last_Year: return ComparePeriods(month, 1, 12);
                default: return ComparePeriods(fiscalYear, 12, 12);
            }
        }

        /// <summary>A whole period of the given months from start, and the one the given months earlier.</summary>
        private static DateTime[] ComparePeriods(DateTime start, int months, int monthsEarlier)
        {
            DateTime lastStart = start.AddMonths(-monthsEarlier);
            return new[] { start, start.AddMonths(months).AddDays(-1), lastStart, lastStart.AddMonths(months).AddDays(-1) };
        }

        /// <summary>A period from start to end, and the same dates the given months earlier.</summary>
        private static DateTime[] ComparePeriods(DateTime start, DateTime end, int monthsEarlier)
        {
            return new[] { start, end, start.AddMonths(-monthsEarlier), end.AddMonths(-monthsEarlier) };
        }

        /// <summary>A date filter's first and last day: this month, quarter or year up to today, or the whole last one.</summary>
        internal static DateTime[] GetDateRange(DateFilterEnum filter, DateTime today)
        {
            DateTime month = new DateTime(today.Year, today.Month, 1);
            DateTime quarter = month.AddMonths(-((today.Month - 1) % 3));
            DateTime year = new DateTime(today.Year, 1, 1);
            switch (filter)
            {
                case DateFilterEnum._01Today: return new[] { today, today };
                case DateFilterEnum._03LastMonth: return new[] { month.AddMonths(-1), month.AddDays(-1) };
                case DateFilterEnum._04ThisQuarter: return new[] { quarter, today };
                case DateFilterEnum._05LastQuarter: return new[] { quarter.AddMonths(-3), quarter.AddDays(-1) };
                case DateFilterEnum._06ThisYear: return new[] { year, today };
                case DateFilterEnum._07LastYear: return new[] { year.AddYears(-1), year.AddDays(-1) };
                default: return new[] { month, today };
            }
        }

        #endregion

        #region Queries

        /// <summary>The widget queries started and not yet replaced by a newer query of the same widget data.</summary>
        public ConcurrentDictionary<QueryItem, Task<IDataReader>> QueryDictionary { get; } = new ConcurrentDictionary<QueryItem, Task<IDataReader>>();

        /// <summary>Times a load of the widgets, from its first query until all have finished.</summary>
        public Stopwatch sw = new Stopwatch();

        /// <summary>Whether the time of the current load has been reported.</summary>
        public bool QueryTimeLogged { get; set; } = true;

        /// <summary>Starts a stored procedure of the company file with the dates as its parameters.</summary>
        private KeyValuePair<QueryItem, Task<IDataReader>> StartQuery(InsightsQueryView queryView, string procedureName, params DateTime[] dates)
        {
            var query = new QueryItem
            {
                QueryType = QueryType.STOREDPROC,
                SpName = procedureName,
                QueryView = queryView,
                QueryParams = dates.Select(date => new QueryParam { Type = ParamType.DATE, Val = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), Length = 10 }).ToList()
            };
            if (QueryDictionary.Values.All(task => task.IsCompleted))
            {
                sw.Restart();
                QueryTimeLogged = false;
            }
            foreach (QueryItem older in QueryDictionary.Keys.Where(item => item.QueryView == queryView))
            {
                Task<IDataReader> olderTask;
                QueryDictionary.TryRemove(older, out olderTask);
            }
            IDataAccess dataAccess = DataAccessFactory.GetDataAccessObj(DataAccessType.real);
            Task<IDataReader> queryTask = Task.Run(() => dataAccess.FetchData(query));
            QueryDictionary[query] = queryTask;
            return new KeyValuePair<QueryItem, Task<IDataReader>>(query, queryTask);
        }

        /// <summary>Runs the handler (a data model's GetData) once the query has succeeded; a failed query is traced.</summary>
        public void RegisterSucceededHandler(QueryItem query, Task<IDataReader> queryTask, Action succeededHandler)
        {
            queryTask.ContinueWith(task =>
            {
                if (task.Status == TaskStatus.RanToCompletion)
                {
                    succeededHandler();
                }
                else
                {
                    TraceMessage.Error("InsightsRepository::RegisterSucceededHandler : query " + query.SpName + " failed: " + task.Exception);
                }
            });
        }

        #endregion

        #region Host commands and usage tracking

        /// <summary>Runs a host command (e.g. a report link) and reports the click that asked for it.</summary>
        public void ExecuteCommand(string command, EventType eventType)
        {
            QuickBaseLogger.TrackInsightsUsingIpd(new TrackingInfo { TrackingEvent = eventType });
            new ProxyToQb().ExecQBCommand(command);
        }

        public void TrackCarouselFilterChanged(string filterName)
        {
            QuickBaseLogger.TrackInsightsUsingIpd(new TrackingInfo { TrackingEvent = EventType.CarouselFilterChanged, FilterName = filterName });
        }

        #endregion
    }
}
