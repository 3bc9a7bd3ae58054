using System.IO;
using System.Linq;
using System.Windows.Forms;
using PelsaLin;
using Xunit;

namespace Tests.PelsaLinTests
{
    public class PelsaLinTests
    {
        [Fact]
        public void LeftListShowsUnmatchedFirstAndTheLinksAddMatchedAndRenamed()
        {
            using (var w = new BankFeedsWindow())
            {
                Assert.Equal(new[] { "T1", "T2", "T5" }, w.ListedIDs);
                Assert.Equal(new[] { "5", "3", "1", "1" }, new[] { w.Ctrl.m_LabelTotalDownloadedTranscationsCount.Text, w.Ctrl.m_LabelNumberUnMatched.Text, w.Ctrl.m_LabelNumberMatched.Text, w.Ctrl.m_LabelNumberRenamed.Text });
                Assert.False(w.List.Columns["ID"].Visible);
                w.Ctrl.DoShowMatchedTransactions();
                Assert.Equal(new[] { "T1", "T2", "T3", "T5" }, w.ListedIDs.OrderBy(id => id).ToArray());
                w.Ctrl.DoShowPreFilledTransactions();
                Assert.Equal(5, w.ListedIDs.Length);
                w.Ctrl.DoHideMatchedTransactions();
                Assert.Equal(new[] { "T1", "T2", "T4", "T5" }, w.ListedIDs.OrderBy(id => id).ToArray());
                Assert.Equal("Show", w.Ctrl.m_LinkShowMatched.Text);
            }
        }
    
        [Fact]
        public void RightPaneFollowsTheSelectedTransactionsTypeAndStatus()
        {
            using (var w = new BankFeedsWindow())
            {
                Assert.Equal(Resource.StrExpense, w.Controller.GetCurrentRHSPaneType());
                Assert.Equal("45.20", w.Ctrl.m_ctrlSimpleTransaction.m_Amount.Text);
                w.Select("T2");
                Assert.Equal(Resource.StrDeposit, w.Controller.GetCurrentRHSPaneType());
                Assert.True(w.Ctrl.m_ctrlDeposit.Visible);
                Assert.True(w.Ctrl.m_ctrlDeposit.m_TabControlLinkableTransactions.Visible);
                w.Ctrl.DoShowMatchedTransactions();
                w.Ctrl.DoShowPreFilledTransactions();
                w.Select("T3");
                Assert.Equal(Resource.StrMatchedTransaction, w.Controller.GetCurrentRHSPaneType());
                Assert.Equal("March bill", w.Ctrl.m_ctrlMatchedTransaction.m_TextBoxMemo.Text);
                Assert.True(w.Ctrl.m_BtnNotAMatch.Visible);
                w.Select("T4");
                Application.DoEvents();
                Assert.Equal(Resource.StrRecognizedTransactionMoneyOut, w.Controller.GetCurrentRHSPaneType());
                Assert.Equal("Fuel Stop", w.Ctrl.m_ctrlSimpleTransaction.GetPayeeName());
                Assert.Equal("Automobile", w.Ctrl.m_ctrlSimpleTransaction.m_ComboBoxAccounts.Text);
                Assert.False(w.Ctrl.IsRHSDirty());
            }
        }

        [Fact]
        public void AddingATransactionSendsItToTheHostAndTakesItOffTheList()
        {
            using (var w = new BankFeedsWindow())
            {
                w.Ctrl.m_ctrlSimpleTransaction.SetPayeeName("Paper Supply");
                w.Ctrl.m_ctrlSimpleTransaction.m_ComboBoxAccounts.SetFormattedText("Office Supplies");
                w.Ctrl.DoAcceptOrAdd();
                Application.DoEvents();
                Assert.Contains("QBPelsaLin_ExecuteCmd CreateTransaction", w.HostLog);
                Assert.Contains("<Account>Office Supplies</Account>", w.HostLog);
                Assert.Contains("<QBName>Paper Supply</QBName>", w.HostLog);
                Assert.Equal(new[] { "T2", "T5" }, w.ListedIDs);
                Assert.Equal("2", w.Ctrl.m_LabelNumberUnMatched.Text);
                Assert.Equal("T2", w.Ctrl.GetLHSSelectedItemID());
            }
        }
    
        [Fact]
        public void MatchIsConfirmedOrSentBackAsNotAMatch()
        {
            using (var w = new BankFeedsWindow())
            {
                w.Ctrl.DoShowMatchedTransactions();
                w.Select("T3");
                Assert.Equal(Resource.StrBtnTxtConfirmThisMatch, w.Ctrl.m_BtnAcceptAddToQB.Text);
                w.Ctrl.DoUnMatch();
                Assert.Contains("UnmatchDownloadedTransaction T3", w.HostLog);
                Assert.Equal(Resource.StrExpense, w.Controller.GetCurrentRHSPaneType());
                Assert.Equal(new[] { "0", "4" }, new[] { w.Ctrl.m_LabelNumberMatched.Text, w.Ctrl.m_LabelNumberUnMatched.Text });
            }
            using (var w = new BankFeedsWindow())
            {
                w.Ctrl.DoShowMatchedTransactions();
                w.Select("T3");
                w.Ctrl.DoAutoCompleted();
                Assert.Contains("AcceptMatch T3", w.HostLog);
                Assert.DoesNotContain("T3", w.ListedIDs);
            }
        }

        [Fact]
        public void ManualMatchOptionChecksThePickBeforeMatching()
        {
            using (var w = new BankFeedsWindow())
            {
                w.Select("T5");
                w.Ctrl.DoToggleShowHideTransactionOptions();
                Assert.True(w.Ctrl.m_ctrlTransactionOptions.Visible);
                w.Ctrl.m_ctrlTransactionOptions.SetSelection(3);
                Assert.Equal(Resource.StrManualMatch, w.Controller.GetCurrentRHSPaneType());
                DataGridView register = w.Ctrl.m_ctrlManualMatch.m_DataGridView;
                Assert.Equal(1, register.Rows.Count);
                register.ClearSelection();
                w.Ctrl.DoAcceptOrAdd();
                Application.DoEvents();
                w.Ctrl.m_ctrlManualMatch.m_RadioButtonAll.Checked = true;
                Assert.Equal(2, register.Rows.Count);
                register.Rows.Cast<DataGridViewRow>().First(r => r.Cells["RecNum"].Value.Equals("R2")).Selected = true;
                Assert.Equal(System.Drawing.Color.Red, w.Ctrl.m_ctrlManualMatch.m_TextBoxPaymentAmount.ForeColor);
                w.Ctrl.DoAcceptOrAdd();
                Application.DoEvents();
                Assert.Equal(new[] { Resource.StrManualMatchNoTransactionSelected, Resource.StrManualMatchTransactionAmountMismatchError }, w.Messages);
                Assert.DoesNotContain("AcceptManualMatch", w.HostLog);
                register.Rows.Cast<DataGridViewRow>().First(r => r.Cells["RecNum"].Value.Equals("R1")).Selected = true;
                w.Ctrl.DoAcceptOrAdd();
                Application.DoEvents();
                Assert.Contains("AcceptManualMatch <ManualMatch><OLBTxnID>T5</OLBTxnID><RecNum>R1</RecNum>", w.HostLog);
                Assert.Equal(new[] { "T1", "T2" }, w.ListedIDs);
            }
        }

        [Fact]
        public void FinishLaterConfirmsMatchesSavesRenamedAndTheLayoutIsRestored()
        {
            using (var w = new BankFeedsWindow())
            {
                w.Ctrl.m_MainSplitContainer.SplitterDistance = 500;
                w.List.Columns["Date"].Width = 99;
                w.Ctrl.DoShowMatchedTransactions();
                w.Answers.Enqueue("Yes");
                w.Answers.Enqueue("Yes");
                w.Ctrl.DoClosePelsaLinDialog();
                Application.DoEvents();
                Assert.Equal(Resource.StrMASMsg, w.Messages[0]);
                Assert.StartsWith("Do you want FenriVex to confirm all matched and save all renamed", w.Messages[1]);
                Assert.Contains("AcceptMultipleMatches <OLBIDs>\n   <OLBData>\n      <ID>T3</ID>", w.HostLog.Replace("\r", ""));
                Assert.Matches("CreateMultipleTransactions .*<OLBTxnID>T4</OLBTxnID>.*<Account>Automobile</Account>", w.HostLog.Replace("\n", " "));
                Assert.False(w.Form.Visible);
            }
            using (var w = new BankFeedsWindow(false))
            {
                Assert.Equal(500, w.Ctrl.m_MainSplitContainer.SplitterDistance);
                Assert.Equal(99, w.List.Columns["Date"].Width);
                Assert.Contains("T3", w.ListedIDs);
            }
        }
    }
}
