/*
 * Runs the insights widgets end to end through Host.Program.Main. Each test gets its own temporary
 * folder holding a company database built from two SQL scripts, plus the host's settings and log
 * files, which the host finds through environment variables. Run passes a command name, the
 * company file, a today date and optional arguments, and returns what the host printed. Later runs
 * in a test read the settings saved by earlier ones, so the order of Run calls matters in the
 * filter and session tests. Other tests call the models, data access, date formatter and tooltip
 * converters directly, several through the shared InsightsRepository.Instance.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using HomePageInsights.DataAccess;
using HomePageInsights.Model;
using HomePageInsights.Utils;
using iAnywhere.Data.SQLAnywhere;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Insights widgets on a small company file (tests/001_HomePageInsights/company.sql, today 2024-05-15), shown through
    /// the Host's commands as the home page shows them; the host's settings and log are files of the test.
    /// </summary>
    [Collection("NativeHost")]
    public class HomePageInsightsTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID folder per test instance keeps each test's database, settings and log
        /// apart; Dispose deletes it with everything in it.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "insights-" + Guid.NewGuid().ToString("N"));
        private readonly string m_company;

        public HomePageInsightsTests()
        {
            Directory.CreateDirectory(m_dir);
            // These must be set before any Run, so the host reads and writes its settings and log
            // inside the test folder rather than a default place; they are process environment
            // variables, so every host run in the process sees them while set.
            Environment.SetEnvironmentVariable("QBHOST_SETTINGS", Path.Combine(m_dir, "qbhost.settings"));
            Environment.SetEnvironmentVariable("QBHOST_LOG", Path.Combine(m_dir, "qbhost.log"));
            m_company = Path.Combine(m_dir, "company.db");
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            // Both scripts run in this order over one open connection, and each whole file goes to
            // the server as a single command text.
            using (var connection = new SAConnection("UID=dba;PWD=sql;DBF=" + m_company))
            {
                connection.Open();
                foreach (string script in new[] { "CompanyFile.sql", "company.sql" })
                {
                    new SACommand(File.ReadAllText(Path.Combine(baseDir, "001_HomePageInsights", script)), connection).ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Clears every variable a test here may set, including the locale one that only the
        /// Canadian test uses, so later host runs fall back to their defaults.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_SETTINGS", null);
            Environment.SetEnvironmentVariable("QBHOST_LOG", null);
            Environment.SetEnvironmentVariable("QBHOST_QBLocale", null);
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Runs the host in-process and returns everything it printed; a nonzero exit code fails
        /// the test. The finally restores the real console even when Main throws or the assertion
        /// fails, so later output is not swallowed by this StringWriter.
        /// </summary>
        private string Run(params string[] args)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, Host.Program.Main(args));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Launches of reports and host commands are not printed; they appear only in the log the
        /// host appends to during this test's runs.
        /// </summary>
        private string HostLog()
        {
            return File.ReadAllText(Path.Combine(m_dir, "qbhost.log"));
        }

        [Fact]
        public void BusinessGrowthComparesThisAndLastPeriodAndKeepsTheFilter()
        {
            // The 1 before the filter gives a fiscal year starting in January, as the Jan to Dec
            // spans in the expected labels show.
            string fiscalYear = Run("insights-business-growth", m_company, "2024-05-15", "1", "Compared to last fiscal year");
            Assert.Contains("This Fiscal Year (FY 24): (Jan 01, 2024 - Dec 31, 2024) 13,500.00", fiscalYear);
            Assert.Contains("Last Fiscal Year (FY 23): (Jan 01, 2023 - Dec 31, 2023) 12,000.00", fiscalYear);
            // Growth is (13,500 − 12,000) / 12,000 = 0.125, shown as +12.5%; trend 1 marks a rise.
            Assert.Contains("Growth: +12.5%, trend 1", fiscalYear);
            Assert.Contains("Total income increased compared to last fiscal year", fiscalYear);
            // Scaled by 1,000: 12 and 13.5, step 5, two steps above the higher bar; the tooltip shows the real amount.
            Assert.Contains("Axis: 0.0 to 23.50 step 5.0 Amounts x 1,000", fiscalYear);
            // The tooltip text joins the real amount and the bar label with '$', the same shape
            // IncomeBarToolTip1Converter splits in TooltipConvertersTexts.
            Assert.Contains("Bar FY 24: 13.5 (tooltip 13,500.00$FY 24, amount 13,500.00)", fiscalYear);

            // This run matters only for saving "Compared to last month" as the filter; the next
            // run passes no filter and must read it back from the settings file.
            Run("insights-business-growth", m_company, "2024-05-15", "1", "Compared to last month");
            string saved = Run("insights-business-growth", m_company, "2024-05-15");
            Assert.Contains("Filter: Compared to last month", saved);
            // A 30% fall with a 1,500 decrease means last month had 5,000 and this month 3,500
            // (1,500 / 5,000 = 0.3).
            Assert.Contains("Growth: -30%, trend -1", saved);
            Assert.Contains("Total income decreased 1,500.00", saved);
        }

        [Fact]
        public void BusinessGrowthLabelsFollowTheFiscalYearAndTheCanadianWording()
        {
            // The locale is passed as the enum's integer value in text; it switches the labels to
            // "Financial" and the quarter numbering in the asserts below.
            Environment.SetEnvironmentVariable("QBHOST_QBLocale", ((int)QBLocaleCountryVersions.QBLocaleCAN).ToString());
            // Fiscal year from April: May 2024 is in Q1 of FY 25, so the last quarter is Q4 of FY 24.
            string quarter = Run("insights-business-growth", m_company, "2024-05-15", "4", "Compared to last fiscal quarter-to-date");
            // Quarter-to-date stops at the given today, and the last quarter is cut at the same
            // offset of one and a half months, so the two spans compare like for like.
            Assert.Contains("This Financial Quarter (Q1 (FY 25)): (Apr 01, 2024 - May 15, 2024) 8,500.00", quarter);
            Assert.Contains("Last Financial Quarter (Q4 (FY 24)): (Jan 01, 2024 - Feb 15, 2024) 5,000.00", quarter);

            string sameMonth = Run("insights-business-growth", m_company, "2024-05-15", "4", "Compared to this month last year");
            Assert.Contains("This Month Last Year (MAY 2023)", sameMonth);
            // No income in May 2023: growth stands at 100,000%.
            Assert.Contains("Growth: +100,000%, trend 1", sameMonth);
            Assert.Contains("There was no income in the last period, so growth shows as 100,000%", sameMonth);
        }

        [Fact]
        public void BusinessGrowthWithoutIncomeShowsZeroOnAFixedAxis()
        {
            // A today two years earlier, before any income, so this and last month are both zero.
            string none = Run("insights-business-growth", m_company, "2022-05-15", "1", "Compared to last month");
            Assert.Contains("Growth: 0%, trend 0", none);
            Assert.Contains("No difference since last month", none);
            // With no amounts the axis falls back to a fixed 0 to 0.5 in steps of 0.1 instead of
            // scaling from the bars.
            Assert.Contains("Axis: 0 to 0.5 step 0.1", none);
            Assert.Contains("There was no income in this period or the last period", none);
        }

        [Fact]
        public void ChartScaleAndAxis()
        {
            // The model lives on the repository singleton, so the incomes set below stay on it for
            // anything else in the process using it.
            var model = InsightsRepository.Instance.BusinessGrowthModelInstance;
            // 25,000 scales by 1,000, 10,000 is left as is and 25,000,000 scales by 1,000,000, so
            // the switch to thousands lies above 10,000.
            Assert.Equal(1000m, model.GetMultiplier(25000m));
            Assert.Equal(1m, model.GetMultiplier(10000m));
            Assert.Equal(1000000m, model.GetMultiplier(25000000m));

            // A negative bar gets two steps of room below it too.
            model.ThisPeriodTotalIncome = 40m;
            model.LastPeriodTotalIncome = -10m;
            // SetInterval is private, so reflection calls it. With bars of 40 and −10 the step is
            // 20; the maximum is 40 + 2 × 20 = 80 and the minimum −10 − 2 × 20 = −50.
            typeof(BusinessGrowthModel).GetMethod("SetInterval", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(model, null);
            Assert.Equal(20m, model.Interval);
            Assert.Equal(-50m, model.MinValue);
            Assert.Equal(80m, model.MaxValue);
        }

        [Fact]
        public void ExpenseTrackerShowsSpendingPerAccountForTheFilter()
        {
            // Without filter arguments the tracker uses This Month, from the month's first day up
            // to the given today.
            string thisMonth = Run("insights-expense-tracker", m_company, "2024-05-15");
            Assert.Contains("Filter: This Month (May 01, 2024 - May 15, 2024)", thisMonth);
            // The expected lines are written with \n and converted to Environment.NewLine so they
            // match the host's line ends; Money Out is 1,800 + 950.25 + 300 = 3,050.25.
            Assert.Contains("Rent: 1,800.00\nCost of Goods Sold: 950.25\nSupplies: 300.00".Replace("\n", Environment.NewLine), thisMonth);
            Assert.Contains("Money Out: 3,050.25", thisMonth);

            string lastMonth = Run("insights-expense-tracker", m_company, "2024-05-15", "1", "Last Month");
            Assert.Contains("Money Out: 1,800.00", lastMonth);
            // Changing the filter records a tracking event and saves the choice as
            // UserPreference.2 in the settings file.
            Assert.Contains("Tracked: ExpenseFilterChanged Last Month", lastMonth);
            Assert.Contains("UserPreference.2=Last Month", File.ReadAllText(Path.Combine(m_dir, "qbhost.settings")));
        }

        [Fact]
        public void IncomeTrackerCountsInvoicesAndKeepsThemForTheNextSession()
        {
            // A fresh settings file holds no previous session, so the saved counts are all zero
            // and the no-data flag is true.
            string first = Run("insights-income-tracker", m_company, "2024-05-15");
            Assert.Contains("Last session: 0 Open invoices (0.00), 0 Overdue invoices (0.00), 0 Paid invoices (0.00); no data: True", first);
            Assert.Contains("Now: 2 Open invoices (4,000.00), 1 Overdue invoices (1,500.00), 2 Paid invoices (6,200.00); no data: False", first);

            // The second run reads back the counts the first run saved as its last session.
            string next = Run("insights-income-tracker", m_company, "2024-05-15");
            Assert.Contains("Last session: 2 Open invoices (4,000.00), 1 Overdue invoices (1,500.00), 2 Paid invoices (6,200.00)", next);
        }

        [Fact]
        public void TopCustomersBarsAndClicksReachTheHost()
        {
            // Only the ranked customer listing is checked here; the trailing click arguments just
            // have to run without a nonzero exit code.
            string thisYear = Run("insights-top-customers", m_company, "2024-05-15", "1", "This Year", "click", "2");
            Assert.Contains("1. Harbor Lights Bakery: 7,500.00", thisYear);
            Assert.Contains("4. Riverside Gym: 1,200.00", thisYear);
            // The report argument leaves no console check; both host calls it makes are read from
            // the log, the command carrying the filter name and Last Month's first and last day as
            // From and To.
            Run("insights-top-customers", m_company, "2024-05-15", "1", "Last Month", "report");
            Assert.Contains("LaunchCustomizedReport 1046 1 6 2", HostLog());
            Assert.Contains("ExecQBCommand qbw:sales_customer_detail?Dates=Last Month&From=2024/04/01&To=2024/04/30&Macro=3", HostLog());
        }

        [Fact]
        public void DataAccessRunsSqlAndStoredProcedures()
        {
            // The real data access reads this repository-wide connection string, so it has to be
            // set before FetchData.
            InsightsRepository.Instance.DbConnectionString = "UID=dba;PWD=sql;DBF=" + m_company;
            IDataAccess dataAccess = DataAccessFactory.GetDataAccessObj(DataAccessType.real);
            // Ordering by id descending makes the first row the customer with the highest id.
            var names = dataAccess.FetchData(new QueryItem { QueryType = QueryType.SQLSTRING, QueryString = "SELECT name FROM customer ORDER BY id DESC" });
            Assert.True(names.Read());
            Assert.Equal("Riverside Gym", names.GetString(0));

            // Parameters are passed in the order added, both as date text of length 10; the
            // procedure's first column counts one paid invoice in that span.
            var paid = new QueryItem { QueryType = QueryType.STOREDPROC, SpName = SqlQueries.PaidInvoicesProc };
            paid.QueryParams.Add(new QueryParam { Type = ParamType.DATE, Val = "2024-01-01", Length = 10 });
            paid.QueryParams.Add(new QueryParam { Type = ParamType.DATE, Val = "2024-03-01", Length = 10 });
            var row = dataAccess.FetchData(paid);
            Assert.True(row.Read());
            Assert.Equal(1L, Convert.ToInt64(row[0]));

            // A missing procedure surfaces as the driver's own SAException, and the mock data
            // access refuses FetchData with NotSupportedException.
            Assert.Throws<SAException>(() => dataAccess.FetchData(new QueryItem { QueryType = QueryType.STOREDPROC, SpName = "no_such_proc" }));
            Assert.Throws<NotSupportedException>(() => DataAccessFactory.GetDataAccessObj(DataAccessType.mock).FetchData(paid));
        }

        [Fact]
        public void DateLabelsParseBack()
        {
            // Dates within one month become day-and-month labels.
            var sameMonth = DateFormatter.GetProcessedDate(new List<DateTime> { new DateTime(2024, 5, 6), new DateTime(2024, 5, 13) });
            Assert.Equal(new[] { "06 May", "13 May" }, sameMonth);
            // Months, but a last month that is not whole keeps its day.
            var months = DateFormatter.GetProcessedDate(new List<DateTime> { new DateTime(2024, 1, 31), new DateTime(2024, 2, 29), new DateTime(2024, 3, 15) });
            // Month-end dates give bare month names; the last date is mid-month, so its label
            // keeps the day.
            Assert.Equal(new[] { "Jan", "Feb", "15 Mar" }, months);
            // A bare month name parses to that month's last day in the given year, so Feb in a
            // leap year gives the 29th.
            Assert.Equal(new DateTime(2024, 2, 29), DateFormatter.GetDateFromDdmmmOrMmm("Feb", 2024));
            Assert.Equal(new DateTime(2024, 3, 15), DateFormatter.GetDateFromDdmmmOrMmm("15 Mar", 2024));
        }

        [Fact]
        public void TooltipConvertersTexts()
        {
            CultureInfo culture = CultureInfo.InvariantCulture;
            // Amounts get two decimals and thousands separators (1,234.567 rounds to 1,234.57),
            // the negative converter shows the value without its sign, and non-numeric input gives
            // 0.00.
            Assert.Equal("1,234.57", new PositiveToolTipConverter().Convert(1234.567m, typeof(string), null, culture));
            Assert.Equal("1,234.50", new NegativeToolTipConverter().Convert(-1234.5m, typeof(string), null, culture));
            Assert.Equal("0.00", new PositiveToolTipConverter().Convert("text", typeof(string), null, culture));
            // The income bar converter keeps the part before '$'; text with no amount gives 0.00.
            Assert.Equal("12,000.00", new IncomeBarToolTip1Converter().Convert("12,000.00$FY 23", typeof(string), null, culture));
            Assert.Equal("0.00", new IncomeBarToolTip1Converter().Convert("no amount", typeof(string), null, culture));

            // The weekly expense list is shared repository state, so it is cleared before adding
            // this test's two entries.
            var weeklyExpense = InsightsRepository.Instance.PAndLModel.PAndLDataModel.WeeklyExpenseAmount;
            weeklyExpense.Clear();
            weeklyExpense.Add(new KeyValuePair<string, decimal>("06 May", 200m));
            weeklyExpense.Add(new KeyValuePair<string, decimal>("13 May", -50m));
            var forExpense = new PositiveToolTipConverterForExpense();
            // For a label with a recorded expense of 200, 500 shows as 500 − 200 = 300; the label
            // recorded as −50 leaves 500 unchanged.
            Assert.Equal("300.00", forExpense.Convert(new KeyValuePair<string, decimal>("06 May", 500m), typeof(string), null, culture));
            Assert.Equal("500.00", forExpense.Convert(new KeyValuePair<string, decimal>("13 May", 500m), typeof(string), null, culture));

            // The margin converter matches the bar label against the model's period texts: the
            // previous period gives its total and net income joined by '$', an unknown label gives
            // N/A.
            NetProfitMarginModel margin = InsightsRepository.Instance.NetProfitMarginModelInstance;
            margin.CurrentPeriodText = "FY 24";
            margin.PrevPeriodText = "FY 23";
            margin.DisplayLastPeriodTotalIncome = "12,000.00";
            margin.DisplayLastPeriodNetIncome = "3,000.00";
            Assert.Equal("12,000.00$3,000.00", new NPMBarPositiveToolTipConverter().Convert("FY 23", typeof(string), null, culture));
            Assert.Equal("N/A", new NPMBarPositiveToolTipConverter().Convert("FY 22", typeof(string), null, culture));
        }
    }
}
