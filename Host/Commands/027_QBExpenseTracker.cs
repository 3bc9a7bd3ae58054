using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using QBExpenseTracker.Controls;
using QBExpenseTracker.DataAccess;
using QBExpenseTracker.Items;
using QBExpenseTracker.Model;
using QBExpenseTracker.Utils;
using QBExpenseTracker.ViewModel;

namespace Host.Commands
{
    /// <summary>
    /// The host's part for the income / expense tracker (027): it opens the tracker as its window does (the view
    /// model, then the view's three loads) and answers the tracker's data requests with the XML its window would
    /// push, read from files. The view (QBExpenseTrackerView), the batch e-mail window and its view model are WPF, so
    /// the commands work the view model as the view's bindings do and print what it holds.
    /// </summary>
    public static class ExpenseTrackerHost
    {
        /// <summary>
        /// Opens a fresh tracker over the transactions and customers XML. The block totals come from the company file
        /// the host names (setting DBConnectionString), as the view's block load reads them.
        /// </summary>
        public static QBExpenseTrackerViewModal Open(string moneyBarXml, string customerXml)
        {
            QBExpenseTrackerViewModal._instance = null;
            QBExpenseTrackerDataRepository._qbDataRepository = null;
            QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData = null;
            QBExpenseTrackerViewModal viewModel = QBExpenseTrackerViewModal.Instance;

            // What the host does on SubscribeToQBExpenseTrackerRepositoryEvents: it answers the data events.
            QBExpenseTrackerEstimateEntityData entityData = QBExpenseTrackerEntityFactory.QBExpenseTrackerEstimateEntityData;
            entityData.AllTransactionLoadCommand += (sender, request) =>
            {
                viewModel.MoneyBarXML = moneyBarXml;
                request.moreToLoad = false;
            };
            entityData.AllCustomerLoadCommand += (sender, e) => viewModel.AllCustomerNameXML = customerXml;
            entityData.MoneyBarCloseCommand += (sender, e) => Console.WriteLine("tracker closed");

            // The block totals load in the background; the host answers the rows once they are in, so whether the
            // tracker has data is decided by its rows.
            entityData.LoadMoneyBarBlockData();
            for (int waited = 0; !QBExpenseTrackerDataRepository.Instance.IsBlockUpdateComplete && waited < 30000; waited += 50)
                Thread.Sleep(50);
            entityData.LoadInitialMoneyBarData();
            entityData.LoadMoneyBarCustomerData();
            return viewModel;
        }

        /// <summary>
        /// A user's step on the tracker, as the view's controls set the view model: view:&lt;block&gt;,
        /// customer:&lt;full name&gt;, type:&lt;index&gt;, status:&lt;index&gt;, date:&lt;index&gt;, next, prev,
        /// select:all|&lt;id,id...&gt;, sort:num|num-desc (the grid's sort on Num).
        /// </summary>
        public static void Apply(QBExpenseTrackerViewModal viewModel, string step)
        {
            string name = step.Split(':')[0];
            string value = step.Substring(name.Length).TrimStart(':');
            var repository = QBExpenseTrackerDataRepository.Instance;
            switch (name)
            {
                case "view":
                    Blocks(viewModel)[value].Execute(null);
                    break;
                case "customer":
                    int index = viewModel.QBAllCsutomerDatacollection.ToList().FindIndex(c => c.CustomerFullName == value);
                    viewModel.IndexForSelectedCus = index;
                    viewModel.SearchString = viewModel.QBAllCsutomerDatacollection[index];
                    break;
                case "type":
                    viewModel.IndexForSelectedType = int.Parse(value);
                    viewModel.SelectedItemType = viewModel.QBTxnType[viewModel.IndexForSelectedType];
                    break;
                case "status":
                    viewModel.SelectedIndex = int.Parse(value);
                    viewModel.QBSelectedProperty = viewModel.QBTxnStatus[viewModel.SelectedIndex];
                    break;
                case "date":
                    viewModel.IndexForSelectedDateType = int.Parse(value);
                    break;
                case "next":
                    viewModel.Next.Execute(null);
                    break;
                case "prev":
                    viewModel.Previous.Execute(null);
                    break;
                case "select":
                    if (value == "all")
                        repository.SelectAll = true;
                    else
                        foreach (string id in value.Split(','))
                            repository.QBAllIncomeTransactionEntityCollectionCacheList.First(t => t.TransId == int.Parse(id)).Isselected = true;
                    break;
                case "sort":
                    var page = new ArrayList(repository.QBAllIncomeTransactionEntityCollectionCacheList);
                    page.Sort(new NaturalComparison(value == "num-desc" ? ListSortDirection.Descending : ListSortDirection.Ascending));
                    repository.QBAllIncomeTransactionEntityCollectionCacheList.Clear();
                    foreach (QBAllIncomeTransactionEntity row in page)
                        repository.QBAllIncomeTransactionEntityCollectionCacheList.Add(row);
                    break;
                default:
                    throw new ArgumentException("unknown step: " + step);
            }
        }

        /// <summary>The money bar's blocks and show-all button.</summary>
        private static Dictionary<string, System.Windows.Input.ICommand> Blocks(QBExpenseTrackerViewModal viewModel)
        {
            return new Dictionary<string, System.Windows.Input.ICommand>
            {
                { "all", viewModel.ShowAllTxn }, { "estimates", viewModel.AllEstimateTxn }, { "salesorders", viewModel.AllSalesOrderTxn },
                { "invoices", viewModel.AllInvoiceTxn }, { "overdue", viewModel.OverdueInvoices }, { "openbills", viewModel.ShowOpenBills },
                { "purchaseorders", viewModel.ShowPurchaseOrders }, { "overduebills", viewModel.ShowOverdueBills }, { "paidbills", viewModel.PaidBills }
            };
        }

        public static void Print(QBExpenseTrackerViewModal viewModel)
        {
            var repository = QBExpenseTrackerDataRepository.Instance;
            var paging = repository.TransactionViewCollectionObject;
            Console.WriteLine("view {0}, filter {1}, dates {2} {3}", repository.CurrentView, repository.filterValue, repository.dateFilter, viewModel.DateRange);
            Console.WriteLine("customer [{0}] {1}", viewModel.IndexForSelectedCus, string.Join(" | ", viewModel.QBAllCsutomerDatacollection.Select(c => c.CustomerFullName)));
            Console.WriteLine("type [{0}] {1}", viewModel.IndexForSelectedType, string.Join(" | ", viewModel.QBTxnType));
            Console.WriteLine("status [{0}] {1}", viewModel.SelectedIndex, string.Join(" | ", viewModel.QBTxnStatus));
            Console.WriteLine("date [{0}] {1}", viewModel.IndexForSelectedDateType, string.Join(" | ", viewModel.QBDateType));
            Console.WriteLine("rows {0}-{1} of {2} (previous {3}, next {4}); no data: {5}", paging.DisplayStartIndex, paging.EndIndex, paging.ListCount,
                paging.IsPrevButtonEnabled ? "on" : "off", paging.IsNextButtonEnabled ? "on" : "off", repository.NoDataFound);
            foreach (QBAllIncomeTransactionEntity row in repository.QBAllIncomeTransactionEntityCollectionCacheList)
            {
                Console.WriteLine("  {0}{1,6} {2,-15} {3} {4,-8} {5,-20} {6,12} {7,12} {8}", row.Isselected ? "[x]" : "[ ]", row.TransId, row.Type,
                    row.DateAsString, row.Num, row.Name, row.AmountDueAsString, row.TotalAsString, row.Status);
            }
            if (repository.EnableAmountBalanceTotals == true)
                Console.WriteLine("total {0}", repository.OpenBalanceSummationString);
            PrintBlocks();
        }

        public static void PrintBlocks()
        {
            TransactionAmountCounts blocks = QBExpenseTrackerDataRepository.Instance.TransAmtCnt;
            Console.WriteLine("blocks: {0} {1} | {2} {3} | {4} {5} | {6} {7} | {8} {9}", blocks.DisplayEstimateCount, blocks.EstimateAmount,
                blocks.DisplayPurchaseOrderCount, blocks.SalesOrderAmount, blocks.DisplayInvoiceCount, blocks.InvoiceAmount,
                blocks.DisplayOverDueInvoicesCount, blocks.OverDueInvoicesAmount, blocks.DisplayPaidItemCount, blocks.PaiditemAmount);
        }

        /// <summary>The lines the host stand-in recorded since the log had the given length.</summary>
        public static IEnumerable<string> HostLogSince(long length)
        {
            string path = Environment.GetEnvironmentVariable("QBHOST_LOG") ?? "qbhost.log";
            if (!File.Exists(path))
                return new string[0];
            using (var reader = new StreamReader(path))
            {
                reader.BaseStream.Seek(Math.Min(length, reader.BaseStream.Length), SeekOrigin.Begin);
                return reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            }
        }

        public static long HostLogLength()
        {
            string path = Environment.GetEnvironmentVariable("QBHOST_LOG") ?? "qbhost.log";
            return File.Exists(path) ? new FileInfo(path).Length : 0;
        }
    }

    internal static class QBExpenseTrackerCommands
    {
        [HostCommand("tracker", "tracker <transactions.xml> <customers.xml> [step]...", "027 tracker: rows, filters, paging, totals and blocks after the user's steps (view: customer: type: status: date: next prev select: sort:)")]
        private static int Tracker(string[] args)
        {
            var viewModel = ExpenseTrackerHost.Open(File.ReadAllText(args[0]), File.ReadAllText(args[1]));
            foreach (string step in args.Skip(2))
            {
                Console.WriteLine("> " + step);
                ExpenseTrackerHost.Apply(viewModel, step);
            }
            ExpenseTrackerHost.Print(viewModel);
            return 0;
        }

        [HostCommand("tracker-blocks", "tracker-blocks <company file>", "027 block totals: the money bar's counts and amounts from the SQL on the company file")]
        private static int TrackerBlocks(string[] args)
        {
            Environment.SetEnvironmentVariable("QBHOST_DBConnectionString", "DBF=" + Path.GetFullPath(args[0]));
            ExpenseTrackerHost.Open("<AllTxnList/>", "<AllVendorData/>");
            ExpenseTrackerHost.PrintBlocks();
            return 0;
        }

        /// <summary>
        /// The row actions: the highlighted row's menu (Convert to Bill, Pay Bill, Mark as Closed, Copy PO, Copy Bill,
        /// Print Row, Email Row), open (edit the row), history, journal, notes, payment, customer; the batch actions
        /// on the selected rows (Invoices, Sales Orders, Sales Receipts, the credit memo header, Mark As Inactive); new
        /// forms (new:Invoices, new:Bill, new:Purchase Order ...). What reaches the host is printed from its log.
        /// </summary>
        [HostCommand("tracker-action", "tracker-action <transactions.xml> <customers.xml> <row id> <action> [step]...", "027 transaction actions: the commands that reach the host for a row or the selected rows")]
        private static int TrackerAction(string[] args)
        {
            var viewModel = ExpenseTrackerHost.Open(File.ReadAllText(args[0]), File.ReadAllText(args[1]));
            foreach (string step in args.Skip(4))
                ExpenseTrackerHost.Apply(viewModel, step);
            viewModel.selectedItem = QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityList.First(t => t.TransId == int.Parse(args[2]));
            long logLength = ExpenseTrackerHost.HostLogLength();
            string action = args[3];
            switch (action)
            {
                case "open": viewModel.LaunchEditSelectedTrans.Execute(null); break;
                case "history": viewModel.TransHistory.Execute(null); break;
                case "journal": viewModel.TransJournal.Execute(null); break;
                case "notes": viewModel.NewNotes.Execute(null); break;
                case "payment": viewModel.RecievePayment.Execute(null); break;
                case "customer": viewModel.EditCustomerJob.Execute(null); break;
                default:
                    if (action.StartsWith("new:"))
                        viewModel.SelectedComboItemManagedTransaction = action.Substring(4);
                    else if (viewModel.GetBatchActionOptions(QBExpenseTrackerViewModal.BatchActionItems.MarkAsInactive) == action ||
                             new[] { "Invoices", "Sales Orders", "Sales Receipts", viewModel.CreditMemoHeader }.Contains(action))
                        viewModel.SelectedComboItemBatchAction = action;
                    else
                        viewModel.SelectedComboItem = action;
                    break;
            }
            foreach (string line in ExpenseTrackerHost.HostLogSince(logLength))
                Console.WriteLine("host: " + line);
            Console.WriteLine("tracked: " + string.Join(", ", Tracking.RecordedEvents));
            return 0;
        }

        /// <summary>
        /// The batch e-mail window's model for the selected rows: what it stores, the groups its factory builds (a
        /// portion at a time, as the window's idle handler asks), those without an address, the footer, and the XML
        /// the host reads to send each group. The footer counts no attachments of the mail editor (a WPF control).
        /// </summary>
        [HostCommand("batch-email", "batch-email <transactions.xml> <customers.xml> [step]...", "027 batch e-mail: groups per customer from the selected rows, missing addresses, footer, the XML to send")]
        private static int BatchEmail(string[] args)
        {
            var viewModel = ExpenseTrackerHost.Open(File.ReadAllText(args[0]), File.ReadAllText(args[1]));
            foreach (string step in args.Skip(2))
                ExpenseTrackerHost.Apply(viewModel, step);
            EmailCModelXml model = EmailCModelXml.Instance;
            var factory = new EmailGroupCollectionFactory();
            new StoreAllTransactions().Process();
            while (!factory.CreationCompleted)
                factory.Create(model);
            model.EmailGroupItemSelected = model.EmailGroupCollection.FirstOrDefault();
            model.UpdateDisplayMessage(0);
            Console.WriteLine("send method {0}; {1} rows, {2} e-mails", model.EmailTechnique, model.StoredTransactions.Count, model.EmailGroupCollection.Count);
            foreach (EmailGroup group in model.EmailGroupCollection)
            {
                Console.WriteLine("{0} {1} <{2}>{3}: {4}", group.IsSelected ? "[x]" : "[ ]", group.CustomerName, group.To,
                    group.IsEmailMissing ? " (no e-mail address)" : string.Empty, string.Join(", ", group.Transactions.Select(t => t.AttachmentName)));
            }
            Console.WriteLine("footer: " + model.DisplayMessage);
            foreach (EmailGroup group in model.EmailGroupCollection.Where(g => g.IsSelected))
                Console.WriteLine(new XMLGeneratorForCustomerEmail(model).Process(group.CustomerRecNum));
            return 0;
        }
    }
}
