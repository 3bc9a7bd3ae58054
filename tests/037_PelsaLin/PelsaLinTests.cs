/*
 * Drives the bank-feeds window through BankFeedsWindow with the sample data. The tests check the
 * left list and its counts, the right pane for each transaction, the message boxes shown and the
 * commands written to the host log on add, match, delete, add-new and close. Each window works on
 * a fresh copy of the data, so one test's changes do not reach the next. The close test opens a
 * second window without a reset to see the saved layout.
 */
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
                // At start only the unmatched transactions are listed, and the labels read total
                // 5, unmatched 3, matched 1 and renamed 1.
                Assert.Equal(new[] { "T1", "T2", "T5" }, w.ListedIDs);
                Assert.Equal(new[] { "5", "3", "1", "1" }, new[] { w.Ctrl.m_LabelTotalDownloadedTranscationsCount.Text, w.Ctrl.m_LabelNumberUnMatched.Text, w.Ctrl.m_LabelNumberMatched.Text, w.Ctrl.m_LabelNumberRenamed.Text });
                Assert.False(w.List.Columns["ID"].Visible);
                w.Ctrl.DoShowMatchedTransactions();
                // Showing matched adds T3, and showing pre-filled then brings the list to all
                // five.
                Assert.Equal(new[] { "T1", "T2", "T3", "T5" }, w.ListedIDs.OrderBy(id => id).ToArray());
                w.Ctrl.DoShowPreFilledTransactions();
                Assert.Equal(5, w.ListedIDs.Length);
                w.Ctrl.DoHideMatchedTransactions();
                // Hiding matched again drops T3 but keeps the renamed T4, and the link text turns
                // back to "Show".
                Assert.Equal(new[] { "T1", "T2", "T4", "T5" }, w.ListedIDs.OrderBy(id => id).ToArray());
                Assert.Equal("Show", w.Ctrl.m_LinkShowMatched.Text);
            }
        }
    
        [Fact]
        public void RightPaneFollowsTheSelectedTransactionsTypeAndStatus()
        {
            using (var w = new BankFeedsWindow())
            {
                // T1 is selected at start and shown as an expense with its amount.
                Assert.Equal(Resource.StrExpense, w.Controller.GetCurrentRHSPaneType());
                Assert.Equal("45.20", w.Ctrl.m_ctrlSimpleTransaction.m_Amount.Text);
                w.Select("T2");
                Assert.Equal(Resource.StrDeposit, w.Controller.GetCurrentRHSPaneType());
                // A deposit gets its own pane, with the tab of linkable transactions.
                Assert.True(w.Ctrl.m_ctrlDeposit.Visible);
                Assert.True(w.Ctrl.m_ctrlDeposit.m_TabControlLinkableTransactions.Visible);
                w.Ctrl.DoShowMatchedTransactions();
                w.Ctrl.DoShowPreFilledTransactions();
                w.Select("T3");
                // The matched T3 shows the matched pane with the "Not a Match" button.
                Assert.Equal(Resource.StrMatchedTransaction, w.Controller.GetCurrentRHSPaneType());
                Assert.Equal("March bill", w.Ctrl.m_ctrlMatchedTransaction.m_TextBoxMemo.Text);
                Assert.True(w.Ctrl.m_BtnNotAMatch.Visible);
                w.Select("T4");
                // The extra pump lets the recognized pane finish filling in the payee and account.
                Application.DoEvents();
                Assert.Equal(Resource.StrRecognizedTransactionMoneyOut, w.Controller.GetCurrentRHSPaneType());
                Assert.Equal("Fuel Stop", w.Ctrl.m_ctrlSimpleTransaction.GetPayeeName());
                Assert.Equal("Automobile", w.Ctrl.m_ctrlSimpleTransaction.m_ComboBoxAccounts.Text);
                // Filling the pane from data does not mark it dirty.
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
                // Accepting T1 sends CreateTransaction with the account and payee as XML elements.
                w.Ctrl.DoAcceptOrAdd();
                Application.DoEvents();
                Assert.Contains("QBPelsaLin_ExecuteCmd CreateTransaction", w.HostLog);
                Assert.Contains("<Account>Office Supplies</Account>", w.HostLog);
                Assert.Contains("<QBName>Paper Supply</QBName>", w.HostLog);
                // The added row leaves the list, the unmatched count drops from 3 to 2, and the
                // next row, T2, is selected.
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
                // Not a Match sends UnmatchDownloadedTransaction and turns T3 back into an
                // expense. It moves from matched (1 to 0) to unmatched (3 + 1 = 4).
                w.Ctrl.DoUnMatch();
                Assert.Contains("UnmatchDownloadedTransaction T3", w.HostLog);
                Assert.Equal(Resource.StrExpense, w.Controller.GetCurrentRHSPaneType());
                Assert.Equal(new[] { "0", "4" }, new[] { w.Ctrl.m_LabelNumberMatched.Text, w.Ctrl.m_LabelNumberUnMatched.Text });
            }
            // A new window starts from fresh data, so T3 is matched again for the confirm path.
            using (var w = new BankFeedsWindow())
            {
                w.Ctrl.DoShowMatchedTransactions();
                w.Select("T3");
                w.Ctrl.DoAutoCompleted();
                // Confirming sends AcceptMatch and removes T3 from the list.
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
                // Selection 3 switches the pane to manual match.
                w.Ctrl.m_ctrlTransactionOptions.SetSelection(3);
                Assert.Equal(Resource.StrManualMatch, w.Controller.GetCurrentRHSPaneType());
                DataGridView register = w.Ctrl.m_ctrlManualMatch.m_DataGridView;
                Assert.Equal(1, register.Rows.Count);
                // With no register row picked, accepting shows the no-selection message and sends
                // nothing.
                register.ClearSelection();
                w.Ctrl.DoAcceptOrAdd();
                Application.DoEvents();
                w.Ctrl.m_ctrlManualMatch.m_RadioButtonAll.Checked = true;
                // The All filter widens the register from one row to two.
                Assert.Equal(2, register.Rows.Count);
                register.Rows.Cast<DataGridViewRow>().First(r => r.Cells["RecNum"].Value.Equals("R2")).Selected = true;
                // Picking R2 turns the payment amount red, and accepting it is refused with the
                // amount mismatch message.
                Assert.Equal(System.Drawing.Color.Red, w.Ctrl.m_ctrlManualMatch.m_TextBoxPaymentAmount.ForeColor);
                w.Ctrl.DoAcceptOrAdd();
                Application.DoEvents();
                // Messages holds both refusals in the order they were shown.
                Assert.Equal(new[] { Resource.StrManualMatchNoTransactionSelected, Resource.StrManualMatchTransactionAmountMismatchError }, w.Messages);
                Assert.DoesNotContain("AcceptManualMatch", w.HostLog);
                register.Rows.Cast<DataGridViewRow>().First(r => r.Cells["RecNum"].Value.Equals("R1")).Selected = true;
                w.Ctrl.DoAcceptOrAdd();
                Application.DoEvents();
                // With R1 picked, the manual match is sent and T5 leaves the list.
                Assert.Contains("AcceptManualMatch <ManualMatch><OLBTxnID>T5</OLBTxnID><RecNum>R1</RecNum>", w.HostLog);
                Assert.Equal(new[] { "T1", "T2" }, w.ListedIDs);
            }
        }

        [Fact]
        public void FinishLaterConfirmsMatchesSavesRenamedAndTheLayoutIsRestored()
        {
            using (var w = new BankFeedsWindow())
            {
                // The splitter and a column width are changed so that the next window can show
                // them restored.
                w.Ctrl.m_MainSplitContainer.SplitterDistance = 500;
                w.List.Columns["Date"].Width = 99;
                w.Ctrl.DoShowMatchedTransactions();
                // One "Yes" is queued for each of the two prompts shown on close.
                w.Answers.Enqueue("Yes");
                w.Answers.Enqueue("Yes");
                w.Ctrl.DoClosePelsaLinDialog();
                Application.DoEvents();
                Assert.Equal(Resource.StrMASMsg, w.Messages[0]);
                Assert.StartsWith("Do you want FenriVex to confirm all matched and save all renamed", w.Messages[1]);
                // The matched T3 is confirmed in bulk, and the renamed T4 is created with its
                // associated account.
                Assert.Contains("AcceptMultipleMatches <OLBIDs>\n   <OLBData>\n      <ID>T3</ID>", w.HostLog.Replace("\r", ""));
                Assert.Matches("CreateMultipleTransactions .*<OLBTxnID>T4</OLBTxnID>.*<Account>Automobile</Account>", w.HostLog.Replace("\n", " "));
                Assert.False(w.Form.Visible);
            }
            // This window is opened without resetting the settings, so the saved layout is read
            // back; its fresh data lists T3 again.
            using (var w = new BankFeedsWindow(false))
            {
                Assert.Equal(500, w.Ctrl.m_MainSplitContainer.SplitterDistance);
                Assert.Equal(99, w.List.Columns["Date"].Width);
                Assert.Contains("T3", w.ListedIDs);
            }
            // a renamed transaction whose payee has no account association is left out, and the window still closes
            using (var w = new BankFeedsWindow())
            {
                // Without the associations file the renamed T4 has no account, so no
                // CreateMultipleTransactions is sent.
                File.Delete(Path.Combine(w.Folder, "GetAccountAssociationsForQBName.xml"));
                w.Answers.Enqueue("Yes");
                w.Answers.Enqueue("Yes");
                w.Ctrl.DoClosePelsaLinDialog();
                Application.DoEvents();
                Assert.Equal(2, w.Messages.Count);
                Assert.DoesNotContain("CreateMultipleTransactions", w.HostLog);
                Assert.False(w.Form.Visible);
            }
        }
    
        [Fact]
        public void AddMultipleAddsTheTickedRowsAndConfirmsTheMatches()
        {
            using (var w = new BankFeedsWindow())
            using (var dialog = new Form())
            {
                // RunAddMultiple returns a handle, and the control behind it is hosted in a
                // separate form for the test.
                var addMultiple = (UICtrl_AddMultiple)Control.FromHandle(w.Ctrl.RunAddMultiple());
                dialog.Controls.Add(addMultiple);
                dialog.Show();
                DataGridView rows = addMultiple.m_DataGridViewUnmatched;
                // There are four unmatched rows, including the renamed T4, which is already ticked
                // with its account, and one matched row.
                Assert.Equal(4, rows.Rows.Count);
                Assert.Equal(1, addMultiple.m_DataGridViewMatched.Rows.Count);
                DataGridViewRow fuel = rows.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[UIData.strAddMultipleColumnNameUnmatchedDownloadedTxnID].Value.Equals("T4"));
                Assert.Equal("Automobile", fuel.Cells[UIData.strAddMultipleColumnNameUnmatchedAccount].Value);
                Assert.Equal(true, fuel.Cells["Select"].Value);
                DataGridViewRow office = rows.Rows[0];
                office.Cells["Select"].Value = true;
                // Ticking T1 without an account is refused. An AP account is then refused too, and
                // nothing is sent until the account is valid.
                Assert.False(addMultiple.SaveSelected());
                Assert.Equal(new[] { Resource.StrAddMultipleAccountsRequiredForMultipleTranscations }, w.Messages);
                office.Cells[UIData.strAddMultipleColumnNameUnmatchedAccount].Value = "Accounts Payable";
                Assert.False(addMultiple.SaveSelected());
                Assert.Equal(Resource.StrAddMultipleValidateAccountCannotBeAPorAR, w.Messages.Last());
                Assert.DoesNotContain("CreateMultipleTransactionsAddMultiple", w.HostLog);
                office.Cells[UIData.strAddMultipleColumnNameUnmatchedAccount].Value = "Office Supplies";
                // Saving sends both ticked rows and also confirms the matched T3.
                Assert.True(addMultiple.SaveSelected());
                Assert.Matches("CreateMultipleTransactionsAddMultiple .*<OLBTxnID>T1</OLBTxnID>.*<OLBTxnID>T4</OLBTxnID>", w.HostLog.Replace("\n", " "));
                Assert.Contains("AcceptMultipleMatches <OLBIDs><OLBData><ID>T3</ID></OLBData></OLBIDs>", w.HostLog);
                // T1, T3 and T4 leave the list.
                Assert.Equal(new[] { "T2", "T5" }, w.ListedIDs);
            }
        }

        [Fact]
        public void DeleteTakesTheTickedTransactionsOnlyOnceConfirmed()
        {
            using (var w = new BankFeedsWindow())
            using (var dialog = new DeleteAcceptAllUI(w.Ctrl, "Checking"))
            {
                dialog.SetDataXPathNavigator(w.Controller.GetDataProvider().GetDownloadedTransactionsXPathNavigator());
                // The dialog lists all five downloaded transactions, not only the ones shown in
                // the list.
                Assert.Equal(5, dialog.m_DataGridView.Rows.Count);
                dialog.m_DataGridView.Rows[0].Cells["Select"].Value = true;
                dialog.m_DataGridView.Rows[1].Cells["Select"].Value = true;
                w.Answers.Enqueue("No");
                // Answering "No" to the confirmation keeps every transaction and sends nothing.
                Assert.False(dialog.DeleteSelected(true));
                Assert.DoesNotContain("DeleteDownloadedTransactions", w.HostLog);
                w.Answers.Enqueue("Yes");
                Assert.True(dialog.DeleteSelected(true));
                Assert.Contains("DeleteDownloadedTransactions <OLBIDs><OLBData><ID>T1</ID></OLBData><OLBData><ID>T2</ID></OLBData></OLBIDs>", w.HostLog);
                Assert.Equal(new[] { "T5" }, w.ListedIDs);
                // "Yes" deletes T1 and T2: the total drops from 5 to 3, and T5 is the only
                // unmatched row left.
                Assert.Equal("3", w.Ctrl.m_LabelTotalDownloadedTranscationsCount.Text);
            }
        }

        [Fact]
        public void AddNewNameAccountAndClassFromTheComboBoxes()
        {
            using (var w = new BankFeedsWindow())
            {
                SimpleTransaction txn = w.Ctrl.m_ctrlSimpleTransaction;
                // A colon splits the parent from the name, so "Stores" becomes ParentName. The
                // payee box adds with the Vendor view.
                txn.m_ComboBoxQBNames.InvokeAddNew("Stores:Office Depot");
                Assert.Contains("RunQBAddNewQBName <AddNewQBEdListItem><Request><ParentName>Stores</ParentName><ViewType>Any</ViewType><DefaultView>Vendor</DefaultView><UserInput>Office Depot</UserInput>", w.HostLog);
                Assert.Equal("Stores:Office Depot", txn.GetPayeeName());
                Assert.True(txn.m_ComboBoxQBNames.IsTextOnList());
                txn.m_ComboBoxAccounts.InvokeAddNew("Bank Fees");
                // Accounts are added with the Expense view, and the new account is written to the
                // accounts data file.
                Assert.Contains("<DefaultView>Expense</DefaultView><UserInput>Bank Fees</UserInput>", w.HostLog);
                Assert.Equal("Bank Fees", txn.m_ComboBoxAccounts.Text);
                Assert.Contains("<LongName>Bank Fees</LongName>", File.ReadAllText(Path.Combine(w.Folder, "GetQBAccounts.xml")));

                txn.ShowDetailsGrid();
                DataGridView splits = txn.m_DataGridViewExpenses;
                splits.Focus();
                splits.CurrentCell = splits.Rows[0].Cells["Class"];
                splits.BeginEdit(true);
                // The grid's editing control is a ComboBoxQB; inside the grid its add-new sends
                // RunQBAddNewQBClass.
                var classCombo = (ComboBoxQB)splits.EditingControl;
                Assert.True(classCombo.IsInsideGrid());
                classCombo.InvokeAddNew("Wholesale");
                Assert.Contains("RunQBAddNewQBClass", w.HostLog);
                Assert.Equal("Wholesale", classCombo.Text);
                // The new class also appears in the grid's table for the Class column.
                Assert.NotNull(txn.m_DataGridViewExpenses.GetComboBoxDataTable("Class").Select("LongName = 'Wholesale'").SingleOrDefault());
            }
        }

        [Fact]
        public void TabWalksThePaneStateAndTheBillGridLetsGoOfAnUnpaidBill()
        {
            using (var w = new BankFeedsWindow())
            {
                SimpleTransaction txn = w.Ctrl.m_ctrlSimpleTransaction;
                txn.m_ComboBoxQBNames.Focus();
                // Tab moves from the names box to the accounts box and then to the accept button,
                // and Shift+Tab moves back.
                Assert.True(w.Tab());
                Assert.True(txn.m_ComboBoxAccounts.Focused);
                Assert.True(w.Tab());
                Assert.True(w.Ctrl.m_BtnAcceptAddToQB.Focused);
                Assert.True(w.Tab(false));
                Assert.True(txn.m_ComboBoxAccounts.Focused);
                // a disabled control is passed over
                w.Ctrl.m_BtnAcceptAddToQB.Enabled = false;
                Assert.True(w.Tab());
                // With the button disabled, Tab passes over it, so focus leaves the accounts box
                // for another control.
                Assert.False(txn.m_ComboBoxAccounts.Focused);
                w.Ctrl.m_BtnAcceptAddToQB.Enabled = true;
                txn.m_ComboBoxAccounts.Focus();

                w.Select("T5");
                // Selection 2 switches the pane to bill payment.
                w.Ctrl.m_ctrlTransactionOptions.SetSelection(2);
                Assert.Equal(Resource.StrPayQBBill, w.Controller.GetCurrentRHSPaneType());
                BillPaymentTable bills = w.Ctrl.m_ctrlBillPaymentTable;
                bills.m_ComboBoxQBNames.SetFormattedText("Paper Supply");
                DataGridView grid = bills.m_DataGridView;
                Assert.Equal(1, grid.Rows.Count);
                grid.Focus();
                // In the bill grid the window does not take Tab until the last column is current.
                // From there Tab moves to the accept button.
                Assert.False(w.Tab());
                grid.CurrentCell = grid.Rows[0].Cells[UIData.strLastColumnNameBillPayments];
                Assert.True(w.Tab());
                Assert.True(w.Ctrl.m_BtnAcceptAddToQB.Focused);
            }
        }

        [Fact]
        public void SplitsAreCheckedBeforeTheyAreSaved()
        {
            using (var w = new BankFeedsWindow())
            {
                SimpleTransaction txn = w.Ctrl.m_ctrlSimpleTransaction;
                txn.ShowDetailsGrid();
                DataGridView splits = txn.m_DataGridViewExpenses;
                splits.Rows.Clear();
                splits.Rows.Add("Accounts Payable", "20.00", "", "", "");
                splits.Rows.Add("Accounts Receivable", "25.20", "", "", "");
                // Using AP and AR in the splits is refused outright.
                Assert.False(w.Ctrl.ValidateTransactionInfo());
                splits.Rows[1].Cells["Account"].Value = "Checking";
                // Using the current bank account, Checking, is refused with its name in the
                // message.
                Assert.False(w.Ctrl.ValidateTransactionInfo());
                splits.Rows[1].Cells["Account"].Value = "Retained Earnings";
                w.Answers.Enqueue("Cancel");
                // Retained Earnings only brings a warning: "Cancel" refuses and "OK" accepts, so
                // the warning appears twice.
                Assert.False(w.Ctrl.ValidateTransactionInfo());
                w.Answers.Enqueue("OK");
                Assert.True(w.Ctrl.ValidateTransactionInfo());
                Assert.Equal(new[] { Resource.StrWarningCantUseAPAndARtypes, Resource.StrValidationCurrentAccountMsg1 + "Checking" + Resource.StrValidationCurrentAccountMsg2,
                    Resource.StrWarningUsingQBRetainedEarningsAccount, Resource.StrWarningUsingQBRetainedEarningsAccount }, w.Messages);
                splits.Rows[0].Cells["Amount"].Value = "1.00";
                w.Ctrl.DoAcceptOrAdd();
                Application.DoEvents();
                // The splits 20.00 + 25.20 = 45.20 matched T1's amount, but 1.00 + 25.20 = 26.20
                // does not, so accepting stops with the total mismatch message.
                Assert.Equal(Resource.StrTotalAmountDoesNotMatch, w.Messages.Last());
                Assert.DoesNotContain("CreateTransaction", w.HostLog);
            }
        }

        [Fact]
        public void ChangesAreKeptUnlessTheUserDiscardsThemWhenMovingOn()
        {
            using (var w = new BankFeedsWindow())
            {
                w.Ctrl.m_ctrlSimpleTransaction.m_TextBoxMemo.Text = "changed";
                w.Answers.Enqueue("No");
                w.Select("T2");
                // Editing the memo makes the pane dirty, so moving to T2 asks first. "No" keeps T1
                // selected with the edit.
                Assert.Equal(new[] { "Do you want to discard the changes you made to this transaction?" }, w.Messages);
                Assert.Equal("T1", w.Ctrl.GetLHSSelectedItemID());
                Assert.Equal("changed", w.Ctrl.m_ctrlSimpleTransaction.m_TextBoxMemo.Text);
                w.Answers.Enqueue("Yes");
                // "Yes" discards the edit, and T2's deposit pane is shown.
                w.Select("T2");
                Assert.Equal(Resource.StrDeposit, w.Controller.GetCurrentRHSPaneType());
            }
        }
    }
}
