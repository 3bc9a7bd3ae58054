/*
 * Builds the window's right-hand panes and side panels as UserControls laid out in code at fixed
 * coordinates. Most panes expose their inner controls as public fields and turn WinForms events
 * into their own events, mostly parameterless, which the owning window subscribes to. Grids get
 * their data only from a BindingSource passed to a LoadData-style method, or from rows the user
 * types. Grid Enter events are passed on only when no cell is in edit mode. Each Remove button
 * follows the current row of its grid and raises its change event only when its enabled state
 * actually flips.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PelsaLin
{
    /// <summary>
    /// The signature carries no sender or arguments, so a subscriber knows what happened only from
    /// which event fired, and reads the details from the pane's public fields.
    /// </summary>
    public delegate void D_PaneEvent();

    // A grid's Enter event means focus came from outside the grid: some runtimes (Mono) raise it again when a cell's
    // editing control takes focus, which the window's grid-enter handlers (that start editing) must not see.

    /// <summary>
    /// The right-hand pane of a deposit: date, memo, the deposit lines, and the customer payments and open invoices
    /// the deposit can be linked to (tabs).
    /// </summary>
    public class MoneyInDeposit : UserControl
    {
        /// <summary>
        /// Enter events are filtered in the constructor but Leave events are not, so a handler can
        /// receive a Leave with no Enter before it.
        /// </summary>
        public event D_PaneEvent DepositListEnter;
        public event D_PaneEvent DepositListLeave;
        public event D_PaneEvent UndepositedFundsGridEnter;
        public event D_PaneEvent UndepositedFundsGridLeave;
        public event D_PaneEvent OpenInvoicesGridEnter;
        public event D_PaneEvent OpenInvoicesGridLeave;
        /// <summary>
        /// Fires only when m_BtnRemove.Enabled actually changes, not on every move of the current
        /// cell; handlers read the new state through IsRemoveButtonEnabled.
        /// </summary>
        public event D_PaneEvent RemoveButtonEnabledChanged;

        public DateTimePicker m_DateTimePicker;
        public TextBox m_MemoTextBox1;
        /// <summary>
        /// Read-only and right-aligned; nothing in this class writes to it, so the owner fills it.
        /// </summary>
        public TextBox m_Amount;
        public TabControl m_TabControlLinkableTransactions;
        public DataGridViewCustomSort m_DataGridViewUndepositedFunds;
        public DataGridViewCustomSort m_DataGridViewOpenInvoices;
        /// <summary>
        /// AllowUserToAddRows puts a new-row placeholder at the end of this grid, and both the
        /// Remove button state and DoRemoveRowFromDepositList skip that row.
        /// </summary>
        public DataGridViewQBEntry m_DataGridViewDepositList;
        public LinkLabel m_LinkCashBack;
        public Button m_BtnRemove;

        public MoneyInDeposit()
        {
            // Every pane uses the same grid of absolute positions: captions at x 8, inputs at x
            // 100, and full-width controls 504 wide starting at x 8, which leaves an 8-pixel
            // margin inside the 520 width.
            Size = new Size(520, 360);
            PaneLayout.Caption(this, "Date", 8, 8);
            m_DateTimePicker = PaneLayout.Place(this, new DateTimePicker { Format = DateTimePickerFormat.Short }, 100, 8, 120, 22);
            PaneLayout.Caption(this, "Amount", 390, 8, 50);
            m_Amount = PaneLayout.Place(this, new TextBox { ReadOnly = true, TextAlign = HorizontalAlignment.Right }, 440, 8, 72, 22);
            PaneLayout.Caption(this, "Memo", 8, 38);
            m_MemoTextBox1 = PaneLayout.Place(this, new TextBox(), 100, 38, 412, 22);
            m_TabControlLinkableTransactions = PaneLayout.Place(this, new TabControl(), 8, 68, 504, 120);
            TabPage pagePayments = new TabPage("Received payments");
            TabPage pageInvoices = new TabPage("Open invoices");
            m_TabControlLinkableTransactions.TabPages.Add(pagePayments);
            m_TabControlLinkableTransactions.TabPages.Add(pageInvoices);
            // With AutoGenerateColumns off, binding a BindingSource later adds no columns of its
            // own, so only the columns listed here appear.
            m_DataGridViewUndepositedFunds = new DataGridViewCustomSort { Name = "m_DataGridViewUndepositedFunds", Dock = DockStyle.Fill, ReadOnly = true, AutoGenerateColumns = false };
            m_DataGridViewUndepositedFunds.Columns.AddRange(new DataGridViewColumn[]
            {
                PaneLayout.TextColumn("Date", "Date", 75), PaneLayout.TextColumn("Name", "Received From", 150),
                PaneLayout.TextColumn("Memo", "Memo", 150), PaneLayout.TextColumn("Amount", "Amount", 80),
            });
            // This hidden column keeps each bound row's record number, so the owner can identify
            // the picked payment without showing the number to the user.
            m_DataGridViewUndepositedFunds.Columns.Add(new DataGridViewTextBoxColumn { Name = "RecNum", DataPropertyName = "RecNum", Visible = false });
            m_DataGridViewOpenInvoices = new DataGridViewCustomSort { Name = "m_DataGridViewOpenInvoices", Dock = DockStyle.Fill, ReadOnly = true, AutoGenerateColumns = false };
            m_DataGridViewOpenInvoices.Columns.AddRange(new DataGridViewColumn[]
            {
                PaneLayout.TextColumn("Date", "Date", 75), PaneLayout.TextColumn("Name", "Customer", 150),
                PaneLayout.TextColumn("RefNumber", "Invoice", 100), PaneLayout.TextColumn("Amount", "Amount", 80),
            });
            pagePayments.Controls.Add(m_DataGridViewUndepositedFunds);
            pageInvoices.Controls.Add(m_DataGridViewOpenInvoices);
            m_DataGridViewDepositList = PaneLayout.Place(this, new DataGridViewQBEntry { Name = "m_DataGridViewDepositList", AllowUserToAddRows = true }, 8, 194, 504, 120);
            // The first, second and fifth columns are named by the OLBUIUtility calls that
            // SimpleTransaction also uses for its split grid, so a cell can be read by the same
            // column name in either grid.
            m_DataGridViewDepositList.Columns.AddRange(new DataGridViewColumn[]
            {
                PaneLayout.ListColumn(OLBUIUtility.GetStrPayeeGridComboBox(), "Received From", 120),
                PaneLayout.ListColumn(OLBUIUtility.GetStrAccountGridComboBox(), "From Account", 130),
                PaneLayout.TextColumn("Memo", "Memo", 100),
                PaneLayout.TextColumn("Amount", "Amount", 70),
                PaneLayout.ListColumn(OLBUIUtility.GetStrClassGridComboBox(), "Class", 70),
            });
            m_BtnRemove = PaneLayout.Place(this, new Button { Text = "Remove line", Enabled = false }, 8, 320, 100, 24);
            m_LinkCashBack = PaneLayout.Place(this, new LinkLabel { Text = "Cash back" }, 420, 324, 90, 18);

            // The same edit-mode check guards all three grids, and it is read at the moment Enter
            // fires.
            m_DataGridViewDepositList.Enter += (sender, e) => { if (!m_DataGridViewDepositList.IsCurrentCellInEditMode) DepositListEnter?.Invoke(); };
            m_DataGridViewDepositList.Leave += (sender, e) => DepositListLeave?.Invoke();
            m_DataGridViewUndepositedFunds.Enter += (sender, e) => { if (!m_DataGridViewUndepositedFunds.IsCurrentCellInEditMode) UndepositedFundsGridEnter?.Invoke(); };
            m_DataGridViewUndepositedFunds.Leave += (sender, e) => UndepositedFundsGridLeave?.Invoke();
            m_DataGridViewOpenInvoices.Enter += (sender, e) => { if (!m_DataGridViewOpenInvoices.IsCurrentCellInEditMode) OpenInvoicesGridEnter?.Invoke(); };
            m_DataGridViewOpenInvoices.Leave += (sender, e) => OpenInvoicesGridLeave?.Invoke();
            m_DataGridViewDepositList.CurrentCellChanged += (sender, e) =>
            {
                bool bEnabled = m_DataGridViewDepositList.CurrentRow != null && !m_DataGridViewDepositList.CurrentRow.IsNewRow;
                if (bEnabled != m_BtnRemove.Enabled)
                {
                    m_BtnRemove.Enabled = bEnabled;
                    RemoveButtonEnabledChanged?.Invoke();
                }
            };
            // The click goes through the public removal method, which the owner can also call
            // directly without the button.
            m_BtnRemove.Click += (sender, e) => DoRemoveRowFromDepositList();
        }

        public bool IsRemoveButtonEnabled() { return m_BtnRemove.Enabled; }

        /// <summary>
        /// The method checks the row itself because it can be called without the button. Removing
        /// the uncommitted new row would throw in WinForms, so that row, or a null current row,
        /// leaves the grid unchanged.
        /// </summary>
        public void DoRemoveRowFromDepositList()
        {
            DataGridViewRow row = m_DataGridViewDepositList.CurrentRow;
            if (row != null && !row.IsNewRow)
                m_DataGridViewDepositList.Rows.Remove(row);
        }

        /// <summary>
        /// Assigning DataSource replaces any earlier binding; the fixed columns stay because they
        /// were not generated.
        /// </summary>
        public void LoadOpenInvoicesData(BindingSource binding) { m_DataGridViewOpenInvoices.DataSource = binding; }
        public void LoadUndepositedFundsData(BindingSource binding) { m_DataGridViewUndepositedFunds.DataSource = binding; }
    }

    /// <summary>
    /// The right-hand pane that pays open bills: vendor, accounts payable account, date, number, memo, and the
    /// vendor's open bills with a Pay tick and the amount paid.
    /// </summary>
    public class BillPaymentTable : UserControl
    {
        /// <summary>
        /// The indices come straight from CellMouseClick, where a click on the column header gives
        /// a row index of -1.
        /// </summary>
        public delegate void D_GridCell(int nRowIndex, int nColIndex);
        /// <summary>
        /// bForward is true for the Right arrow and false for the Left arrow.
        /// </summary>
        public delegate void D_GridArrow(bool bForward, int nRowIndex, int nColIndex);

        public event D_PaneEvent VendorComboBoxChanged;
        public event D_PaneEvent AccountComboBoxChanged;
        public event D_PaneEvent BillPaymentGridEnter;
        public event D_PaneEvent BillPaymentGridLeave;
        public event D_GridCell BillPaymentGridMouseCellClicked;
        public event D_GridArrow BillPaymentGridArrowKeyDown;

        public ComboBoxQB m_ComboBoxQBNames;
        public ComboBoxQB m_ComboBoxQBAccounts;
        public DateTimePicker m_DateTimePicker;
        public TextBox m_TextBoxNumber;
        public TextBox m_TextBoxMemo;
        public TextBox m_Amount;
        public DataGridViewQBEntry m_DataGridView;

        public BillPaymentTable()
        {
            Size = new Size(520, 300);
            m_ComboBoxQBNames = new ComboBoxQB { Name = "m_ComboBoxQBNames" };
            m_ComboBoxQBAccounts = new ComboBoxQB { Name = "m_ComboBoxQBAccounts" };
            // EntryFields receives the two combo boxes with their captions in display order, and
            // returns the amount box, the date picker, the number box and the memo box through out
            // parameters. CCPaymentTransaction and SimpleTransaction build the same block with
            // their own combo boxes.
            PaneLayout.EntryFields(this, "Vendor", m_ComboBoxQBNames, "A/P Account", m_ComboBoxQBAccounts, out m_Amount, out m_DateTimePicker, out m_TextBoxNumber, out m_TextBoxMemo);
            m_DataGridView = PaneLayout.Place(this, new DataGridViewQBEntry { Name = "m_DataGridView", AutoGenerateColumns = false }, 8, 128, 504, 160);
            // The Pay check column comes first and Amt. Paid comes last. Both are named by UIData
            // constants that PayTickChanged reads by name, so renaming either column breaks the
            // automatic amount.
            m_DataGridView.Columns.AddRange(new DataGridViewColumn[]
            {
                new DataGridViewCheckBoxColumn { Name = UIData.strFirstColumnNameBillPayments, DataPropertyName = UIData.strFirstColumnNameBillPayments, HeaderText = "Pay", Width = 40 },
                PaneLayout.TextColumn("Date", "Date", 75, true),
                PaneLayout.TextColumn("RefNumber", "Ref. No.", 70, true),
                PaneLayout.TextColumn("DueDate", "Due Date", 75, true),
                PaneLayout.TextColumn("AmountDue", "Amt. Due", 80, true),
                PaneLayout.TextColumn(UIData.strLastColumnNameBillPayments, "Amt. Paid", 80),
            });

            // TextChanged fires on every keystroke. Passing it on only when IsTextOnList is true
            // means that typing the first letters of a listed vendor raises nothing until the full
            // text matches an entry.
            m_ComboBoxQBNames.TextChanged += (sender, e) => { if (m_ComboBoxQBNames.IsTextOnList()) VendorComboBoxChanged?.Invoke(); };
            m_ComboBoxQBAccounts.TextChanged += (sender, e) => { if (m_ComboBoxQBAccounts.IsTextOnList()) AccountComboBoxChanged?.Invoke(); };
            m_DataGridView.Enter += (sender, e) => { if (!m_DataGridView.IsCurrentCellInEditMode) BillPaymentGridEnter?.Invoke(); };
            m_DataGridView.Leave += (sender, e) => BillPaymentGridLeave?.Invoke();
            m_DataGridView.CellMouseClick += (sender, e) => BillPaymentGridMouseCellClicked?.Invoke(e.RowIndex, e.ColumnIndex);
            // Left and Right are reported with the current cell's position and marked Handled, so
            // the grid does not move the cell itself and the owner decides where focus goes.
            // Without a current cell, these keys keep their default handling.
            m_DataGridView.KeyDown += (sender, e) =>
            {
                if ((e.KeyCode == Keys.Right || e.KeyCode == Keys.Left) && m_DataGridView.CurrentCell != null)
                {
                    BillPaymentGridArrowKeyDown?.Invoke(e.KeyCode == Keys.Right, m_DataGridView.CurrentCell.RowIndex, m_DataGridView.CurrentCell.ColumnIndex);
                    e.Handled = true;
                }
            };
            // A check-box cell stays dirty, and CellValueChanged does not fire, until the cell is
            // committed. Committing on the dirty event makes the tick take effect at the click
            // itself.
            m_DataGridView.CurrentCellDirtyStateChanged += (sender, e) =>
            {
                if (m_DataGridView.CurrentCell is DataGridViewCheckBoxCell)
                    m_DataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            // CellValueChanged also fires when PayTickChanged writes Amt. Paid. The column check
            // there ends that second call at once, so the write does not loop.
            m_DataGridView.CellValueChanged += (sender, e) => PayTickChanged(e.RowIndex, e.ColumnIndex);
        }

        /// <summary>Ticking a bill pays what is due on it; unticking clears the amount paid.</summary>
        private void PayTickChanged(int nRowIndex, int nColIndex)
        {
            // A negative row index or any column other than Pay is ignored.
            if (nRowIndex < 0 || m_DataGridView.Columns[nColIndex].Name != UIData.strFirstColumnNameBillPayments)
                return;
            DataGridViewRow row = m_DataGridView.Rows[nRowIndex];
            // Comparing the string form to "True" treats null and DBNull, which both convert to an
            // empty string, as unticked.
            bool bPay = Convert.ToString(row.Cells[UIData.strFirstColumnNameBillPayments].Value) == "True";
            // Unticking writes an empty string, not zero. For example, ticking a bill with an Amt.
            // Due of 120.00 sets Amt. Paid to 120.00, and unticking it clears the cell.
            row.Cells[UIData.strLastColumnNameBillPayments].Value = bPay ? row.Cells["AmountDue"].Value : string.Empty;
        }

        public string GetVendor() { return m_ComboBoxQBNames.Text; }
        public string GetAccount() { return m_ComboBoxQBAccounts.Text; }
        public void LoadData(BindingSource binding) { m_DataGridView.DataSource = binding; }
        /// <summary>
        /// Setting DataSource to null unbinds the grid and empties its rows.
        /// </summary>
        public void UnloadData() { m_DataGridView.DataSource = null; }
    }

    /// <summary>The right-hand pane of a payment to the credit card: the account paid from, payee, date, number, memo.</summary>
    public class CCPaymentTransaction : UserControl
    {
        public DateTimePicker m_DateTimePicker;
        public TextBox m_TextBoxNumber;
        public TextBox m_Amount;
        public TextBox m_TextBoxMemo;
        public ComboBoxQB m_ComboBoxQBName;
        public ComboBoxQB m_ComboBoxQBAccount;

        public CCPaymentTransaction()
        {
            Size = new Size(520, 160);
            m_ComboBoxQBAccount = new ComboBoxQB { Name = "m_ComboBoxQBAccount" };
            m_ComboBoxQBName = new ComboBoxQB { Name = "m_ComboBoxQBName" };
            // The account combo is passed first, so it sits under the first caption, "Paid from",
            // and the payee combo under the second.
            PaneLayout.EntryFields(this, "Paid from", m_ComboBoxQBAccount, "Payee", m_ComboBoxQBName, out m_Amount, out m_DateTimePicker, out m_TextBoxNumber, out m_TextBoxMemo);
        }

        /// <summary>
        /// Reads the combo's Text as it is shown; writes go through SetFormattedText instead of
        /// setting Text directly. Account below follows the same pattern.
        /// </summary>
        public string PayeeName
        {
            get { return m_ComboBoxQBName.Text; }
            set { m_ComboBoxQBName.SetFormattedText(value); }
        }

        public string Account
        {
            get { return m_ComboBoxQBAccount.Text; }
            set { m_ComboBoxQBAccount.SetFormattedText(value); }
        }
    }

    /// <summary>
    /// The right-hand pane that matches the downloaded transaction to a register transaction by hand: the downloaded
    /// values, the register's unmatched transactions (last 30 days or all) to pick from.
    /// </summary>
    public class ManualMatch : UserControl
    {
        public event D_PaneEvent GridSelectionChanged;
        public event D_PaneEvent ShowAllCheckBoxChanged;
        public event D_PaneEvent ThirtyDayCheckBoxChanged;

        public DateTimePicker m_DateTimePicker;
        public TextBox m_NumberTextBox;
        public TextBox m_TextBoxDescription;
        public TextBox m_TextBoxPaymentAmount;
        public TextBox m_TextBoxDepositAmount;
        public RadioButton m_RadioButtonLast30Days;
        public RadioButton m_RadioButtonAll;
        public DataGridViewCustomSort m_DataGridView;

        public ManualMatch()
        {
            Size = new Size(520, 300);
            PaneLayout.Caption(this, "Date", 8, 8);
            // The disabled picker and the read-only boxes show the downloaded values; only the
            // radio buttons and the grid accept input.
            m_DateTimePicker = PaneLayout.Place(this, new DateTimePicker { Format = DateTimePickerFormat.Short, Enabled = false }, 100, 8, 120, 22);
            PaneLayout.Caption(this, "Number", 240, 8, 60);
            m_NumberTextBox = PaneLayout.Place(this, new TextBox { ReadOnly = true }, 300, 8, 80, 22);
            PaneLayout.Caption(this, "Description", 8, 38);
            m_TextBoxDescription = PaneLayout.Place(this, new TextBox { ReadOnly = true }, 100, 38, 280, 22);
            PaneLayout.Caption(this, "Payment", 8, 68);
            m_TextBoxPaymentAmount = PaneLayout.Place(this, new TextBox { ReadOnly = true }, 100, 68, 90, 22);
            PaneLayout.Caption(this, "Deposit", 200, 68, 60);
            m_TextBoxDepositAmount = PaneLayout.Place(this, new TextBox { ReadOnly = true }, 260, 68, 90, 22);
            // Both buttons sit directly on this control, so they form one group: checking one
            // unchecks the other. Last 30 days starts checked.
            m_RadioButtonLast30Days = PaneLayout.Place(this, new RadioButton { Text = "Last 30 days", Checked = true }, 8, 98, 120, 22);
            m_RadioButtonAll = PaneLayout.Place(this, new RadioButton { Text = "All" }, 140, 98, 80, 22);
            // FullRowSelect with MultiSelect off allows at most one register transaction to be
            // picked.
            m_DataGridView = PaneLayout.Place(this, new DataGridViewCustomSort { Name = "m_DataGridView", ReadOnly = true, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, AutoGenerateColumns = false }, 8, 128, 504, 160);
            m_DataGridView.Columns.AddRange(new DataGridViewColumn[]
            {
                PaneLayout.TextColumn("Date", "Date", 75), PaneLayout.TextColumn("Number", "No.", 60), PaneLayout.TextColumn("Name", "Payee", 180),
                PaneLayout.TextColumn(UIData.strLHSDataColumnNamePayment, "Payment", 80), PaneLayout.TextColumn(UIData.strLHSDataColumnNameDeposit, "Deposit", 80),
            });
            m_DataGridView.Columns.Add(new DataGridViewTextBoxColumn { Name = "RecNum", DataPropertyName = "RecNum", Visible = false });
            // SelectionChanged can also fire when the binding clears the selection, so handlers
            // must expect a change to no selected row.
            m_DataGridView.SelectionChanged += (sender, e) => GridSelectionChanged?.Invoke();
            // The register transaction to match is the user's pick: none is selected when the list is bound.
            m_DataGridView.DataBindingComplete += (sender, e) => m_DataGridView.ClearSelection();
            // CheckedChanged fires on both buttons when the check moves: once on the button losing
            // it and once on the button gaining it. Passing it on only when Checked is true raises
            // one event per switch.
            m_RadioButtonAll.CheckedChanged += (sender, e) => { if (m_RadioButtonAll.Checked) ShowAllCheckBoxChanged?.Invoke(); };
            m_RadioButtonLast30Days.CheckedChanged += (sender, e) => { if (m_RadioButtonLast30Days.Checked) ThirtyDayCheckBoxChanged?.Invoke(); };
        }

        public void LoadData(BindingSource binding) { m_DataGridView.DataSource = binding; }
        /// <summary>
        /// The chained assignment gives both amount boxes the same colour.
        /// </summary>
        public void SetAmountRed() { m_TextBoxPaymentAmount.ForeColor = m_TextBoxDepositAmount.ForeColor = Color.Red; }
        public void SetAmountBlack() { m_TextBoxPaymentAmount.ForeColor = m_TextBoxDepositAmount.ForeColor = Color.Black; }
    }

    /// <summary>The right-hand pane of a matched transaction: the register transaction it was matched to.</summary>
    public class MatchedTransaction : UserControl
    {
        public TextBox m_TextBoxMemo;
        private readonly Label m_LabelDetails;

        public MatchedTransaction()
        {
            Size = new Size(520, 140);
            m_LabelDetails = PaneLayout.Place(this, new Label(), 8, 8, 504, 90);
            PaneLayout.Caption(this, "Memo", 8, 104);
            m_TextBoxMemo = PaneLayout.Place(this, new TextBox { ReadOnly = true }, 100, 104, 412, 22);
        }

        public void SetMatchedTxn(MatchedTxn matchedTxn)
        {
            // The label shows type, number and date on the first line, then payee, account and
            // amount on their own lines. matchedTxn must not be null.
            m_LabelDetails.Text = string.Format("{0} {1}  {2}\nPayee: {3}\nAccount: {4}\nAmount: {5}",
                matchedTxn.TransactionType, matchedTxn.Number, matchedTxn.Date, matchedTxn.LongName, matchedTxn.AccountLongName, matchedTxn.Amount);
            m_TextBoxMemo.Text = matchedTxn.Memo;
        }
    }

    /// <summary>The other ways to record the selected transaction (up to four radio buttons).</summary>
    public class TransactionOptions : UserControl
    {
        public event D_PaneEvent Radio1ButtonChanged;
        public event D_PaneEvent Radio2ButtonChanged;
        public event D_PaneEvent Radio3ButtonChanged;
        public event D_PaneEvent Radio4ButtonChanged;

        public RadioButton m_RadioButton1;
        public RadioButton m_RadioButton2;
        public RadioButton m_RadioButton3;
        public RadioButton m_RadioButton4;

        public TransactionOptions()
        {
            // All four buttons are on this control, so they form one group and at most one is
            // checked.
            Size = new Size(520, 52);
            m_RadioButton1 = PaneLayout.Place(this, new RadioButton(), 8, 4, 250, 22);
            m_RadioButton2 = PaneLayout.Place(this, new RadioButton(), 262, 4, 250, 22);
            m_RadioButton3 = PaneLayout.Place(this, new RadioButton(), 8, 26, 250, 22);
            m_RadioButton4 = PaneLayout.Place(this, new RadioButton(), 262, 26, 250, 22);
            // There is no Checked filter here, unlike ManualMatch, so a switch from one button to
            // another raises the events of both; handlers should read IsButtonNChecked or
            // GetCurrentSelection.
            m_RadioButton1.CheckedChanged += (sender, e) => Radio1ButtonChanged?.Invoke();
            m_RadioButton2.CheckedChanged += (sender, e) => Radio2ButtonChanged?.Invoke();
            m_RadioButton3.CheckedChanged += (sender, e) => Radio3ButtonChanged?.Invoke();
            m_RadioButton4.CheckedChanged += (sender, e) => Radio4ButtonChanged?.Invoke();
        }

        /// <summary>Labels the options; buttons past the given labels are hidden.</summary>
        public void SetOptions(params string[] strOptions)
        {
            // For example, SetOptions with three labels shows buttons 1 to 3, hides button 4 and
            // clears its text; labels past the fourth are ignored. Checked states are not touched
            // here.
            RadioButton[] buttons = { m_RadioButton1, m_RadioButton2, m_RadioButton3, m_RadioButton4 };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Visible = i < strOptions.Length;
                buttons[i].Text = i < strOptions.Length ? strOptions[i] : string.Empty;
            }
        }

        public bool IsButton1Checked() { return m_RadioButton1.Checked; }
        public bool IsButton2Checked() { return m_RadioButton2.Checked; }
        public bool IsButton3Checked() { return m_RadioButton3.Checked; }
        public bool IsButton4Checked() { return m_RadioButton4.Checked; }

        /// <summary>1 to 4 for the checked button, 0 when none is.</summary>
        public int GetCurrentSelection()
        {
            // The buttons are tested in order, so the lowest checked one wins.
            if (m_RadioButton1.Checked) return 1;
            if (m_RadioButton2.Checked) return 2;
            if (m_RadioButton3.Checked) return 3;
            if (m_RadioButton4.Checked) return 4;
            return 0;
        }

        /// <summary>
        /// Each button is set from its own comparison. SetSelection(3) checks only button 3, and 0
        /// or any value outside 1 to 4 unchecks all four.
        /// </summary>
        public void SetSelection(int nSelection)
        {
            m_RadioButton1.Checked = nSelection == 1;
            m_RadioButton2.Checked = nSelection == 2;
            m_RadioButton3.Checked = nSelection == 3;
            m_RadioButton4.Checked = nSelection == 4;
        }
    }

    /// <summary>The right-hand pane shown before a downloaded transaction is selected.</summary>
    public class WelcomePane : UserControl
    {
        public WelcomePane()
        {
            Size = new Size(520, 120);
            PaneLayout.Place(this, new Label { Text = "Select a downloaded transaction on the left to add it to your register or to confirm its match." }, 8, 8, 504, 60);
        }
    }

    /// <summary>The links to the tools beside the list: renaming rules, the bank's contact information, the tutorial.</summary>
    public class VerticalPalette : UserControl
    {
        public delegate void AliasMgmntClickedHandler();
        public delegate void ContactInfoClickedHandler();
        public delegate void TutorialClickedHandler();

        public event AliasMgmntClickedHandler AliasMgmntClicked;
        public event ContactInfoClickedHandler ContactInfoClicked;
        public event TutorialClickedHandler TutorialClicked;

        public VerticalPalette()
        {
            Size = new Size(140, 70);
            // The links are not kept in fields; each handler is attached to the LinkLabel returned
            // by Place and raises the matching palette event.
            PaneLayout.Place(this, new LinkLabel { Text = "Rules" }, 4, 2, 130, 18).LinkClicked += (sender, e) => AliasMgmntClicked?.Invoke();
            PaneLayout.Place(this, new LinkLabel { Text = "Bank contact info" }, 4, 24, 130, 18).LinkClicked += (sender, e) => ContactInfoClicked?.Invoke();
            PaneLayout.Place(this, new LinkLabel { Text = "Tutorial" }, 4, 46, 130, 18).LinkClicked += (sender, e) => TutorialClicked?.Invoke();
        }
    }
}
