/*
 * Tests the form ribbon's view models and ribbon control data. View models come from
 * QBFormNavBarFactory by form type; UpdateData and UpdatePreference take semicolon-separated
 * key=value strings that set enabled, checked and visible states, and each form class picks which
 * keys it reads. Button commands call into the host, which writes one line per call to the log
 * file named by QBHOST_LOG, so tests compare that file line by line. What the ribbon asks the
 * host, such as permission to enter bills or approval history, comes from QBHOST_ variables set
 * per test and cleared in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using QBFormNavBar;
using QBFormNavBar.Model;
using QBFormNavBar.Properties;
using QBFormNavBar.ViewModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The transaction-form ribbon over the native host stand-in: what the ribbon sends the host is read back from its
    /// log, what it asks the host comes from QBHOST_* variables.
    /// </summary>
    [Collection("QBHost")]
    public class QBFormNavBarTests : IDisposable
    {
        /// <summary>
        /// A new empty temp file per test instance, so the log read back holds only this test's
        /// host calls.
        /// </summary>
        private readonly string m_log = Path.GetTempFileName();

        public QBFormNavBarTests()
        {
            Environment.SetEnvironmentVariable("QBHOST_LOG", m_log);
        }

        public void Dispose()
        {
            // Every variable any test here sets is cleared, so the next test gets the host's
            // defaults.
            foreach (string name in new[] { "QBHOST_LOG", "QBHOST_CanEnterBills", "QBHOST_ApprovalData_42" })
                Environment.SetEnvironmentVariable(name, null);
            File.Delete(m_log);
        }

        private static T ViewModel<T>(FormType form) where T : QBFormNavBarVMBase
        {
            // The factory hands back the base type; the caller names the form's class and the cast
            // fails if the factory made another.
            return (T)QBFormNavBarFactory.CreateViewModel(form, "");
        }

        [Fact]
        public void BillRibbonCustomizesTheSharedControlsAndFallsBackToTheCommonOnes()
        {
            // The bill ribbon overrides some shared controls' labels, tooltips, track ids and
            // visibility; keys it doesn't change, like Spelling, keep the common definition, and
            // an unknown key gives null.
            var ribbon = new BillStkRibbonControl(new CommonControls());
            Assert.Equal("Receive Items", ribbon.getControlDataObj(StringResources.KeyCreateItemsRecieptButton).Label);
            Assert.Equal("Print bill or check", ribbon.getControlDataObj(StringResources.KeyPrintButton).ToolTipDescription);
            Assert.Equal(81, ribbon.getControlDataObj(StringResources.KeyQuickRptButton).TrackId);
            Assert.Equal(Visibility.Collapsed, ribbon.getControlDataObj(StringResources.keySchedulePayments).Visibility);
            ControlData spelling = ribbon.getControlDataObj(StringResources.KeySpellingButton);
            Assert.Equal(new object[] { "Spelling", ControlType.QBCmd, "qbw:spelling", "Spell check" },
                         new object[] { spelling.Label, spelling.Type, spelling.CmdValue, spelling.ToolTipDescription });
            Assert.False(ribbon.getControlDataObj(StringResources.KeyPasteLineButton).IsEnabled);
            Assert.Null(ribbon.getControlDataObj("no such key"));
            // The approval ribbon keeps its own label for the same key, so overrides belong to
            // each ribbon.
            Assert.Equal("Create Item Receipts", new ApprovalTabRibbonControl(new CommonControls()).getControlDataObj(StringResources.KeyCreateItemsRecieptButton).Label);
        }

        [Fact]
        public void CreditMemoDataSetsItsOwnKeysThenTheBaseOnesAndSimpleStartHidesPayments()
        {
            var viewModel = ViewModel<QBFormNavBarVMCredMemo>(FormType.FORM_CREDMEMO);
            // Empty pairs and a pair with no '=' are skipped without error; pending=1 gives the
            // Mark As Final label, and pending=0 below switches it back.
            viewModel.UpdateData("email=1;print=5;pending=1;tobeEmailed=0;PasteLine=1;printLater=0;;bad");
            Assert.True(((CheckBoxData)viewModel.EmailLater).IsChecked);
            Assert.False(viewModel.EmailLater.IsEnabled);
            Assert.False(((CheckBoxData)viewModel.PrintLater).IsChecked);
            Assert.Equal("Mark As Final", viewModel.MarkAs.Label);
            Assert.True(viewModel.PasteLine.IsEnabled);
            viewModel.UpdateData("pending=0");
            Assert.Equal("Mark As Pending", viewModel.MarkAs.Label);

            // Simple start decides whether refund credits show: 0 shows them, 1 hides them;
            // purchaseorder=0 leaves Select PO visible on this form.
            viewModel.UpdatePreference("simplestart=0;purchaseorder=0");
            Assert.Equal(Visibility.Visible, viewModel.IPDRefundCredits.Visibility);
            Assert.Equal(Visibility.Visible, viewModel.SelectPO.Visibility);
            viewModel.UpdatePreference("simplestart=1");
            Assert.Equal(Visibility.Collapsed, viewModel.IPDRefundCredits.Visibility);
            // Values are parsed as integers: non-numeric text throws FormatException, and 40000 is
            // too large for the type used, so it throws OverflowException.
            Assert.Throws<FormatException>(() => viewModel.UpdateData("email=yes"));
            Assert.Throws<OverflowException>(() => viewModel.UpdatePreference("simplestart=40000"));
        }

        [Fact]
        public void CheckAndCreditCardFormsEnableFromDataAndShowFromPreferencesWithTheirOwnKeyCase()
        {
            var check = ViewModel<QBFormNavBarVMOlbChkStk>(FormType.FORM_CHECK);
            // On the check form selectPO=0 and timeBtn=0 disable their buttons, while CopyLine is
            // not a key this form reads, so Copy Line stays enabled.
            check.UpdateData("selectPO=0;timeBtn=0;CopyLine=0");
            Assert.False(check.SelectPO.IsEnabled);
            Assert.False(check.EnterTime.IsEnabled);
            Assert.True(check.CopyLine.IsEnabled);
            // Preference keys match case-sensitively: this form reads timebtn, so timeBtn=0 here
            // leaves Enter Time visible.
            check.UpdatePreference("purchaseorder=0;timeBtn=0;ShowBETButton=0");
            Assert.Equal(Visibility.Collapsed, check.SelectPO.Visibility);
            Assert.Equal(Visibility.Visible, check.EnterTime.Visibility);
            Assert.Equal(Visibility.Collapsed, check.LaunchBET.Visibility);
            check.UpdatePreference("timebtn=0;purchaseorder=1");
            Assert.Equal(Visibility.Collapsed, check.EnterTime.Visibility);
            Assert.Equal(Visibility.Visible, check.SelectPO.Visibility);

            var card = ViewModel<QBFormNavBarVMOlbCreditCard>(FormType.FORM_CREDITCARD);
            // The card form reads selectPO but not timeBtn from data, so Enter Time stays enabled.
            card.UpdateData("selectPO=0;timeBtn=0");
            Assert.False(card.SelectPO.IsEnabled);
            Assert.True(card.EnterTime.IsEnabled);
            // The card form ignores timebtn, and with a repeated key the last value wins, so
            // ShowBETButton=1 leaves the button visible.
            card.UpdatePreference("timebtn=0;ShowBETButton=0;ShowBETButton=1");
            Assert.Equal(Visibility.Visible, card.EnterTime.Visibility);
            Assert.Equal(Visibility.Visible, card.LaunchBET.Visibility);
            Assert.Equal("qbw:bet?listname=creditcard", card.LaunchBET.CmdValue);
        }

        [Fact]
        public void SalesReceiptAndItemReceiptFormsLeaveTheRestToTheBase()
        {
            var receipt = ViewModel<QBFormNavBarVMOlbSalesRcpt>(FormType.FORM_SALESRCPT);
            // The sales receipt reads printLater and timeBtn from data; purchaseorder=0 does not
            // hide Select PO here, yet its value is still parsed, so "no" throws.
            receipt.UpdateData("printLater=1;timeBtn=0");
            Assert.True(((CheckBoxData)receipt.PrintLater).IsChecked);
            Assert.False(receipt.EnterTime.IsEnabled);
            receipt.UpdatePreference("purchaseorder=0");
            Assert.Equal(Visibility.Visible, receipt.SelectPO.Visibility);
            Assert.Throws<FormatException>(() => receipt.UpdatePreference("purchaseorder=no"));

            var items = ViewModel<QBFormNavBarVMRecvItems>(FormType.FORM_RECVITEMS);
            // Here print=0 in the data hides the Print button, and print=1 in the preferences
            // shows it again.
            items.UpdateData("print=0;stocklist=0;CopyLine=0");
            Assert.Equal(Visibility.Collapsed, items.Print.Visibility);
            Assert.Equal(Visibility.Collapsed, items.PrnStock.Visibility);
            Assert.False(items.CopyLine.IsEnabled);
            items.UpdatePreference("print=1;purchaseorder=0");
            Assert.Equal(Visibility.Visible, items.Print.Visibility);
            Assert.Equal(Visibility.Collapsed, items.SelectPO.Visibility);
        }

        [Fact]
        public void ButtonClicksReachTheHostByTheirType()
        {
            // The factory returns the approval-tab view model for bill forms.
            var bill = ViewModel<QBFormNavBarApprovalTab>(FormType.FORM_BILL);
            var ribbon = new BillStkRibbonControl(new CommonControls());
            bill.Print.Command.Execute(null);
            bill.CopyLine.Command.Execute(null);
            // Each control type reaches the host by its own call: a command control sends its
            // command, a menu control its message, a toggle a property change built from the
            // passed value (true gives multientity=1), and a tracked control also logs its track
            // id.
            ribbon.getControlDataObj(StringResources.KeyMultiEntityButton).Command.Execute(true);
            ribbon.getControlDataObj(StringResources.KeyItemListingReport).Command.Execute(null);
            ribbon.getControlDataObj(StringResources.KeyLandedCostUnApplyButton).Command.Execute(null);
            ribbon.getControlDataObj(StringResources.KeyImportBillButton).Command.Execute(null);
            // With permission to enter bills denied, the same click shows the permission warning
            // instead of launching the upload plugin.
            Environment.SetEnvironmentVariable("QBHOST_CanEnterBills", "0");
            ribbon.getControlDataObj(StringResources.KeyImportBillButton).Command.Execute(null);
            Assert.Equal(new[]
            {
                "OnExecuteQBCommandQBFormNavBar qbw:print",
                "OnExecuteMenuAppMsgQBFormNavBar CopyLine",
                "OnExecutePropertyChangedQBFormNavBar multientity=1",
                "OnExecuteQBCommandQBFormNavBar qbw:item_listing",
                "TrackEvent 84 qbw:item_listing",
                "HandleLandedCostUnApplyBtn",
                "OnExecuteQBCommandQBFormNavBar qbw:launch_appshell_plugin?pluginid=UploadBillsPlugin&plugincontext=ENTER_BILLS",
                "ShowBillsPermissionWarningMessage",
            }, File.ReadAllLines(m_log));
        }

        [Fact]
        public void CollapseAndSuperMaxToggleAndTellTheHost()
        {
            var viewModel = ViewModel<QBFormNavBarApprovalTab>(FormType.FORM_PO);
            // Each call toggles its state and tells the host the new value as 1 or 0.
            viewModel.ExpandCollapseRibbon();
            viewModel.SuperMaxMode();
            Assert.True(viewModel.IsRibbonMinimized && viewModel.IsSuperMaxMode);
            // Collapsing again turns minimization off and logs 0, while super max mode is left on.
            viewModel.ExpandCollapseRibbon();
            Assert.False(viewModel.IsRibbonMinimized);
            Assert.Equal(new[] { "OnFormResizeOnRibbonExpandCollapse 1", "OnSuperMaxMode 1", "OnFormResizeOnRibbonExpandCollapse 0" }, File.ReadAllLines(m_log));
        }

        [Fact]
        public void ApprovalHistoryFromTheHostIsParsedIntoRows()
        {
            // The host reads the approval history for transaction 42 from this variable, as JSON
            // with an EventTrailData array.
            Environment.SetEnvironmentVariable("QBHOST_ApprovalData_42",
                "{\"EventTrailData\":[{\"UserName\":\"Admin\",\"TimeStamp\":\"20240102153045.123\",\"Action_taken\":\"Submitted\",\"Comments\":\"\"}," +
                "{\"UserName\":\"Jane\",\"TimeStamp\":\"20240103090000.000\",\"Action_taken\":\"Edited and approved the \",\"Comments\":\"ok\"}]}");
            // Each entry becomes one line of timestamp, user, action and comments in that order;
            // the timestamp stays raw and spaces inside a field are kept.
            Assert.Equal(new[] { "20240102153045.123 | Admin | Submitted | ", "20240103090000.000 | Jane | Edited and approved the  | ok" }, Host("formbar-approvals", "bill", "42"));
            // The command also sets the factory's static form type, which stays set for later code
            // in the process.
            Assert.Equal(FormType.FORM_BILL, QBFormNavBarFactory.type);
            // No variable exists for transaction 43, so the host prints its no-data line.
            Assert.Equal(new[] { "No approval info" }, Host("formbar-approvals", "po", "43"));
        }

        private static string[] Host(params string[] args)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Assert.Equal(0, global::Host.Program.Main(args));
            }
            finally
            {
                Console.SetOut(console);
            }
            // Output is split into lines with empty ones dropped, so the trailing newline adds no
            // element.
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
