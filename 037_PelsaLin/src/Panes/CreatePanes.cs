/*
 * Right-hand panes that turn a downloaded bank transaction into a new transaction: expenses and
 * card charges or credits on the SimpleTransaction control, deposits on MoneyInDeposit, and card
 * payments on CCPaymentTransaction. Each pane drives a control owned by the shared
 * UICtrl_PelsaLin. RefreshLists loads the pick lists, Fill copies the downloaded date, number,
 * amount, memo and name into the control, and ValidationBeforeSave checks totals and accounts. The
 * GetTarget* getters then describe one target at a time, a split line, a deposit line or a
 * selected payment, chosen by m_nTargetIndex and bounded by GetTargetCount.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace PelsaLin
{
    /// <summary>
    /// Adds a money-out transaction as a check (SimpleTransaction): payee and account, or split lines; the base of the
    /// credit card charge and credit panes.
    /// </summary>
    class CreateAnExpenseUI : RightHandSidePane
    {
        /// <summary>
        /// The control belongs to UICtrl_PelsaLin, not to the pane. The card charge and credit
        /// subclasses reach the same instance through this property.
        /// </summary>
        protected SimpleTransaction Txn { get { return m_UICtrl_PelsaLin.m_ctrlSimpleTransaction; } }

        public CreateAnExpenseUI(UICtrl_PelsaLin uiCtrl_PelsaLin)
            : base(uiCtrl_PelsaLin)
        {
        }

        public override string GetPaneTypeName() { return Resource.StrExpense; }
        protected override Control PaneControl { get { return Txn; } }
        public override TxnType GetTransactionType() { return TxnType.MOPayment; }
        /// <summary>
        /// These are the money-out choices. The card subclasses narrow them or switch them to the
        /// deposit side.
        /// </summary>
        public override TransactionOption[] GetOptions() { return new[] { TransactionOption.CreateAPayment, TransactionOption.PayABill, TransactionOption.ManualMatch }; }

        protected override void RefreshLists()
        {
            // The payee and account combo boxes take the flat lists. The split grid gets separate
            // split-table bindings, one for each combo column, class included.
            OLBUIUtility.InitializeComboBox(ListView(DataProvider.GetQBPayeesDataBinding()), Txn.m_ComboBoxQBNames);
            OLBUIUtility.InitializeComboBox(ListView(DataProvider.GetQBAccountsDataBinding()), Txn.m_ComboBoxAccounts);
            Txn.m_DataGridViewExpenses.SetComboBoxDataTable(OLBUIUtility.GetStrPayeeGridComboBox(), ListView(DataProvider.GetQBPayeesSplitTableDataBinding()));
            Txn.m_DataGridViewExpenses.SetComboBoxDataTable(OLBUIUtility.GetStrAccountGridComboBox(), ListView(DataProvider.GetQBAccountsSplitTableDataBinding()));
            Txn.m_DataGridViewExpenses.SetComboBoxDataTable(OLBUIUtility.GetStrClassGridComboBox(), ListView(DataProvider.GetQBClassesSplitTableDataBinding()));
        }

        public override void Initialize()
        {
            RefreshLists();
            // The class column is bound in RefreshLists in every case. Here it is only shown or
            // hidden, following the class-tracking preference.
            Txn.m_DataGridViewExpenses.Columns[OLBUIUtility.GetStrClassGridComboBox()].Visible = DataProvider.IsUseClassTrackingPreferenceOn();
            m_UICtrl_PelsaLin.RestoreLayoutRHSExpenses();
        }

        public override void Fill()
        {
            // Clear runs first so that split rows and text left from the previously selected
            // downloaded transaction do not carry over. The date and amount are not cleared there
            // because they are overwritten on the next lines.
            Clear();
            Txn.m_DateTimePicker.Value = GetDownloadedDate();
            Txn.m_TextBoxNumber.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemNumber();
            Txn.m_Amount.Text = GetDownloadedAmount();
            Txn.m_TextBoxMemo.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemMemo();
            // The payee is set through SetPayeeName, while Clear empties the payee combo's Text
            // directly.
            Txn.SetPayeeName(GetDownloadedQBName());
        }

        public override void Clear()
        {
            Txn.m_DataGridViewExpenses.Rows.Clear();
            Txn.m_ComboBoxQBNames.Text = string.Empty;
            Txn.m_ComboBoxAccounts.Text = string.Empty;
            Txn.m_TextBoxNumber.Text = string.Empty;
            Txn.m_TextBoxMemo.Text = string.Empty;
        }

        public override void Show()
        {
            base.Show();
            m_UICtrl_PelsaLin.SetFirstTabControl(Txn.m_ComboBoxQBNames);
        }

        /// <summary>
        /// An account is needed (with no account at all the user may send it to the uncategorized account), and split
        /// lines must add up to the downloaded amount.
        /// </summary>
        public override bool ValidationBeforeSave()
        {
            // EndEdit commits a cell that is still being edited, so an amount typed but not yet
            // left is included in the sum.
            Txn.m_DataGridViewExpenses.EndEdit();
            // The splits are checked only while the grid is visible, and the placeholder new row
            // is skipped. For example, splits of 40.00 and 60.00 against a downloaded 100.00 pass,
            // while 40.00 and 50.00 show the mismatch message and return false.
            if (Txn.m_DataGridViewExpenses.Visible)
            {
                decimal total = 0m;
                foreach (DataGridViewRow row in Txn.m_DataGridViewExpenses.Rows)
                {
                    if (!row.IsNewRow)
                        total += ParseAmount(row.Cells["Amount"].Value);
                }
                if (total != ParseAmount(Txn.m_Amount.Text))
                {
                    MessageBox.Show(Resource.StrTotalAmountDoesNotMatch, Resource.StrTitleValidationWarning);
                    return false;
                }
            }
            // This runs after the split check, so a mismatch is reported before any uncategorized
            // prompt. On OK the account combo gets the uncategorized account and the details grid
            // is hidden, so the target getters then report a single target with that account and
            // the full amount. Cancel returns false and changes nothing.
            if (string.IsNullOrEmpty(Txn.GetAccountName()))
            {
                if (MessageBox.Show(GetUncategorizedWarning(), Resource.StrTitleValidationWarning, MessageBoxButtons.OKCancel) != DialogResult.OK)
                    return false;
                Txn.m_ComboBoxAccounts.Text = GetUncategorizedAccount();
                Txn.HideDetailsGrid();
            }
            return true;
        }

        /// <summary>
        /// The card credit pane overrides this and the next method to use the income warning and
        /// account. The base pane uses the expense ones.
        /// </summary>
        protected virtual string GetUncategorizedWarning() { return Resource.StrWarningUncategorizedExpense; }
        protected virtual string GetUncategorizedAccount() { return m_UICtrl_PelsaLin.GetQBAccountNameForUncategorizedExpense(); }

        public override string GetDate() { return FormatDate(Txn.m_DateTimePicker); }
        public override string GetNumber() { return Txn.m_TextBoxNumber.Text; }
        public override string GetName() { return Txn.GetPayeeName(); }
        public override string GetAmount() { return Txn.m_Amount.Text; }
        public override string GetMemo() { return Txn.m_TextBoxMemo.Text; }
        /// <summary>
        /// With the grid visible and 3 splits there are 3 targets, and with the grid visible but no
        /// splits there is still 1. With the grid hidden there is always 1, served from the combo
        /// box and the transaction amount.
        /// </summary>
        protected override int GetTargetCount() { return Txn.m_DataGridViewExpenses.Visible ? Math.Max(1, Txn.GetSplitCount()) : 1; }

        /// <summary>
        /// Returns null when the grid is hidden or m_nTargetIndex is past the split rows. In the
        /// getters below, Convert.ToString turns that null into an empty string.
        /// </summary>
        private object SplitCell(string strColumn)
        {
            return Txn.m_DataGridViewExpenses.Visible && m_nTargetIndex < Txn.GetSplitCount() ? Txn.m_DataGridViewExpenses.Rows[m_nTargetIndex].Cells[strColumn].Value : null;
        }

        public override string GetTargetAccount()
        {
            // With the grid hidden, the account comes from the single account combo. With it
            // visible, the account comes from the split row at the current target index.
            return Txn.m_DataGridViewExpenses.Visible ? Convert.ToString(SplitCell(OLBUIUtility.GetStrAccountGridComboBox())) : Txn.m_ComboBoxAccounts.Text;
        }

        public override string GetTargetAmount()
        {
            // With the grid hidden, the target's amount is the whole transaction amount.
            return Txn.m_DataGridViewExpenses.Visible ? Convert.ToString(SplitCell("Amount")) : GetAmount();
        }

        /// <summary>
        /// Memo, name and class exist only per split line, so with the grid hidden these three
        /// getters return empty strings.
        /// </summary>
        public override string GetTargetMemo() { return Convert.ToString(SplitCell("Memo")); }
        public override string GetTargetName() { return Convert.ToString(SplitCell(OLBUIUtility.GetStrPayeeGridComboBox())); }
        public override string GetTargetClass() { return Convert.ToString(SplitCell(OLBUIUtility.GetStrClassGridComboBox())); }
    }

    /// <summary>Adds a credit card charge.</summary>
    class CreateCreditCardChargeUI : CreateAnExpenseUI
    {
        public CreateCreditCardChargeUI(UICtrl_PelsaLin uiCtrl_PelsaLin) : base(uiCtrl_PelsaLin) { }
        public override string GetPaneTypeName() { return Resource.StrCreditCardCharge; }
        public override TxnType GetTransactionType() { return TxnType.MOCCCharge; }
        public override TransactionOption[] GetOptions() { return new[] { TransactionOption.CreateAPayment, TransactionOption.ManualMatch }; }
    }

    /// <summary>Adds a credit card credit (a refund to the card).</summary>
    class CreateCreditCardCreditUI : CreateAnExpenseUI
    {
        public CreateCreditCardCreditUI(UICtrl_PelsaLin uiCtrl_PelsaLin) : base(uiCtrl_PelsaLin) { }
        public override string GetPaneTypeName() { return Resource.StrCreditCardCredit; }
        public override TxnType GetTransactionType() { return TxnType.MOCCCredit; }
        public override TransactionOption[] GetOptions() { return new[] { TransactionOption.CreateADeposit, TransactionOption.ManualMatch }; }
        /// <summary>
        /// A card credit is money coming back to the card, so an empty account prompts with the
        /// income warning and falls back to the uncategorized income account.
        /// </summary>
        protected override string GetUncategorizedWarning() { return Resource.StrWarningUncategorizedIncome; }
        protected override string GetUncategorizedAccount() { return m_UICtrl_PelsaLin.GetQBAccountNameForUncategorizedIncome(); }
    }

    /// <summary>
    /// Adds a deposit (MoneyInDeposit): deposit lines, and the received payments it gathers (linkable transactions).
    /// </summary>
    class CreateADepositUI : RightHandSidePane
    {
        /// <summary>
        /// Like the expense control, this one is owned by UICtrl_PelsaLin and only reached through
        /// the pane.
        /// </summary>
        protected MoneyInDeposit Deposit { get { return m_UICtrl_PelsaLin.m_ctrlDeposit; } }

        public CreateADepositUI(UICtrl_PelsaLin uiCtrl_PelsaLin)
            : base(uiCtrl_PelsaLin)
        {
        }

        public override string GetPaneTypeName() { return Resource.StrDeposit; }
        protected override Control PaneControl { get { return Deposit; } }
        public override TxnType GetTransactionType() { return TxnType.MIDeposit; }
        public override TransactionOption[] GetOptions() { return new[] { TransactionOption.CreateADeposit, TransactionOption.ManualMatch }; }

        protected override void RefreshLists()
        {
            // Only the deposit-line grid gets lists here. Unlike the expense pane, there is no
            // payee or account combo outside the grid.
            Deposit.m_DataGridViewDepositList.SetComboBoxDataTable(OLBUIUtility.GetStrPayeeGridComboBox(), ListView(DataProvider.GetQBPayeesSplitTableDataBinding()));
            Deposit.m_DataGridViewDepositList.SetComboBoxDataTable(OLBUIUtility.GetStrAccountGridComboBox(), ListView(DataProvider.GetQBAccountsSplitTableDataBinding()));
            Deposit.m_DataGridViewDepositList.SetComboBoxDataTable(OLBUIUtility.GetStrClassGridComboBox(), ListView(DataProvider.GetQBClassesSplitTableDataBinding()));
        }

        public override void Initialize()
        {
            RefreshLists();
            Deposit.m_DataGridViewDepositList.Columns[OLBUIUtility.GetStrClassGridComboBox()].Visible = DataProvider.IsUseClassTrackingPreferenceOn();
            // The three loads come before the two counts are read, so the linkable-transactions
            // tab reflects the data just loaded. With no open invoices and no undeposited funds
            // the tab is hidden, which also makes GetPaymentCount return zero.
            m_UICtrl_PelsaLin.LoadOpenARTransactions();
            m_UICtrl_PelsaLin.LoadOpenInvoicesData();
            m_UICtrl_PelsaLin.LoadUndepositedFundsData();
            Deposit.m_TabControlLinkableTransactions.Visible = m_UICtrl_PelsaLin.GetOpenInvoicesCount() + m_UICtrl_PelsaLin.GetUndepositedFundsCount() > 0;
            m_UICtrl_PelsaLin.RestoreLayoutRHSDeposit();
        }

        public override void Fill()
        {
            Clear();
            Deposit.m_DateTimePicker.Value = GetDownloadedDate();
            Deposit.m_Amount.Text = GetDownloadedAmount();
            Deposit.m_MemoTextBox1.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemMemo();
            // Fill seeds a single deposit line carrying the downloaded name and amount. Left
            // untouched, the lines therefore already add up to the downloaded amount.
            Deposit.m_DataGridViewDepositList.Rows.Add(GetDownloadedQBName(), string.Empty, string.Empty, GetDownloadedAmount(), string.Empty);
        }

        public override void Clear()
        {
            Deposit.m_DataGridViewDepositList.Rows.Clear();
            Deposit.m_MemoTextBox1.Text = string.Empty;
        }

        public override void Show()
        {
            base.Show();
            m_UICtrl_PelsaLin.SetFirstTabControl(Deposit.m_DataGridViewDepositList);
        }

        /// <summary>Every deposit line needs an account, and the lines must add up to the downloaded amount.</summary>
        public override bool ValidationBeforeSave()
        {
            Deposit.m_DataGridViewDepositList.EndEdit();
            decimal total = 0m;
            // Each line with an empty account prompts on its own. OK writes the uncategorized
            // income account into that row. Cancel on any line returns false, and accounts already
            // filled into earlier rows stay in place.
            foreach (DataGridViewRow row in Deposit.m_DataGridViewDepositList.Rows)
            {
                if (row.IsNewRow)
                    continue;
                total += ParseAmount(row.Cells["Amount"].Value);
                if (string.IsNullOrEmpty(Convert.ToString(row.Cells[OLBUIUtility.GetStrAccountGridComboBox()].Value)))
                {
                    if (MessageBox.Show(Resource.StrWarningUncategorizedIncome, Resource.StrTitleValidationWarning, MessageBoxButtons.OKCancel) != DialogResult.OK)
                        return false;
                    row.Cells[OLBUIUtility.GetStrAccountGridComboBox()].Value = m_UICtrl_PelsaLin.GetQBAccountNameForUncategorizedIncome();
                }
            }
            // Selected undeposited-funds rows count toward the total too. For example, one line of
            // 50.00 plus two selected payments of 30.00 and 20.00 matches a 100.00 deposit.
            foreach (DataGridViewRow row in Deposit.m_DataGridViewUndepositedFunds.SelectedRows)
                total += ParseAmount(row.Cells["Amount"].Value);
            if (total != ParseAmount(Deposit.m_Amount.Text))
            {
                MessageBox.Show(Resource.StrTotalAmountDoesNotMatch, Resource.StrTitleValidationWarning);
                return false;
            }
            return true;
        }

        public override string GetDate() { return FormatDate(Deposit.m_DateTimePicker); }
        public override string GetAmount() { return Deposit.m_Amount.Text; }
        public override string GetMemo() { return Deposit.m_MemoTextBox1.Text; }
        /// <summary>
        /// The name read here follows the current m_nTargetIndex through Line. It is empty when
        /// there are no lines or when the index points at a payment.
        /// </summary>
        public override string GetName() { return GetLineCount() > 0 ? Convert.ToString(Line(OLBUIUtility.GetStrPayeeGridComboBox())) : string.Empty; }

        private int GetLineCount()
        {
            int nCount = 0;
            foreach (DataGridViewRow row in Deposit.m_DataGridViewDepositList.Rows)
            {
                if (!row.IsNewRow)
                    nCount++;
            }
            return nCount;
        }

        private int GetPaymentCount() { return Deposit.m_TabControlLinkableTransactions.Visible ? Deposit.m_DataGridViewUndepositedFunds.SelectedRows.Count : 0; }
        /// <summary>
        /// Deposit lines come first, then the selected payments. With 2 lines and 3 payments there
        /// are 5 targets: indices 0 to 1 are lines and 2 to 4 are payments, so index 3 reads
        /// SelectedRows[1]. With nothing at all there is still 1 target.
        /// </summary>
        protected override int GetTargetCount() { return Math.Max(1, GetLineCount() + GetPaymentCount()); }
        /// <summary>
        /// True only for indices past the last deposit line and still within the count of selected
        /// payments.
        /// </summary>
        private bool IsPaymentTarget { get { return m_nTargetIndex >= GetLineCount() && m_nTargetIndex - GetLineCount() < GetPaymentCount(); } }

        private object Line(string strColumn)
        {
            // An index past the lines that is not a payment reads the last line. With no lines at
            // all, nLine is -1 and null is returned.
            int nLine = Math.Min(m_nTargetIndex, GetLineCount() - 1);
            return nLine < 0 || IsPaymentTarget ? null : Deposit.m_DataGridViewDepositList.Rows[nLine].Cells[strColumn].Value;
        }

        private object Payment(string strColumn)
        {
            DataGridViewRow row = Deposit.m_DataGridViewUndepositedFunds.SelectedRows[m_nTargetIndex - GetLineCount()];
            // Called only for payment targets, where the index minus the line count is within
            // SelectedRows. A column missing from the undeposited-funds grid yields null, which
            // the getters turn into an empty string.
            return row.DataGridView.Columns.Contains(strColumn) ? row.Cells[strColumn].Value : null;
        }

        public override string GetTargetName() { return Convert.ToString(IsPaymentTarget ? Payment("Name") : Line(OLBUIUtility.GetStrPayeeGridComboBox())); }
        /// <summary>
        /// Payment targets carry no account or class, and line targets carry no RecNum or type. The
        /// getters return empty strings for the fields that do not apply.
        /// </summary>
        public override string GetTargetAccount() { return IsPaymentTarget ? string.Empty : Convert.ToString(Line(OLBUIUtility.GetStrAccountGridComboBox())); }
        public override string GetTargetMemo() { return Convert.ToString(IsPaymentTarget ? Payment("Memo") : Line("Memo")); }
        public override string GetTargetAmount() { return Convert.ToString(IsPaymentTarget ? Payment("Amount") : Line("Amount")); }
        public override string GetTargetClass() { return IsPaymentTarget ? string.Empty : Convert.ToString(Line(OLBUIUtility.GetStrClassGridComboBox())); }
        /// <summary>
        /// For a payment target, the RecNum identifies the received payment the deposit gathers,
        /// and GetTargetType labels it "Payment".
        /// </summary>
        public override string GetTargetRecNum() { return IsPaymentTarget ? Convert.ToString(Payment("RecNum")) : string.Empty; }
        public override string GetTargetType() { return IsPaymentTarget ? "Payment" : string.Empty; }
    }

    /// <summary>Records a payment to the credit card from another account (a transfer).</summary>
    class CreateCreditCardPaymentUI : RightHandSidePane
    {
        protected CCPaymentTransaction Payment { get { return m_UICtrl_PelsaLin.m_ctrlCCPaymentTransaction; } }

        public CreateCreditCardPaymentUI(UICtrl_PelsaLin uiCtrl_PelsaLin)
            : base(uiCtrl_PelsaLin)
        {
        }

        public override string GetPaneTypeName() { return Resource.StrCreditCardPayment; }
        protected override Control PaneControl { get { return Payment; } }
        public override TxnType GetTransactionType() { return TxnType.MICCPayment; }
        public override TransactionOption[] GetOptions() { return new[] { TransactionOption.CreateAPayment, TransactionOption.ManualMatch }; }

        protected override void RefreshLists()
        {
            OLBUIUtility.InitializeComboBox(ListView(DataProvider.GetQBPayeesDataBinding()), Payment.m_ComboBoxQBName);
            OLBUIUtility.InitializeComboBox(ListView(DataProvider.GetQBAccountsDataBinding()), Payment.m_ComboBoxQBAccount);
        }

        public override void Fill()
        {
            // This Fill does not call Clear. It overwrites each field it uses and resets Account
            // to empty, so the user must pick the paying account before saving.
            Payment.m_DateTimePicker.Value = GetDownloadedDate();
            Payment.m_TextBoxNumber.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemNumber();
            Payment.m_Amount.Text = GetDownloadedAmount();
            Payment.m_TextBoxMemo.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemMemo();
            Payment.PayeeName = GetDownloadedQBName();
            Payment.Account = string.Empty;
        }


        public override bool ValidationBeforeSave()
        {
            // The account is the only check. An empty account blocks the save with the message
            // shown below.
            if (!string.IsNullOrEmpty(Payment.Account))
                return true;
            MessageBox.Show(Resource.StrAddMultipleAccountsRequiredForMultipleTranscations, Resource.StrTitleValidationWarning);
            return false;
        }

        public override string GetDate() { return FormatDate(Payment.m_DateTimePicker); }
        public override string GetNumber() { return Payment.m_TextBoxNumber.Text; }
        public override string GetName() { return Payment.PayeeName; }
        public override string GetAmount() { return Payment.m_Amount.Text; }
        public override string GetMemo() { return Payment.m_TextBoxMemo.Text; }
        /// <summary>
        /// There is a single target, and its account is the one picked in the control.
        /// </summary>
        public override string GetTargetAccount() { return Payment.Account; }
    }
}
