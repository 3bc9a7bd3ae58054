/*
 * Tests open the income and expense tracker through ExpenseTrackerHost with fixture XML, then
 * apply text steps such as filters, paging and sorts. They read the results off the singleton data
 * repository. What the tracker sends to the host is read from a per-test log named by QBHOST_LOG,
 * and other QBHOST_ variables supply the fiscal year start, email method, company name and
 * database connection. The Collection attribute groups these tests with the biz object tests, so
 * xUnit runs them one after another rather than in parallel. That matters because the variables
 * and the repository are process-wide.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Host.Commands;
using iAnywhere.Data.SQLAnywhere;
using QBExpenseTracker.Model;
using QBExpenseTracker.Utils;
using QBExpenseTracker.ViewModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The income / expense tracker opened as the host opens it (Host's ExpenseTrackerHost pushes the transactions and
    /// customers XML of tests/027_QBExpenseTracker); what it sends the host is read back from the stand-in's log.
    /// </summary>
    [Collection("NativeHost")]
    public class QBExpenseTrackerTests : IDisposable
    {
        /// <summary>
        /// Every QBHOST_ variable any test here sets; Dispose clears all of them so a value such as
        /// the fiscal start does not carry into the next test.
        /// </summary>
        private static readonly string[] s_hostSettings = { "QBHOST_LOG", "QBHOST_FiscalBegin", "QBHOST_EmailSendMethod", "QBHOST_CompanyName", "QBHOST_DBConnectionString" };
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "expensetracker-" + Guid.NewGuid().ToString("N"));

        public QBExpenseTrackerTests()
        {
            Directory.CreateDirectory(m_dir);
            Environment.SetEnvironmentVariable("QBHOST_LOG", Path.Combine(m_dir, "host.log"));
        }

        public void Dispose()
        {
            foreach (string setting in s_hostSettings)
                Environment.SetEnvironmentVariable(setting, null);
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Fixture files are read from the 027_QBExpenseTracker folder beside the test assembly.
        /// </summary>
        private static string Data(string name)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "027_QBExpenseTracker", name));
        }

        /// <summary>
        /// Once the fixture transactions and customers are loaded, each step string goes to
        /// ExpenseTrackerHost.Apply in the order given.
        /// </summary>
        private static QBExpenseTrackerViewModal Open(params string[] steps)
        {
            var viewModel = ExpenseTrackerHost.Open(Data("transactions.xml"), Data("customers.xml"));
            foreach (string step in steps)
                ExpenseTrackerHost.Apply(viewModel, step);
            return viewModel;
        }

        /// <summary>
        /// One repository instance serves every test, and each Open reloads it.
        /// </summary>
        private static QBExpenseTrackerDataRepository Repository
        {
            get { return QBExpenseTrackerDataRepository.Instance; }
        }

        /// <summary>
        /// Transaction ids of the rows on the current page, in display order.
        /// </summary>
        private static int[] Page()
        {
            return Repository.QBAllIncomeTransactionEntityCollectionCacheList.Select(t => t.TransId).ToArray();
        }

        [Fact]
        public void TrackerShowsTheHostsTransactionsNewestFirstWithItsCustomers()
        {
            Open();

            // All seven fixture rows, newest first.
            Assert.Equal(new[] { 104, 103, 107, 106, 102, 105, 101 }, Page());
            QBAllIncomeTransactionEntity bill = Repository.QBAllIncomeTransactionEntityList.First(t => t.TransId == 102);
            Assert.Equal(200m, bill.AmountDue);
            Assert.Equal(new DateTime(2024, 3, 2), bill.DueDate);
            // All comes first, and the job row sits right after its parent customer.
            Assert.Equal(new[] { "All", "Acme Supplies", "Acme Supplies:Warehouse", "Brook Office", "Cole Fuel" },
                Repository.QBAllCustomerNameEntityList.Select(c => c.CustomerFullName));
            // Rows exist, so the empty-data message is hidden; the fiscal year test sees Visible
            // when no row matches.
            Assert.Equal("Hidden", Repository.NoDataFound);
            Assert.Contains("SubscribeToQBExpenseTrackerRepositoryEvents", File.ReadAllLines(Environment.GetEnvironmentVariable("QBHOST_LOG")));
            Assert.Contains(Constant.TrackingCode.IncomeTracker_Loaded, Tracking.RecordedEvents);
        }

        [Fact]
        public void TypeStatusBlockAndCustomerFiltersNarrowTheRowsAndTotalThem()
        {
            var viewModel = Open("type:1");
            // The type filter drops 104 and keeps the rest in the same order.
            Assert.Equal(new[] { 103, 107, 106, 102, 105, 101 }, Page());
            Assert.Equal(new[] { "All", "Open", "Overdue", "Paid" }, viewModel.QBTxnStatus);

            ExpenseTrackerHost.Apply(viewModel, "status:2");
            // Only 102 is left, and the open balance total equals its 200 due.
            Assert.Equal(new[] { 102 }, Page());
            Assert.Equal("200.00", Repository.OpenBalanceSummationString);

            ExpenseTrackerHost.Apply(viewModel, "view:openbills");
            Assert.Equal(FilterCriteria.FILTER_BY_ALL_OPEN_BILLS, Repository.filterValue);
            Assert.Equal(new[] { 103, 107, 102, 101 }, Page());
            // 515.50 over 103, 107, 102 and 101; with 102 at 200.00, the other three sum to
            // 315.50.
            Assert.Equal("515.50", Repository.OpenBalanceSummationString);

            ExpenseTrackerHost.Apply(viewModel, "view:all");
            // Back on all rows, the totals flag is reset to null.
            Assert.Null(Repository.EnableAmountBalanceTotals);
            ExpenseTrackerHost.Apply(viewModel, "customer:Acme Supplies");
            // Filtering on the parent customer also keeps 102, the row of its job.
            Assert.Equal(new[] { 102, 105, 101 }, Page());
            // Show all becomes visible once a customer filter is on.
            Assert.True(viewModel.Isshowallbuttonvisible);
        }

        [Fact]
        public void RenamedCustomerRenamesItsRowsAndItsJobs()
        {
            var viewModel = Open();
            viewModel.AddUpdateDeleteCustomerXml = "<AllCustomerData><AllCustomerName><QBCustomerName>Acme Ltd</QBCustomerName>" +
                "<QBCustomerFullName>Acme Ltd</QBCustomerFullName><QBCustomerSalutation/><QBCustomerFirstName/><QBCustomerMiName/>" +
                "<QBCustomerLastName/><EmailId>ap@acme.example</EmailId><RecNum>1</RecNum><ParentID>0</ParentID><SubLevel>0</SubLevel>" +
                "<PhoneNumber>555-0101</PhoneNumber></AllCustomerName></AllCustomerData>";
            // The XML carries RecNum 1 with the new name, and Update applies it to that customer.
            viewModel.AddUpdateDeleteCustomerName((int)QBExpenseTrackerViewModal.CustomerOperation.Update);

            // The job's full name follows the parent's rename.
            Assert.Equal(new[] { "All", "Acme Ltd", "Acme Ltd:Warehouse", "Brook Office", "Cole Fuel" },
                Repository.QBAllCustomerNameEntityList.Select(c => c.CustomerFullName));
            // Row 102 of the job and rows 105 and 101 of the parent all take the new name.
            Assert.Equal(new[] { "Acme Ltd:Warehouse", "Acme Ltd", "Acme Ltd" }, new[] { 102, 105, 101 }.Select(id => Repository.QBAllIncomeTransactionEntityList.First(t => t.TransId == id).Name));
        }

        [Fact]
        public void DatePresetsFollowTheFiscalYearFromTheHost()
        {
            Environment.SetEnvironmentVariable("QBHOST_FiscalBegin", "4");
            var viewModel = Open("date:9");
            DateTime today = DateTime.Today;
            // Month 4 starts the year: today in February gives April 1 of last year, today in May
            // gives April 1 of this year.
            var fiscalStart = new DateTime(today.Month >= 4 ? today.Year : today.Year - 1, 4, 1);
            Assert.Equal(DateFilter.Filter_By_thisFiscalYear, Repository.dateFilter);
            Assert.Equal(fiscalStart, Repository.GetFromDate());
            // The year ends the day before the next April 1, that is March 31.
            Assert.Equal(fiscalStart.AddYears(1).AddDays(-1), Repository.GetToDate());
            // No fixture row falls in the current fiscal year.
            Assert.Empty(Page());
            Assert.Equal("Visible", Repository.NoDataFound);

            ExpenseTrackerHost.Apply(viewModel, "date:18");
            // This preset starts exactly one year earlier.
            Assert.Equal(fiscalStart.AddYears(-1), Repository.GetFromDate());
            ExpenseTrackerHost.Apply(viewModel, "date:0");
            Assert.Equal(" ", viewModel.DateRange);
            // The date range shows a single space, and every fixture row comes back.
            Assert.Equal(7, Page().Length);
        }

        [Fact]
        public void PagesHold250RowsAndPreviousGoesBackFromTheShortLastPage()
        {
            var rows = XDocument.Parse(Data("transactions.xml")).Root.Elements().First();
            // 600 copies of the first fixture row, each with its own id.
            var list = new XElement("AllTxnList", Enumerable.Range(1, 600).Select(i =>
            {
                // The XElement copy constructor deep-copies the template, so changing one row
                // leaves the others alone.
                var row = new XElement(rows);
                row.Element("TransactionId").Value = i.ToString();
                // Row i is dated i days ago, so id 1 is newest and heads the first page.
                row.Element("QBTransactionDate").Value = DateTime.Today.AddDays(-i).ToString("yyyy-MM-dd");
                return row;
            }));
            var viewModel = ExpenseTrackerHost.Open(list.ToString(), Data("customers.xml"));
            var paging = Repository.TransactionViewCollectionObject;
            Assert.Equal(600, paging.ListCount);
            Assert.Equal(250, Page().Length);
            Assert.Equal(1, Page()[0]);

            ExpenseTrackerHost.Apply(viewModel, "next");
            // The second page starts at the 251st row, counting from 1, and holds 250 rows.
            Assert.Equal(new[] { 251, 250 }, new[] { paging.DisplayStartIndex, paging.EndIndex - paging.StartIndex });
            Assert.Equal(251, Page()[0]);
            ExpenseTrackerHost.Apply(viewModel, "next");
            // 600 minus 500 leaves 100 rows on the last page, and the next button turns off.
            Assert.Equal(100, Page().Length);
            Assert.False(paging.IsNextButtonEnabled);
            ExpenseTrackerHost.Apply(viewModel, "next");
            // Next on the last page stays there.
            Assert.Equal(501, Page()[0]);
            ExpenseTrackerHost.Apply(viewModel, "prev");
            // Going back from the 100-row page restores a full page: zero-based 250 up to 500.
            Assert.Equal(new[] { 250, 500 }, new[] { paging.StartIndex, paging.EndIndex });
            Assert.True(paging.IsPrevButtonEnabled && paging.IsNextButtonEnabled);
        }

        [Fact]
        public void SortOnNumIsNatural()
        {
            var viewModel = Open("sort:num");
            // Numbers inside the text compare by value, so B-10 follows B-9 rather than B-1, and
            // the empty number sorts first.
            Assert.Equal(new[] { "", "1001", "B-1", "B-2", "B-9", "B-10", "PO-1" }, Repository.QBAllIncomeTransactionEntityCollectionCacheList.Select(t => t.Num));
            ExpenseTrackerHost.Apply(viewModel, "sort:num-desc");
            Assert.Equal(new[] { 104, 102, 101, 103, 107, 105, 106 }, Page());
        }

        [Fact]
        public void BlockTotalsComeFromTheSqlOnTheCompanyFile()
        {
            string file = Path.Combine(m_dir, "company.db");
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // A new database file in the test folder, filled before the tracker reads it.
            using (var connection = new SAConnection("DBF=" + file))
            {
                connection.Open();
                Execute(connection, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "027_QBExpenseTracker", "ExpenseTrackerSchema.sql")));
                // A header row with id 1 for each transaction kind, which the line items below
                // refer to.
                foreach (string header in new[] { "estimate", "purchase_order", "bill", "bill_ccard", "bill_check" })
                    Execute(connection, "INSERT INTO abmc_" + header + "_header VALUES (1)");
                // Estimates: two open balances and one without (its amount counts); an inactive one does not count.
                string estimate = "INSERT INTO abmc_estimate_lineitem VALUES (1, ?, ?, 0, 1, 0, ?)";
                // Expected estimate block: 30 + 20 + 50 = 100.00 over 3 rows; the row flagged 1
                // adds neither to the count nor to the sum.
                Execute(connection, estimate, 35, 30, 0);
                Execute(connection, estimate, 20, 20, 0);
                Execute(connection, estimate, 50, null, 0);
                Execute(connection, estimate, 70, 70, 1);
                string order = "INSERT INTO abmc_purchase_order_lineitem VALUES (1, ?, ?, 0, 1, 0, 0, ?)";
                // Purchase orders: 200 plus the 300 amount of the row without a balance give
                // 500.00 over 2; the 900 row is flagged 1.
                Execute(connection, order, 250, 200, 0);
                Execute(connection, order, 300, null, 0);
                Execute(connection, order, 900, 900, 1);
                // Bills: one overdue with an inventory line, one due in a year; each counts once, by its open balance.
                string bill = "INSERT INTO abmc_bill_lineitem VALUES (1, ?, ?, ?, ?, '101', 9, 0, 1, 0, 0)";
                // Open bills total 40 + 60 = 100.00 over 2; only the bill due yesterday is
                // overdue, at its 40.00 balance.
                Execute(connection, bill, 7, 100, 40, DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
                Execute(connection, bill, 8, 60, 60, DateTime.Today.AddYears(1).ToString("yyyy-MM-dd"));
                Execute(connection, "INSERT INTO abmc_bill_inventory_lineitem VALUES (7, 40)");
                // Paid: 30 days up to today count, older payments do not.
                Execute(connection, "INSERT INTO abmc_bill_ccard_lineitem VALUES (1, 25, ?, '101', 15, 0, 1, 0)", DateTime.Today.AddDays(-5).ToString("yyyy-MM-dd"));
                Execute(connection, "INSERT INTO abmc_bill_check_lineitem VALUES (1, ?, ?, '101', 0, 1, 0)", 75, today);
                Execute(connection, "INSERT INTO abmc_bill_check_lineitem VALUES (1, ?, ?, '101', 0, 1, 0)", 500, DateTime.Today.AddDays(-40).ToString("yyyy-MM-dd"));
            }
            // Set after the database is written and closed, before the tracker is opened.
            Environment.SetEnvironmentVariable("QBHOST_DBConnectionString", "DBF=" + file);

            // The transaction and customer lists are empty, so the blocks can only come from the
            // database.
            ExpenseTrackerHost.Open("<AllTxnList/>", "<AllVendorData/>");

            TransactionAmountCounts blocks = Repository.TransAmtCnt;
            Assert.Equal(new[] { "3 ESTIMATES", "100.00", "2 PURCHASE ORDERS", "500.00", "2 OPEN BILLS", "100.00", "1 OVERDUE", "40.00", "2 PAID LAST 30 DAYS", "100.00" },
                new[] { blocks.DisplayEstimateCount, blocks.EstimateAmount, blocks.DisplayPurchaseOrderCount, blocks.SalesOrderAmount, blocks.DisplayInvoiceCount,
                    blocks.InvoiceAmount, blocks.DisplayOverDueInvoicesCount, blocks.OverDueInvoicesAmount, blocks.DisplayPaidItemCount, blocks.PaiditemAmount });
        }

        /// <summary>
        /// Values bind in order to the ? markers, and a null becomes DBNull.Value so SQL receives
        /// NULL.
        /// </summary>
        private static void Execute(SAConnection connection, string sql, params object[] values)
        {
            using (var command = new SACommand(sql, connection))
            {
                foreach (object value in values)
                    command.Parameters.Add(new SAParameter { Value = value ?? DBNull.Value });
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void ActionsReachTheHostAsTheCommandsTheTrackerBuilds()
        {
            var viewModel = Open("select:101,103,104");
            // Log length before the actions, so only the lines they add are compared.
            long start = ExpenseTrackerHost.HostLogLength();
            var rows = Repository.QBAllIncomeTransactionEntityList;
            // Row 104 is the target of the next five actions; edit opens it as a purchase order by
            // record number.
            viewModel.selectedItem = rows.First(t => t.TransId == 104);
            viewModel.SelectedComboItem = "Convert to Bill";
            viewModel.SelectedComboItem = "Mark as Closed";
            viewModel.SelectedComboItem = "Email Row";
            viewModel.LaunchEditSelectedTrans.Execute(null);
            viewModel.TransHistory.Execute(null);
            viewModel.selectedItem = rows.First(t => t.TransId == 101);
            viewModel.SelectedComboItem = "Pay Bill";
            viewModel.SelectedComboItem = "Print Row";
            // Convert to Bill on 101 leaves no line in the expected log.
            viewModel.SelectedComboItem = "Convert to Bill";
            // The batch print carries 103 and 101 joined by %, but not 104.
            viewModel.SelectedComboItemBatchAction = "Invoices";
            // With no row involved, the purchase order command goes out without a record number.
            viewModel.SelectedComboItemManagedTransaction = "Purchase Order";

            Assert.Equal(new[]
            {
                "ExecuteExpenseTrackerOperation ConvertPOToBill?TransId=104",
                "ExecuteExpenseTrackerOperation MarkPOAsClosed?TransId=104",
                "EmailIndividualTransaction 104",
                "OnExecuteQBCommandQBMoneyBar qbw:purchord?MasterRecordNumber=104",
                "OnExecuteAppCommandMoneybarBar TransHistory?Type=Purchase Order&TransId=104",
                "ExecuteExpenseTrackerOperation Pay Bill?TransId=101",
                "ExecuteExpenseTrackerOperation PrintBill?TransId=101",
                "BatchPrintTransaction 0 103%101%",
                "OnExecuteQBCommandQBMoneyBar qbw:purchord"
            }, ExpenseTrackerHost.HostLogSince(start));
        }

        [Fact]
        public void BatchEmailGroupsSelectedRowsByCustomerAndWritesTheXmlToSend()
        {
            // The company name ends up in the email subject.
            Environment.SetEnvironmentVariable("QBHOST_CompanyName", "Zen Books");
            Open("select:101,102,103,104,107");
            EmailCModelXml model = EmailCModelXml.Instance;
            // Stores the selected rows in the email model before the groups are made.
            new StoreAllTransactions().Process();
            var factory = new EmailGroupCollectionFactory();
            factory.Create(model);
            Assert.True(factory.CreationCompleted);

            // Five selected rows form four customer groups, and the first group holds 104 and 103.
            Assert.Equal(new[] { "Brook Office", "Cole Fuel", "Acme Supplies:Warehouse", "Acme Supplies" }, model.EmailGroupCollection.Select(g => g.CustomerName));
            Assert.Equal(new[] { true, false, false, true }, model.EmailGroupCollection.Select(g => g.IsSelected));
            Assert.Equal("ap@acme.example", model.EmailGroupCollection[3].To);

            // The XML for the first group's customer lists its two rows, 104 then 103, and the
            // subject names the company.
            XElement email = XElement.Parse(new XMLGeneratorForCustomerEmail(model).Process(3));
            Assert.Equal("billing@brook.example", email.Element("To").Value);
            Assert.Equal("Transactions from Zen Books", email.Element("Subject").Value);
            Assert.Equal(new[] { "104", "103" }, email.Elements("Transaction").Select(t => t.Attribute("DBRecordId").Value));

            model.UpdateDisplayMessage(0);
            // With groups selected, the footer estimates the time needed to send.
            Assert.Equal("Sending these emails will take about 1 minute.", model.DisplayMessage);
            foreach (var group in model.EmailGroupCollection)
                group.IsSelected = false;
            model.UpdateDisplayMessage(0);
            Assert.Equal("No email selected.", model.DisplayMessage);

            // Sorting by name ascending moves the parent customer of the job to the top.
            new SortOnName().Process(true);
            Assert.Equal("Acme Supplies", model.EmailGroupCollection[0].CustomerName);
            // The model is a shared instance, so each test releases it at the end.
            model.ReleaseModel();
        }

        [Fact]
        public void BatchEmailFooterStaysEmptyWhenMailGoesThroughTheDesktopMailProgram()
        {
            // Method 1 is read back as SEND_USING_MAPI.
            Environment.SetEnvironmentVariable("QBHOST_EmailSendMethod", "1");
            Open("select:101");
            EmailCModelXml model = EmailCModelXml.Instance;
            new StoreAllTransactions().Process();
            new EmailGroupCollectionFactory().Create(model);
            model.UpdateDisplayMessage(0);
            Assert.Equal(EMailSendMethod.SEND_USING_MAPI, model.EmailTechnique);
            // With that send method, the footer stays empty.
            Assert.Equal(string.Empty, model.DisplayMessage);
            model.ReleaseModel();
        }
    }
}
