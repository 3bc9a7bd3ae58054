/*
 * Runs the home-page insight widgets from the command line. OpenCompany first configures the
 * shared InsightsRepository.Instance, so it must run before anything reads the repository. A
 * widget command then calls Initialize on its model, refreshes the widget inside Load and prints
 * the model's display properties. Load is what makes the output deterministic: it runs an action,
 * waits for every task in the repository's QueryDictionary, then waits for each given data model
 * to report FinishedLoading. Labels uses no repository and only exercises DateFormatter and the
 * tooltip converters. Three commands end by printing QuickBaseLogger.TrackedEvents.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using HomePageInsights.DataAccess;
using HomePageInsights.Model;
using HomePageInsights.Utils;

namespace Host.Commands
{
    /// <summary>
    /// 001's widgets. The Host does what the native host and the home page do: gives the insights repository the company
    /// file's connection string, today and the fiscal year start, lets a widget model read its saved state
    /// (Initialize), marks it dirty and refreshes it, waits for its data models to finish loading and prints the model.
    /// Under Mono the models' filter lists and the converters run over the PresentationFramework stand-in.
    /// </summary>
    internal static class HomePageInsightsCommands
    {
        [HostCommand("insights-business-growth", "insights-business-growth <company-file> <today> [fiscal-start-month [filter]]",
            "001 business growth widget: this and the last period's income, growth, trend, labels, axis; a filter given is saved for the next run")]
        private static int BusinessGrowth(string[] args)
        {
            // OpenCompany needs args[0] to be an existing file and args[1] as today; args[2], if
            // given, is the fiscal start month.
            InsightsRepository repository = OpenCompany(args);
            BusinessGrowthModel model = repository.BusinessGrowthModelInstance;
            // Initialize runs before any Load, so FilterViewSelection already holds the saved
            // filter when args[3] is compared with it below.
            model.Initialize();
            // Load returns only after BusinessGrowthDataModel raises FinishedLoading once;
            // otherwise it throws TimeoutException after 30 seconds.
            Load(() => Refresh(repository, InsightsWidgetId.BusinessGrowth), model.BusinessGrowthDataModel);
            // The widget loads again when the filter changes.
            if (args.Length > 3 && args[3] != model.FilterViewSelection)
            {
                // The inequality check matters because Load waits for a FinishedLoading that only
                // a real filter change triggers.
                Load(() => model.FilterViewSelection = args[3], model.BusinessGrowthDataModel);
            }
            Console.WriteLine("Filter: {0}", model.FilterViewSelection);
            Console.WriteLine("{0} ({1}): {2} {3}", model.DisplayCurrentPeriodText, OneLine(model.CurrentPeriodText), model.DisplayCurrentPeriod, model.DisplayThisPeriodTotalIncome);
            Console.WriteLine("{0} ({1}): ({2:MMM dd, yyyy} - {3:MMM dd, yyyy}) {4}", model.DisplayLastPeriodText, OneLine(model.PrevPeriodText), model.LastPeriodStartDate, model.LastPeriodEndDate, model.DisplayLastPeriodTotalIncome);
            Console.WriteLine("Growth: {0}, trend {1}", model.DisplayBusinessGrowth, model.BusinessGrowthTrend);
            Console.WriteLine(model.DisplayBusinessGrowthTrendDetails);
            Console.WriteLine(model.DisplayTotalIncomeTrendText);
            // The zero-income tooltip is printed only when the last period's income is exactly
            // zero.
            if (model.LastPeriodTotalIncome == 0)
            {
                Console.WriteLine(model.BizGrowthLastPeriodZeroIncomeTooltip);
            }
            Console.WriteLine("Axis: {0} to {1} step {2} {3}", model.MinValue, model.MaxValue, model.Interval, model.YAxisTitle);
            // The converters are chained: each bar key becomes a tooltip, and that tooltip is the
            // input to the amount converter.
            var barTooltip = new BgBarPositiveToolTipConverter();
            var amountTooltip = new IncomeBarToolTip1Converter();
            foreach (KeyValuePair<string, decimal> bar in model.NetSalesList)
            {
                object tooltip = barTooltip.Convert(bar.Key, typeof(string), null, CultureInfo.InvariantCulture);
                Console.WriteLine("Bar {0}: {1} (tooltip {2}, amount {3})", OneLine(bar.Key), bar.Value, tooltip, amountTooltip.Convert(tooltip, typeof(string), null, CultureInfo.InvariantCulture));
            }
            Console.WriteLine("No data: {0}", model.NoDataFound);
            PrintTracked();
            return 0;
        }

        [HostCommand("insights-expense-tracker", "insights-expense-tracker <company-file> <today> [fiscal-start-month [filter]]",
            "001 expense tracker widget: donut parts and net expense for the saved or given date filter")]
        private static int ExpenseTracker(string[] args)
        {
            InsightsRepository repository = OpenCompany(args);
            ExpenseTrackerModel model = repository.ExpenseTrackerModelInstance;
            model.Initialize();
            // ExpenseTracker follows the same pattern as BusinessGrowth: refresh, then reload only
            // if a different filter is given.
            Load(() => Refresh(repository, InsightsWidgetId.ExpenseTracker), model.ExpenseTrackerData);
            if (args.Length > 3 && args[3] != model.FilterViewSelection)
            {
                Load(() => model.FilterViewSelection = args[3], model.ExpenseTrackerData);
            }
            Console.WriteLine("Filter: {0} ({1})", model.FilterViewSelection, model.ExpTrckrFilterText);
            foreach (DonutPart part in model.DonutPartCollection)
            {
                // N2 with the invariant culture prints 1234.5 as 1,234.50.
                Console.WriteLine("{0}: {1}", part.AccountName, part.Amount.ToString("N2", CultureInfo.InvariantCulture));
            }
            Console.WriteLine("{0}: {1}", model.MoneyOutHeaderText, model.DisplayNetExpenseAmount);
            Console.WriteLine("No data: {0}", model.NoDataFound);
            PrintTracked();
            return 0;
        }

        [HostCommand("insights-income-tracker", "insights-income-tracker <company-file> <today>",
            "001 income tracker widget: the figures kept from the last session, then open / overdue / paid invoices")]
        private static int IncomeTracker(string[] args)
        {
            InsightsRepository repository = OpenCompany(args);
            IncomeTrackerModel model = repository.IncomeTrackerModelInstance;
            model.Initialize();
            // This print runs before any Load, so it shows only what Initialize restored from the
            // previous session.
            PrintIncome("Last session", model);
            // Three data models are waited on, so Load's countdown starts at 3 and needs one
            // FinishedLoading from each.
            var dataModels = new[] { model.IncomeTrackerOpenInvoiceData, model.IncomeTrackerOverdueInvoiceData, model.IncomeTrackerPaidInvoiceData };
            Load(() => Refresh(repository, InsightsWidgetId.IncomeTracker), dataModels);
            PrintIncome("Now", model);
            // The home page shown again: before the new figures arrive, the widget keeps these for the next session.
            Load(() => Refresh(repository, InsightsWidgetId.IncomeTracker), dataModels);
            return 0;
        }

        private static void PrintIncome(string title, IncomeTrackerModel model)
        {
            Console.WriteLine("{0}: {1} {2} ({3}), {4} {5} ({6}), {7} {8} ({9}); no data: {10}", title,
                model.DisplayOpenInvoiceCount, model.DisplayOpenInvoiceText, model.DisplayOpenInvoiceAmount,
                model.DisplayOverdueInvoiceCount, model.DisplayOverdueInvoiceText, model.DisplayOverdueInvoiceAmount,
                model.DisplayPaidInvoiceCount, model.DisplayPaidInvoiceText, model.DisplayPaidInvoiceAmount, model.NoDataFound);
        }

        [HostCommand("insights-top-customers", "insights-top-customers <company-file> <today> [fiscal-start-month [filter [click <bar> | report]]]",
            "001 top customers by sales widget: the bars; a bar click or the report command goes to the host")]
        private static int TopCustomers(string[] args)
        {
            InsightsRepository repository = OpenCompany(args);
            TopCustomersBySalesModel model = repository.TopCustomersBySalesModel;
            TopCustomersBySalesDataModel data = model.TopCustomersBySalesDataModel;
            model.Initialize();
            Load(() => Refresh(repository, InsightsWidgetId.TopCustomersBySales), data);
            // This widget loads again whenever a filter is chosen.
            if (args.Length > 3)
            {
                // Unlike the other widgets, this reload is not guarded, because setting any filter
                // here starts a load.
                Load(() => model.FilterViewSelection = args[3], data);
            }
            Console.WriteLine("{0}: {1} ({2})", model.TopCustomersControlHeading, model.FilterViewSelection, model.TopCustomersFilterText);
            // Bars are printed numbered from 1, which is the numbering the click argument uses.
            for (int bar = 0; bar < data.TopCustomers.Count; bar++)
            {
                Console.WriteLine("{0}. {1}: {2}", bar + 1, data.TopCustomers[bar].Key, data.TopCustomers[bar].Value.ToString("N2", CultureInfo.InvariantCulture));
            }
            // A click needs a bar number in args[5]. A bare "click" is not "report" either, so in
            // that case neither branch runs.
            if (args.Length > 5 && args[4] == "click")
            {
                // The bar number is 1-based: "click 2" selects TopCustomers[1]. int.Parse throws
                // on text that is not a number.
                model.SelectedCustomerBarKey = data.TopCustomers[int.Parse(args[5]) - 1];
                Console.WriteLine("Bar {0} clicked: the host opens the customer's report (host log)", args[5]);
            }
            else if (args.Length > 4 && args[4] == "report")
            {
                model.LaunchTopCustomerReportCommand.Execute(null);
                Console.WriteLine("Report command: the host opens the sales by customer report (host log)");
            }
            PrintTracked();
            return 0;
        }

        [HostCommand("insights-labels", "insights-labels <yyyy-MM-dd>... | tooltip positive|negative|income-bar <value>",
            "001 chart labels of dates (DateFormatter) and each label parsed back; or a tooltip converter's text")]
        private static int Labels(string[] args)
        {
            // In tooltip mode, args[1] picks the converter and args[2] is its input.
            if (args[0] == "tooltip")
            {
                var converters = new Dictionary<string, System.Windows.Data.IValueConverter>
                {
                    { "positive", new PositiveToolTipConverter() },
                    { "negative", new NegativeToolTipConverter() },
                    { "income-bar", new IncomeBarToolTip1Converter() }
                };
                // The income-bar converter gets the raw string, while positive and negative get a
                // decimal parsed with the invariant culture, e.g. "1234.5".
                object value = args[1] == "income-bar" ? (object)args[2] : decimal.Parse(args[2], CultureInfo.InvariantCulture);
                Console.WriteLine(converters[args[1]].Convert(value, typeof(string), null, CultureInfo.InvariantCulture));
                return 0;
            }
            // Each argument must match yyyy-MM-dd exactly, otherwise ParseExact throws
            // FormatException.
            List<DateTime> dates = args.Select(date => DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture)).ToList();
            List<string> labels = DateFormatter.GetProcessedDate(dates);
            for (int i = 0; i < labels.Count; i++)
            {
                // Each label is parsed back with the source date's year supplied, so the output
                // shows whether the label round-trips to the same date; dates[i] relies on
                // GetProcessedDate returning one label per date.
                Console.WriteLine("{0:yyyy-MM-dd}: {1} -> {2:yyyy-MM-dd}", dates[i], labels[i], DateFormatter.GetDateFromDdmmmOrMmm(labels[i], dates[i].Year));
            }
            return 0;
        }

        /// <summary>Opens the company file as the native host does for the home page: connection string, today, fiscal year start.</summary>
        private static InsightsRepository OpenCompany(string[] args)
        {
            // The check turns a missing file into a clear FileNotFoundException before the
            // repository is touched.
            if (!File.Exists(args[0]))
            {
                throw new FileNotFoundException("No company file " + args[0] + " (make one from 001_HomePageInsights/CompanyFile.sql)");
            }
            InsightsRepository repository = InsightsRepository.Instance;
            repository.Today = args[1];
            // The fiscal start month defaults to 1 when omitted; a non-numeric value makes
            // int.Parse throw.
            repository.FiscalStartMonth = args.Length > 2 ? int.Parse(args[2]) : 1;
            // Path.GetFullPath resolves a relative company-file path against the current directory
            // before it goes into the connection string.
            repository.DbConnectionString = "UID=dba;PWD=sql;DBF=" + Path.GetFullPath(args[0]);
            return repository;
        }

        private static void Refresh(InsightsRepository repository, InsightsWidgetId widget)
        {
            // The widget is marked dirty first because RefreshDirtyWidgets refreshes whichever
            // widgets are marked at that point.
            repository.MarkWidgetDirty((int)widget);
            repository.RefreshDirtyWidgets();
        }

        /// <summary>Runs the action and waits until its queries are done and each data model has finished loading.</summary>
        private static void Load(Action action, params INotifyPropertyChanged[] dataModels)
        {
            // The countdown starts at the number of models. A model reporting FinishedLoading
            // twice would make Signal throw InvalidOperationException once the count is zero.
            using (var loaded = new CountdownEvent(dataModels.Length))
            {
                PropertyChangedEventHandler finished = (sender, e) =>
                {
                    if (e.PropertyName == "FinishedLoading")
                    {
                        loaded.Signal();
                    }
                };
                foreach (INotifyPropertyChanged dataModel in dataModels)
                {
                    // Handlers are attached before the action runs, so a FinishedLoading raised
                    // synchronously inside the action still counts.
                    dataModel.PropertyChanged += finished;
                }
                try
                {
                    action();
                    try
                    {
                        // ToArray snapshots every task in QueryDictionary at this point, including
                        // tasks left from earlier actions, and waits for all of them.
                        Task.WaitAll(InsightsRepository.Instance.QueryDictionary.Values.ToArray());
                    }
                    catch (AggregateException e)
                    {
                        // The first inner exception is rethrown so callers see the query's own
                        // exception type rather than an AggregateException.
                        throw e.Flatten().InnerExceptions[0];
                    }
                    // The 30-second limit starts only after the queries finish, so a model that
                    // never reports FinishedLoading ends in a TimeoutException instead of a hang.
                    if (!loaded.Wait(TimeSpan.FromSeconds(30)))
                    {
                        throw new TimeoutException("The widget's data did not finish loading");
                    }
                }
                finally
                {
                    // Handlers are detached in finally because a later FinishedLoading would
                    // otherwise signal this CountdownEvent after it is disposed, throwing
                    // ObjectDisposedException.
                    foreach (INotifyPropertyChanged dataModel in dataModels)
                    {
                        dataModel.PropertyChanged -= finished;
                    }
                }
            }
        }

        private static string OneLine(string label)
        {
            // Only Environment.NewLine sequences are replaced, so a lone "\n" on Windows stays in
            // the label.
            return label.Replace(Environment.NewLine, " ");
        }

        private static void PrintTracked()
        {
            foreach (TrackingInfo tracked in QuickBaseLogger.TrackedEvents)
            {
                // TimeSpent is appended directly after FilterName with no separator.
                Console.WriteLine("Tracked: {0} {1}{2}", tracked.TrackingEvent, tracked.FilterName, tracked.TimeSpent);
            }
        }
    }
}
