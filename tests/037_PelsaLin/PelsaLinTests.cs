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
    }
}
