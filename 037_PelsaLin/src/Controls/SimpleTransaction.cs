/*
 * Edits a check, charge or credit in one of two views that share one split grid. The summary view
 * shows a single account combo; the details view hides it and shows the split lines, and switching
 * between them carries the account across when there is nothing to merge. The owner adds behaviour
 * through public delegate fields and listens to events for grid focus, payee changes, focus in the
 * entry fields and the Remove button's state. SetAccountDataViewAndDisplay fills the combo or the
 * grid from the payee's account associations, and ShowDetailGridWithAccountAssociation then
 * switches to details when more than one line resulted.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace PelsaLin
{
    /// <summary>
    /// The right-hand pane of a check, charge or credit: date, number, payee, one account (summary view) or the split
    /// lines (details view), memo, and the downloaded amount.
    /// </summary>
    public class SimpleTransaction : UserControl
    {
        public delegate void D_HandlePossibleOpenBillsForChangedVendor();
        public delegate void D_TabToNextControl(bool bForward);
        public delegate void D_ClearPreviouslySelectedPayee();
        public delegate int D_GetTopIndex(string strListType, string strListTypeView);
        public delegate void D_Changed();
        public delegate void D_EnterControl(Control ctrl);

        /// <summary>
        /// Delegate fields are set by the owner, not subscribed to. The two invoked in this class
        /// are null-checked, so nothing happens until they are set.
        /// </summary>
        public D_HandlePossibleOpenBillsForChangedVendor m_FunHandlePossibleOpenBillsForChangedVendor;
        public D_TabToNextControl m_FunTabToNextControl;
        public D_ClearPreviouslySelectedPayee m_FunClearPreviouslySelectedPayee;
        public D_GetTopIndex GetTopIndexDelegate;

        public event D_Changed LeaveGrid;
        public event D_Changed GridCellEnter;
        public event D_EnterControl EnterControlforTabbing;
        public event D_Changed RemoveButtonEnabledChanged;
        public event D_Changed PayeeNameChanged;

        public DateTimePicker m_DateTimePicker;
        public TextBox m_TextBoxNumber;
        public TextBox m_Amount;
        public ComboBoxQB m_ComboBoxQBNames;
        public ComboBoxQB m_ComboBoxAccounts;
        public TextBox m_TextBoxMemo;
        public DataGridViewQBEntry m_DataGridViewExpenses;
        public LinkLabel ShowDetailsLink;
        public LinkLabel HideDetailsLink;
        public Button m_BtnRemove;
        /// <summary>
        /// The Label returned by EntryFields is kept so it can be hidden and shown together with
        /// m_ComboBoxAccounts.
        /// </summary>
        private Label m_LabelAccount;

        public SimpleTransaction()
        {
            Size = new Size(520, 300);
            m_ComboBoxQBNames = new ComboBoxQB { Name = "m_ComboBoxQBNames" };
            m_ComboBoxAccounts = new ComboBoxQB { Name = "m_ComboBoxAccounts" };
            m_LabelAccount = PaneLayout.EntryFields(this, "Payee", m_ComboBoxQBNames, "Account", m_ComboBoxAccounts, out m_Amount, out m_DateTimePicker, out m_TextBoxNumber, out m_TextBoxMemo);
            // Both links occupy the same spot; the two view methods keep exactly one of them
            // visible.
            ShowDetailsLink = PaneLayout.Place(this, new LinkLabel { Text = "Show details" }, 400, 40, 110, 18);
            HideDetailsLink = PaneLayout.Place(this, new LinkLabel { Text = "Hide details" }, 400, 40, 110, 18);
            m_DataGridViewExpenses = PaneLayout.Place(this, new DataGridViewQBEntry { Name = "m_DataGridViewExpenses", AllowUserToAddRows = true }, 8, 128, 504, 130);
            m_DataGridViewExpenses.Columns.AddRange(new DataGridViewColumn[]
            {
                PaneLayout.ListColumn(OLBUIUtility.GetStrAccountGridComboBox(), "Account", 150),
                PaneLayout.TextColumn("Amount", "Amount", 70),
                PaneLayout.TextColumn("Memo", "Memo", 110),
                PaneLayout.ListColumn(OLBUIUtility.GetStrPayeeGridComboBox(), "Customer:Job", 100),
                PaneLayout.ListColumn(OLBUIUtility.GetStrClassGridComboBox(), "Class", 70),
            });
            m_BtnRemove = PaneLayout.Place(this, new Button { Text = "Remove line", Enabled = false }, 8, 264, 100, 24);

            // Fires on every text change unless the first list entry is selected, including free
            // typing, when SelectedIndex is -1.
            m_ComboBoxQBNames.TextChanged += (sender, e) => { if (m_ComboBoxQBNames.SelectedIndex != 0) PayeeNameChanged?.Invoke(); };
            // SelectionChangeCommitted is raised only when the user picks from the list, not when
            // code sets the text, so open bills are looked at only after a user's choice.
            m_ComboBoxQBNames.SelectionChangeCommitted += (sender, e) => m_FunHandlePossibleOpenBillsForChangedVendor?.Invoke();
            m_DataGridViewExpenses.Leave += (sender, e) => LeaveGrid?.Invoke();
            m_DataGridViewExpenses.Enter += (sender, e) => { if (!m_DataGridViewExpenses.IsCurrentCellInEditMode) GridCellEnter?.Invoke(); };
            m_DataGridViewExpenses.CurrentCellChanged += (sender, e) => SetRemoveButtonEnabled(m_DataGridViewExpenses.CurrentRow != null && !m_DataGridViewExpenses.CurrentRow.IsNewRow);
            m_BtnRemove.Click += (sender, e) => DoRemoveRowFromExpenseGrid();
            ShowDetailsLink.LinkClicked += (sender, e) => ShowDetailsGrid();
            HideDetailsLink.LinkClicked += (sender, e) => HideDetailsGrid();
            // Each handler captures its own control, so the event tells the owner which entry
            // field took focus.
            foreach (Control ctrl in new Control[] { m_DateTimePicker, m_TextBoxNumber, m_ComboBoxQBNames, m_ComboBoxAccounts, m_TextBoxMemo })
            {
                Control entered = ctrl;
                entered.Enter += (sender, e) => EnterControlforTabbing?.Invoke(entered);
            }
            // The pane starts in summary view; with the grid still empty, HideDetailsGrid carries
            // nothing over.
            HideDetailsGrid();
        }

        public string GetPayeeName() { return m_ComboBoxQBNames.Text; }

        public void SetPayeeName(string strPayeeName)
        {
            m_ComboBoxQBNames.SetFormattedText(strPayeeName);
        }

        /// <summary>The list type (Vendor, Customer...) of the payee shown, empty when it is not on the list.</summary>
        public string GetPayeeType()
        {
            DataTable dt = m_ComboBoxQBNames.GetListTable();
            int nIndex = m_ComboBoxQBNames.FindStringExact(GetPayeeName());
            // The lookup relies on the combo's items and the list table's rows being in the same
            // order. An index of -1 (not found) or 0 returns an empty string.
            return dt == null || nIndex <= 0 ? string.Empty : dt.Rows[nIndex][Resource.StrType].ToString();
        }

        /// <summary>The account of the summary view, or of the first split line in the details view.</summary>
        public string GetAccountName()
        {
            // In details view, row 0 can be the new-row placeholder when no lines exist. Its value
            // is then null, which converts to an empty string.
            if (m_DataGridViewExpenses.Visible)
                return m_DataGridViewExpenses.Rows.Count > 0 ? Convert.ToString(m_DataGridViewExpenses.Rows[0].Cells[OLBUIUtility.GetStrAccountGridComboBox()].Value) : string.Empty;
            return m_ComboBoxAccounts.Text;
        }

        public string GetAccountNameForCurrentySelectedRow()
        {
            DataGridViewRow row = m_DataGridViewExpenses.CurrentRow;
            return row == null ? string.Empty : Convert.ToString(row.Cells[OLBUIUtility.GetStrAccountGridComboBox()].Value);
        }

        /// <summary>Split lines: the grid shows; the summary account moves into its first line.</summary>
        public void ShowDetailsGrid()
        {
            // EndEdit commits a cell that is still being typed, so the split count and the row
            // values include it.
            m_DataGridViewExpenses.EndEdit();
            // A line is added only when the grid is empty, so returning to details never
            // duplicates lines. For example, summary account Utilities with an amount of 52.10
            // becomes one line with those values and three empty cells, one for each remaining
            // column.
            if (GetSplitCount() == 0 && !string.IsNullOrEmpty(m_ComboBoxAccounts.Text))
                m_DataGridViewExpenses.Rows.Add(m_ComboBoxAccounts.Text, m_Amount.Text, string.Empty, string.Empty, string.Empty);
            m_DataGridViewExpenses.Visible = true;
            m_BtnRemove.Visible = true;
            HideDetailsLink.Visible = true;
            ShowDetailsLink.Visible = false;
            m_ComboBoxAccounts.Visible = false;
            m_LabelAccount.Visible = false;
        }

        /// <summary>Summary view: one account; a single split line's account becomes it.</summary>
        public void HideDetailsGrid()
        {
            m_DataGridViewExpenses.EndEdit();
            // Only exactly one line is copied back. With two or more lines, the combo keeps its
            // earlier text and the lines stay in the hidden grid until Show details brings them
            // back.
            if (GetSplitCount() == 1)
                m_ComboBoxAccounts.SetFormattedText(Convert.ToString(m_DataGridViewExpenses.Rows[0].Cells[OLBUIUtility.GetStrAccountGridComboBox()].Value));
            m_DataGridViewExpenses.Visible = false;
            m_BtnRemove.Visible = false;
            HideDetailsLink.Visible = false;
            ShowDetailsLink.Visible = true;
            m_ComboBoxAccounts.Visible = true;
            m_LabelAccount.Visible = true;
        }

        /// <summary>
        /// The placeholder row is not counted. For example, two typed lines give a Rows.Count of 3
        /// and a result of 2.
        /// </summary>
        public int GetSplitCount()
        {
            int nCount = 0;
            foreach (DataGridViewRow row in m_DataGridViewExpenses.Rows)
            {
                if (!row.IsNewRow)
                    nCount++;
            }
            return nCount;
        }

        public bool IsRemoveButtonEnabled() { return m_BtnRemove.Enabled; }

        /// <summary>
        /// The event is raised only when the enabled state actually changes.
        /// </summary>
        private void SetRemoveButtonEnabled(bool bEnabled)
        {
            if (m_BtnRemove.Enabled != bEnabled)
            {
                m_BtnRemove.Enabled = bEnabled;
                RemoveButtonEnabledChanged?.Invoke();
            }
        }

        public void DoRemoveRowFromExpenseGrid()
        {
            DataGridViewRow row = m_DataGridViewExpenses.CurrentRow;
            if (row != null && !row.IsNewRow)
                m_DataGridViewExpenses.Rows.Remove(row);
        }

        /// <summary>
        /// Shows the payee's account associations: one account goes into the summary view; several become split lines
        /// with the downloaded amount on the first.
        /// </summary>
        public void SetAccountDataViewAndDisplay(DataView accountAssocView, string strQBLongAccountName, string strLongName)
        {
            // One association sets only the combo, without touching the grid or the view. More
            // than one association clears the grid and adds a line for each; for example, three
            // associations give lines with amounts of the downloaded amount, empty and empty. Zero
            // associations change nothing.
            if (accountAssocView.Count == 1)
            {
                m_ComboBoxAccounts.SetFormattedText(accountAssocView[0][strQBLongAccountName].ToString());
                return;
            }
            if (accountAssocView.Count > 1)
            {
                m_DataGridViewExpenses.Rows.Clear();
                for (int i = 0; i < accountAssocView.Count; i++)
                    m_DataGridViewExpenses.Rows.Add(accountAssocView[i][strQBLongAccountName].ToString(), i == 0 ? m_Amount.Text : string.Empty, string.Empty, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// This must run after SetAccountDataViewAndDisplay to show the lines it added; a single
        /// line stays in the summary view.
        /// </summary>
        public void ShowDetailGridWithAccountAssociation()
        {
            if (GetSplitCount() > 1)
                ShowDetailsGrid();
        }

        /// <summary>Tab in the payee field goes through the window's own tab order.</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // keyData carries the modifier flags, so masking it leaves only the key. Shift+Tab
            // gives bForward false, and Ctrl+Tab keeps its default handling. Returning true
            // swallows the key so the combo does not move focus itself. This happens only while
            // the tab delegate is set.
            Keys key = keyData & Keys.KeyCode;
            if (key == Keys.Tab && m_ComboBoxQBNames.Focused && m_FunTabToNextControl != null && (keyData & Keys.Control) == 0)
            {
                m_FunTabToNextControl((keyData & Keys.Shift) == 0);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
