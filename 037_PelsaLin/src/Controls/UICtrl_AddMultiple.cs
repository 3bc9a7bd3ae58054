/*
 * Shows a bulk screen with two grids filled by the owner window: an editable grid of unmatched and
 * renamed downloaded transactions, and a grid of matched ones whose data columns are read-only,
 * each grid with a leading tick column. Initialize refills both grids and ticks the rows that are
 * ready, and the Set...Transactions flags set before it decide which grid is enabled. SaveSelected
 * validates the ticked unmatched rows, turns each one into an AddMultipleTxn fed to a
 * TransactionCreator, and sends the XML with the created and matched IDs to the master controller
 * in one call. DeleteAcceptAllUI is a separate dialog that lists downloaded transactions from XML
 * and deletes the ticked ones through the same controller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PelsaLin
{
    /// <summary>
    /// Add Multiple: every unmatched and renamed downloaded transaction as an editable row (payee, account, class,
    /// memo) and every matched one as a row to confirm; the rows ticked are added or confirmed in one request.
    /// </summary>
    public class UICtrl_AddMultiple : UserControl
    {
        /// <summary>
        /// Both grids name their tick column with this value, and IsTicked reads it by name.
        /// </summary>
        private const string strSelectColumn = "Select";
        private readonly UICtrl_PelsaLin m_Owner;
        private readonly Label m_LabelIntro;
        internal readonly DataGridViewQBEntry m_DataGridViewUnmatched;
        internal readonly DataGridViewCustomSort m_DataGridViewMatched;
        internal readonly Button m_BtnSave;
        private bool m_bHasUnmatched;
        private bool m_bHasRenamed;
        private bool m_bHasMatched;
        private BindingSource m_AccountBindingSource;

        public UICtrl_AddMultiple(UICtrl_PelsaLin owner)
        {
            m_Owner = owner;
            Size = new Size(960, 560);
            m_LabelIntro = PaneLayout.Place(this, new Label(), 8, 8, 940, 36);
            PaneLayout.Caption(this, "Unmatched and renamed", 8, 48, 300);
            m_DataGridViewUnmatched = PaneLayout.Place(this, new DataGridViewQBEntry { Name = "m_DataGridViewUnmatched", AutoGenerateColumns = false }, 8, 70, 944, 250);
            // The tick column is not bound to any data; Initialize sets its values, and later the
            // user does.
            m_DataGridViewUnmatched.Columns.Add(new DataGridViewCheckBoxColumn { Name = strSelectColumn, HeaderText = "", Width = 30 });
            m_DataGridViewUnmatched.Columns.AddRange(new DataGridViewColumn[]
            {
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameUnmatchedStatus, "Status", 70, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameUnmatchedDate, "Date", 75, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameUnmatchedType, "Type", 80, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameUnmatchedNumber, "No.", 50, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameUnmatchedDownloadedName, "Downloaded as", 120, true),
                PaneLayout.ListColumn(UIData.strAddMultipleColumnNameUnmatchedPayee, "Payee", 120),
                PaneLayout.ListColumn(UIData.strAddMultipleColumnNameUnmatchedAccount, "Account", 130),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameUnmatchedPayment, "Payment", 65, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameUnmatchedDeposit, "Deposit", 65, true),
                PaneLayout.ListColumn(UIData.strAddMultipleColumnNameUnmatchedClass, "Class", 70),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameUnmatchedMemo, "Memo", 120),
            });
            // Hidden columns carry per-row data the user does not see. SaveSelected reads the
            // downloaded ID, the data payee and the data memo; Initialize writes RowAutoSelected;
            // the owner fills the rest.
            foreach (string strHidden in new[] { UIData.strAddMultipleColumnNameUnmatchedDownloadedTxnID, UIData.strAddMultipleColumnNameUnmatchedAccountAssociation,
                UIData.strAddMultipleColumnNameUnmatchedDataPayee, UIData.strAddMultipleColumnNameUnmatchedDataMemo, UIData.strAddMultipleColumnNameUnmatchedDataRenamedName,
                UIData.strAddMultipleColumnNameRetainedEarningsAnswer, UIData.strAddMultipleColumnNameRowAutoSelected, UIData.strAddMultipleColumnNameRequiredAccountsAnswer })
            {
                m_DataGridViewUnmatched.Columns.Add(new DataGridViewTextBoxColumn { Name = strHidden, Visible = false });
            }
            PaneLayout.Caption(this, "Matched", 8, 326, 300);
            m_DataGridViewMatched = PaneLayout.Place(this, new DataGridViewCustomSort { Name = "m_DataGridViewMatched", AutoGenerateColumns = false }, 8, 348, 944, 160);
            m_DataGridViewMatched.Columns.Add(new DataGridViewCheckBoxColumn { Name = strSelectColumn, HeaderText = "", Width = 30 });
            m_DataGridViewMatched.Columns.AddRange(new DataGridViewColumn[]
            {
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameMatchedStatus, "Status", 70, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameMatchedDate, "Date", 75, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameMatchedType, "Type", 80, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameMatchedNumber, "No.", 50, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameMatchedDownloadedName, "Downloaded as", 120, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameMatchedPayee, "Payee", 120, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameMatchedAccount, "Account", 130, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameMatchedPayment, "Payment", 65, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameMatchedDeposit, "Deposit", 65, true),
                PaneLayout.TextColumn(UIData.strAddMultipleColumnNameMatchedMemo, "Memo", 140, true),
            });
            // This hidden ID is the only value SaveSelected collects from a ticked matched row.
            m_DataGridViewMatched.Columns.Add(new DataGridViewTextBoxColumn { Name = UIData.strAddMultipleColumnNameMatchedDownloadedTxnID, Visible = false });
            m_BtnSave = PaneLayout.Place(this, new Button { Text = "Confirm Selected" }, 700, 520, 120, 28);
            Button cancel = PaneLayout.Place(this, new Button { Text = "Cancel" }, 830, 520, 120, 28);
            m_BtnSave.Click += (sender, e) => SaveSelected();
            // FindForm returns null when the control is not on a form, in which case Cancel does
            // nothing.
            cancel.Click += (sender, e) => FindForm()?.Close();

            // Each editable list column (payee, account, class) gets its own add-new handler from
            // the owner and its own ComboBoxUserData with a workflow type.
            ComboBoxUserData nameData = new ComboBoxUserData();
            nameData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.TaxNumberWithDisplayAddMultiple);
            m_DataGridViewUnmatched.SetAddNewHandler(UIData.strAddMultipleColumnNameUnmatchedPayee, owner.AddNewQBNameAddMultiple, nameData);
            ComboBoxUserData accountData = new ComboBoxUserData();
            accountData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.FenrivexBankAccountOnly);
            m_DataGridViewUnmatched.SetAddNewHandler(UIData.strAddMultipleColumnNameUnmatchedAccount, owner.AddNewQBAccountAddMultiple, accountData);
            ComboBoxUserData classData = new ComboBoxUserData();
            classData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.Class);
            m_DataGridViewUnmatched.SetAddNewHandler(UIData.strAddMultipleColumnNameUnmatchedClass, owner.AddNewQBClassAddMultiple, classData);
            m_DataGridViewUnmatched.SetAddNewInProgressHandler(owner.SetStatusAddNewInProgress);
            m_DataGridViewUnmatched.SetDelegateGetPreference(owner.GetPreference);
        }

        public void SetHasUnmatchedTransactions(bool bHas) { m_bHasUnmatched = bHas; }
        public void SetHasRenamedTransactions(bool bHas) { m_bHasRenamed = bHas; }
        public void SetHasMatchedTransactions(bool bHas) { m_bHasMatched = bHas; }
        public void SetAccountBindingSource(BindingSource binding) { m_AccountBindingSource = binding; }

        public void DoRefreshDataBindingForQBNamesAndAccounts(BindingSource names, BindingSource accounts)
        {
            // The as cast gives null when the binding's source is not a DataView, and that null is
            // passed on.
            m_DataGridViewUnmatched.SetComboBoxDataTable(UIData.strAddMultipleColumnNameUnmatchedPayee, names.DataSource as DataView);
            DoRefreshDataBindingForAccounts(accounts);
        }

        public void DoRefreshDataBindingForAccounts(BindingSource accounts)
        {
            m_DataGridViewUnmatched.SetComboBoxDataTable(UIData.strAddMultipleColumnNameUnmatchedAccount, accounts.DataSource as DataView);
        }

        public void DoRefreshDataBindingForClasses(BindingSource classes)
        {
            m_DataGridViewUnmatched.SetComboBoxDataTable(UIData.strAddMultipleColumnNameUnmatchedClass, classes.DataSource as DataView);
        }

        /// <summary>Fills the rows from the window's list; rows with a payee and an account start ticked.</summary>
        public void Initialize()
        {
            // Both grids are cleared before the owner refills them, so calling Initialize again
            // does not duplicate rows.
            m_DataGridViewUnmatched.Rows.Clear();
            m_DataGridViewMatched.Rows.Clear();
            m_Owner.AddMultipleFillRowsForUnmatched(m_DataGridViewUnmatched.Rows);
            m_Owner.AddMultipleFillRowsForMatched(m_DataGridViewMatched.Rows);
            foreach (DataGridViewRow row in m_DataGridViewUnmatched.Rows)
            {
                // A row with a payee but no account stays unticked and gets UIData.strNo in
                // RowAutoSelected; with both filled it is ticked and gets "Yes".
                bool bComplete = !string.IsNullOrEmpty(Cell(row, UIData.strAddMultipleColumnNameUnmatchedPayee)) && !string.IsNullOrEmpty(Cell(row, UIData.strAddMultipleColumnNameUnmatchedAccount));
                row.Cells[strSelectColumn].Value = bComplete;
                row.Cells[UIData.strAddMultipleColumnNameRowAutoSelected].Value = bComplete ? "Yes" : UIData.strNo;
            }
            foreach (DataGridViewRow row in m_DataGridViewMatched.Rows)
                row.Cells[strSelectColumn].Value = true;
            // The Class column and the intro text both follow the owner's UseClasses setting.
            m_DataGridViewUnmatched.Columns[UIData.strAddMultipleColumnNameUnmatchedClass].Visible = m_Owner.UseClasses();
            m_LabelIntro.Text = m_Owner.UseClasses() ? Resource.StrAddMultipleIntroScreenWithClasses : Resource.StrAddMultipleIntroScreen;
            // A grid with nothing to show is disabled, not hidden, so the flags must be set before
            // this call to take effect.
            m_DataGridViewMatched.Enabled = m_bHasMatched;
            m_DataGridViewUnmatched.Enabled = m_bHasUnmatched || m_bHasRenamed;
        }

        public IntPtr GetHandle() { return Handle; }
        public void InvokeSetFocusBackToGrid() { m_DataGridViewUnmatched.InvokeSetFocusBackToGrid(); }

        public string GetCurrentRowTransactionType()
        {
            DataGridViewRow row = m_DataGridViewUnmatched.CurrentRow;
            return row == null ? string.Empty : Cell(row, UIData.strAddMultipleColumnNameUnmatchedType);
        }

        /// <summary>
        /// Returns true when the current row's type equals one of the three UIData type strings
        /// compared here; without a current row the type is empty and the result is false.
        /// </summary>
        public bool IsUnMatchedGridCurrentSelectionExpenseOrCCChargeOrCCPayment()
        {
            string strType = GetCurrentRowTransactionType();
            return strType == UIData.strTransactionTypeCheck || strType == UIData.strTransactionTypeCreditCard || strType == UIData.strTransactionTypeTransfer;
        }

        private static string Cell(DataGridViewRow row, string strColumn)
        {
            return Convert.ToString(row.Cells[strColumn].Value);
        }

        private static bool IsTicked(DataGridViewRow row)
        {
            // Comparing to "True" counts a null tick value as unticked.
            return Convert.ToString(row.Cells[strSelectColumn].Value) == "True";
        }

        /// <summary>
        /// Checks the ticked rows (each needs an account; not accounts payable or receivable, not the account under
        /// review) and sends them; the window closes when the host took them.
        /// </summary>
        public bool SaveSelected()
        {
            // EndEdit commits a tick or a value still being typed, so the loop sees it.
            m_DataGridViewUnmatched.EndEdit();
            TransactionCreator creator = new TransactionCreator();
            List<string> created = new List<string>();
            foreach (DataGridViewRow row in m_DataGridViewUnmatched.Rows)
            {
                if (!IsTicked(row))
                    continue;
                string strAccount = Cell(row, UIData.strAddMultipleColumnNameUnmatchedAccount);
                string strMessage = null;
                // The checks run in order: an empty account, an A/P or A/R account, then the
                // account under review. The first failing row stops the save, makes its Account
                // cell current and shows the message, and nothing is sent; rows already given to
                // the local creator are dropped with it.
                if (string.IsNullOrEmpty(strAccount))
                    strMessage = Resource.StrAddMultipleAccountsRequiredForMultipleTranscations;
                else if (m_Owner.GetAccountType(strAccount) == Resource.StrAccountTypeAP || m_Owner.GetAccountType(strAccount) == Resource.StrAccountTypeAR)
                    strMessage = Resource.StrAddMultipleValidateAccountCannotBeAPorAR;
                else if (strAccount == OLBUIUtility.GetThisAccountLongName())
                    strMessage = Resource.StrAddMultipleValidateAccountCantUseThisAccount;
                if (strMessage != null)
                {
                    m_DataGridViewUnmatched.CurrentCell = row.Cells[UIData.strAddMultipleColumnNameUnmatchedAccount];
                    MessageBox.Show(strMessage, Resource.StrAddMultipleValidateAccountTitle);
                    return false;
                }
                string strID = Cell(row, UIData.strAddMultipleColumnNameUnmatchedDownloadedTxnID);
                // Renaming data is built from the hidden data payee column, the visible Payee
                // column and the hidden data memo column, in that order.
                creator.AddTransaction(new AddMultipleTxn(row), strID,
                    new RenamingRulesData(Cell(row, UIData.strAddMultipleColumnNameUnmatchedDataPayee), Cell(row, UIData.strAddMultipleColumnNameUnmatchedPayee), Cell(row, UIData.strAddMultipleColumnNameUnmatchedDataMemo)));
                created.Add(strID);
            }
            List<string> matched = new List<string>();
            foreach (DataGridViewRow row in m_DataGridViewMatched.Rows)
            {
                if (IsTicked(row))
                    matched.Add(Cell(row, UIData.strAddMultipleColumnNameMatchedDownloadedTxnID));
            }
            // All rows go in one request. If the controller returns false, the screen stays open
            // with the rows as they were.
            if (!m_Owner.GetMasterController().AddMultiple(creator.CreateXMLTransactionString(), created, matched))
                return false;
            FindForm()?.Close();
            return true;
        }

        /// <summary>One ticked row as a transaction: a single target with the row's account and class.</summary>
        private class AddMultipleTxn : ITransaction
        {
            /// <summary>
            /// Holds the row itself and reads every value from its cells when asked.
            /// </summary>
            private readonly DataGridViewRow m_Row;

            public AddMultipleTxn(DataGridViewRow row) { m_Row = row; }

            public string GetSpecialInstructions() { return string.Empty; }

            public TxnType GetTransactionType()
            {
                // Searches every TxnType value for one whose type string equals the row's Type
                // cell; when none matches, the result is TxnType.None.
                foreach (TxnType eType in Enum.GetValues(typeof(TxnType)))
                {
                    if (TxnTypeHelper.GetInstance().GetTranscationType(eType) == GetTransactionTypeString())
                        return eType;
                }
                return TxnType.None;
            }

            public string GetTransactionTypeString() { return Cell(m_Row, UIData.strAddMultipleColumnNameUnmatchedType); }
            /// <summary>
            /// The date is parsed from the Date cell and written back with the custom format
            /// MM-dd-yyyy.
            /// </summary>
            public string GetDate() { return OLBUIUtility.GetDateTime(Cell(m_Row, UIData.strAddMultipleColumnNameUnmatchedDate)).ToString("MM-dd-yyyy"); }
            public string GetNumber() { return Cell(m_Row, UIData.strAddMultipleColumnNameUnmatchedNumber); }
            public string GetName() { return Cell(m_Row, UIData.strAddMultipleColumnNameUnmatchedPayee); }

            /// <summary>
            /// The deposit wins when it is not empty. For example, a Deposit of "" and a Payment of
            /// 25.00 give 25.00.
            /// </summary>
            public string GetAmount()
            {
                string strDeposit = Cell(m_Row, UIData.strAddMultipleColumnNameUnmatchedDeposit);
                return string.IsNullOrEmpty(strDeposit) ? Cell(m_Row, UIData.strAddMultipleColumnNameUnmatchedPayment) : strDeposit;
            }

            /// <summary>
            /// The source account is always the account under review; the row's Account cell is the
            /// target.
            /// </summary>
            public string GetAccount() { return OLBUIUtility.GetThisAccountLongName(); }
            public string GetMemo() { return Cell(m_Row, UIData.strAddMultipleColumnNameUnmatchedMemo); }
            /// <summary>
            /// Both target methods return the same status and step through nothing, so each
            /// transaction has only the one target these getters describe.
            /// </summary>
            public TargetStatus SetFirstTarget() { return TargetStatus.TargetEnd; }
            public TargetStatus SetNextTarget() { return TargetStatus.TargetEnd; }
            public string GetTargetAccount() { return Cell(m_Row, UIData.strAddMultipleColumnNameUnmatchedAccount); }
            public string GetTargetAmount() { return GetAmount(); }
            public string GetTargetMemo() { return string.Empty; }
            public string GetTargetName() { return string.Empty; }
            public string GetTargetClass() { return Cell(m_Row, UIData.strAddMultipleColumnNameUnmatchedClass); }
            public string GetTargetBillable() { return string.Empty; }
            public string GetTargetCheckNumber() { return string.Empty; }
            public string GetTargetTransactionTypeString() { return string.Empty; }
            public string GetTargetType() { return string.Empty; }
            public string GetTargetRecNum() { return string.Empty; }
            public string GetTargetPayment() { return UIData.strZero; }
        }
    }

    /// <summary>
    /// The Delete dialog: the downloaded transactions with a tick each; the ticked ones are deleted after a confirmation.
    /// </summary>
    public class DeleteAcceptAllUI : Form
    {
        private readonly UICtrl_PelsaLin m_Owner;
        private readonly string m_strAccountName;
        internal readonly DataGridView m_DataGridView;

        public DeleteAcceptAllUI(UICtrl_PelsaLin owner, string strAccountName)
        {
            m_Owner = owner;
            m_strAccountName = strAccountName;
            // The title and the confirmation message both include the account name.
            Text = "Delete downloaded transactions - " + strAccountName;
            ClientSize = new Size(620, 360);
            StartPosition = FormStartPosition.CenterParent;
            m_DataGridView = PaneLayout.Place(this, new DataGridView { AllowUserToAddRows = false, RowHeadersVisible = false }, 8, 8, 604, 300);
            m_DataGridView.Columns.Add(new DataGridViewCheckBoxColumn { Name = "Select", HeaderText = "", Width = 30 });
            // Each column's Name doubles as the XML element that SetDataXPathNavigator reads into
            // it; the description column is 220 wide and the others 80.
            foreach (string strColumn in new[] { UIData.strLHSDataColumnNameStatus, UIData.GetDownloadedPayeeDateColumnName(), UIData.GetDownloadedPayeeDescriptionColumnName(),
                UIData.strLHSDataColumnNamePayment, UIData.strLHSDataColumnNameDeposit })
            {
                m_DataGridView.Columns.Add(PaneLayout.TextColumn(strColumn, strColumn, strColumn == UIData.GetDownloadedPayeeDescriptionColumnName() ? 220 : 80, true));
            }
            // This hidden ID column is filled from the XML the same way, and DeleteSelected reads
            // it.
            m_DataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = UIData.GetDownloadedPayeeIDColumnName(), Visible = false });
            Button selectAll = PaneLayout.Place(this, new Button { Text = "Select All" }, 8, 320, 100, 28);
            Button delete = PaneLayout.Place(this, new Button { Text = Resource.StrBtnTxtDelete }, 406, 320, 100, 28);
            // As the form's CancelButton, it also answers Escape, and its DialogResult closes a
            // form shown with ShowDialog.
            Button cancel = PaneLayout.Place(this, new Button { Text = "Cancel", DialogResult = DialogResult.Cancel }, 512, 320, 100, 28);
            // Select All only sets ticks; it never clears any.
            selectAll.Click += (sender, e) => { foreach (DataGridViewRow row in m_DataGridView.Rows) row.Cells["Select"].Value = true; };
            delete.Click += (sender, e) => DeleteSelected(true);
            CancelButton = cancel;
        }

        /// <summary>Lists the downloaded transactions (Transaction elements under the root).</summary>
        public void SetDataXPathNavigator(System.Xml.XPath.XPathNavigator navigator)
        {
            m_DataGridView.Rows.Clear();
            // Selects the Transaction children of the root element, whatever the root is named.
            System.Xml.XPath.XPathNodeIterator transactions = navigator.Select("/*/Transaction");
            while (transactions.MoveNext())
            {
                // Rows.Add() returns the index of the new empty row, which is then filled cell by
                // cell.
                DataGridViewRow row = m_DataGridView.Rows[m_DataGridView.Rows.Add()];
                foreach (DataGridViewColumn column in m_DataGridView.Columns)
                {
                    // A child element is looked up under each transaction for every column name;
                    // when none is found, the cell is left empty.
                    System.Xml.XPath.XPathNavigator value = transactions.Current.SelectSingleNode(column.Name);
                    if (value != null)
                        row.Cells[column.Index].Value = value.Value;
                }
            }
        }

        /// <summary>Deletes the ticked transactions once the user confirms; false when nothing was deleted.</summary>
        public bool DeleteSelected(bool bConfirm)
        {
            m_DataGridView.EndEdit();
            List<string> ids = new List<string>();
            foreach (DataGridViewRow row in m_DataGridView.Rows)
            {
                if (Convert.ToString(row.Cells["Select"].Value) == "True")
                    ids.Add(Convert.ToString(row.Cells[UIData.GetDownloadedPayeeIDColumnName()].Value));
            }
            // Returns false without asking when nothing is ticked.
            if (ids.Count == 0)
                return false;
            // With bConfirm false, the question is skipped; any answer other than Yes deletes
            // nothing.
            if (bConfirm && MessageBox.Show(this, string.Format("Delete {0} downloaded transaction(s) of {1}?", ids.Count, m_strAccountName), Text, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return false;
            if (!m_Owner.GetMasterController().DeleteDownloadedTransactions(ids))
                return false;
            // OK tells a ShowDialog caller that the deletion went through, and Close also closes
            // the form when it is shown modeless.
            DialogResult = DialogResult.OK;
            Close();
            return true;
        }
    }
}
