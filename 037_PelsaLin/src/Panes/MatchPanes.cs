/*
 * Right-hand panes that settle a downloaded transaction against data already in the books: paying
 * open vendor bills, matching by hand to a register transaction, and confirming a match the host
 * already found. The bill-payment pane exposes one target per ticked bill. The two match panes
 * override Save instead, sending the decision straight through MasterController's proxy and
 * showing the text it returns when the call fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PelsaLin
{
    /// <summary>Pays open bills of a vendor with the downloaded payment (BillPaymentTable).</summary>
    class PayQBBillUI : RightHandSidePane
    {
        protected BillPaymentTable Bills { get { return m_UICtrl_PelsaLin.m_ctrlBillPaymentTable; } }

        public PayQBBillUI(UICtrl_PelsaLin uiCtrl_PelsaLin)
            : base(uiCtrl_PelsaLin)
        {
        }

        public override string GetPaneTypeName() { return Resource.StrPayQBBill; }
        protected override Control PaneControl { get { return Bills; } }
        public override TxnType GetTransactionType() { return TxnType.MOPayment; }
        /// <summary>
        /// This pane shares MOPayment with the expense pane. Only its type string is overridden, to
        /// name it a bill payment.
        /// </summary>
        public override string GetTransactionTypeString() { return "Bill Payment"; }
        public override TransactionOption[] GetOptions() { return new[] { TransactionOption.CreateAPayment, TransactionOption.PayABill, TransactionOption.ManualMatch }; }

        protected override void RefreshLists()
        {
            // Builds a new DataView over the payee table, filtered to rows whose type is the
            // vendor type, so only vendors can be chosen. The type value is placed between single
            // quotes in the filter expression.
            OLBUIUtility.InitializeComboBox(new DataView(ListView(DataProvider.GetQBPayeesDataBinding()).Table, Resource.StrType + " = '" + UIData.strQBNameTypeVendor + "'", null, DataViewRowState.CurrentRows), Bills.m_ComboBoxQBNames);
            OLBUIUtility.InitializeComboBox(ListView(DataProvider.GetQBAccountsAPDataBinding()), Bills.m_ComboBoxQBAccounts);
        }

        public override void Initialize()
        {
            RefreshLists();
            m_UICtrl_PelsaLin.RestoreLayoutRHSBillPayment();
        }

        public override void Fill()
        {
            Bills.m_DateTimePicker.Value = GetDownloadedDate();
            Bills.m_TextBoxNumber.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemNumber();
            Bills.m_TextBoxMemo.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemMemo();
            Bills.m_Amount.Text = GetDownloadedAmount();
            // Preselects the long name of the first A/P account. With no A/P account, the text is
            // left empty.
            Bills.m_ComboBoxQBAccounts.SetFormattedText(DataProvider.GetQBAccountsAPDataBinding().Count > 0 ? ((DataRowView)DataProvider.GetQBAccountsAPDataBinding()[0])[OLBUIUtility.GetDataSourceColumnLongName()].ToString() : string.Empty);
            Bills.m_ComboBoxQBNames.SetFormattedText(GetDownloadedQBName());
        }

        public override void Show()
        {
            base.Show();
            m_UICtrl_PelsaLin.SetFirstTabControl(Bills.m_ComboBoxQBNames);
        }

        /// <summary>
        /// A bill counts as paid when its first column reads "True", the text of a ticked check
        /// box. The list is rebuilt from the grid on every call, so the targets follow ticks made
        /// after Fill.
        /// </summary>
        private List<DataGridViewRow> PaidBills()
        {
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in Bills.m_DataGridView.Rows)
            {
                if (Convert.ToString(row.Cells[UIData.strFirstColumnNameBillPayments].Value) == "True")
                    rows.Add(row);
            }
            return rows;
        }

        /// <summary>At least one bill is paid, and the amounts paid add up to the downloaded payment.</summary>
        public override bool ValidationBeforeSave()
        {
            // EndEdit commits a tick or payment amount still being edited, so it is counted.
            Bills.m_DataGridView.EndEdit();
            List<DataGridViewRow> paid = PaidBills();
            if (paid.Count == 0)
            {
                MessageBox.Show(Resource.StrUnableToCreateBillPayment, Resource.StrTitleValidationWarning);
                return false;
            }
            decimal total = 0m;
            foreach (DataGridViewRow row in paid)
                total += ParseAmount(row.Cells[UIData.strLastColumnNameBillPayments].Value);
            if (total != ParseAmount(Bills.m_Amount.Text))
            {
                MessageBox.Show(Resource.StrTotalAmountDoesNotMatch, Resource.StrTitleValidationWarning);
                return false;
            }
            return true;
        }

        public override string GetDate() { return FormatDate(Bills.m_DateTimePicker); }
        public override string GetNumber() { return Bills.m_TextBoxNumber.Text; }
        public override string GetName() { return Bills.GetVendor(); }
        public override string GetAmount() { return Bills.m_Amount.Text; }
        public override string GetMemo() { return Bills.m_TextBoxMemo.Text; }
        /// <summary>
        /// There is one target per ticked bill. With no ticks there is still 1 target, for which
        /// Bill returns null and the getters return empty strings.
        /// </summary>
        protected override int GetTargetCount() { return Math.Max(1, PaidBills().Count); }

        private object Bill(string strColumn)
        {
            List<DataGridViewRow> paid = PaidBills();
            return m_nTargetIndex < paid.Count ? paid[m_nTargetIndex].Cells[strColumn].Value : null;
        }

        /// <summary>
        /// Every bill target shares the account chosen in the pane. Per bill, the RefNumber becomes
        /// the RecNum, AmountDue the amount, and the last column the payment.
        /// </summary>
        public override string GetTargetAccount() { return Bills.GetAccount(); }
        public override string GetTargetType() { return "Bill"; }
        public override string GetTargetRecNum() { return Convert.ToString(Bill("RefNumber")); }
        public override string GetTargetAmount() { return Convert.ToString(Bill("AmountDue")); }
        public override string GetTargetPayment() { return Convert.ToString(Bill(UIData.strLastColumnNameBillPayments)); }
    }

    /// <summary>
    /// Matches the downloaded transaction to one of the register's unmatched transactions of the same direction.
    /// </summary>
    class ManualMatchUI : RightHandSidePane
    {
        protected ManualMatch Match { get { return m_UICtrl_PelsaLin.m_ctrlManualMatch; } }

        public ManualMatchUI(UICtrl_PelsaLin uiCtrl_PelsaLin)
            : base(uiCtrl_PelsaLin)
        {
        }

        public override string GetPaneTypeName() { return Resource.StrManualMatch; }
        protected override Control PaneControl { get { return Match; } }

        public override TransactionOption[] GetOptions()
        {
            // An empty deposit amount on the selected downloaded item marks it as money out, so
            // the payment-side options are offered.
            return string.IsNullOrEmpty(m_UICtrl_PelsaLin.GetLHSSelectedItemDeposit())
                ? new[] { TransactionOption.CreateAPayment, TransactionOption.PayABill, TransactionOption.ManualMatch }
                : new[] { TransactionOption.CreateADeposit, TransactionOption.ManualMatch };
        }

        public override void Initialize()
        {
            // The register is read again and rebound on each Initialize, before its layout is
            // restored.
            DataProvider.ReadQBRegisterTransactions();
            m_UICtrl_PelsaLin.ManualMatchBindQBRegisterData();
            m_UICtrl_PelsaLin.RestoreLayoutRHSManualMatch();
        }

        public override void Fill()
        {
            Match.m_DateTimePicker.Value = GetDownloadedDate();
            Match.m_NumberTextBox.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemNumber();
            Match.m_TextBoxDescription.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemDescription();
            Match.m_TextBoxPaymentAmount.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemPayment();
            Match.m_TextBoxDepositAmount.Text = m_UICtrl_PelsaLin.GetLHSSelectedItemDeposit();
            // ApplyFilter runs after the amounts are copied, and ClearSelection leaves no register
            // row picked. ValidationBeforeSave therefore requires the user to pick one explicitly.
            ApplyFilter();
            Match.m_DataGridView.ClearSelection();
        }

        /// <summary>Register transactions of the downloaded one's direction, the last 30 days before it or all.</summary>
        public void ApplyFilter()
        {
            // The direction switch runs first. Any date filter below is appended to the register's
            // Filter as it stands after that switch.
            if (string.IsNullOrEmpty(m_UICtrl_PelsaLin.GetLHSSelectedItemDeposit()))
                m_UICtrl_PelsaLin.ManualMatchShowPayments();
            else
                m_UICtrl_PelsaLin.ManualMatchShowDeposits();
            // The date filter is added only when "last 30 days" is checked and "all" is not.
            if (!Match.m_RadioButtonLast30Days.Checked || Match.m_RadioButtonAll.Checked)
                return;
            BindingSource register = DataProvider.GetQBRegisterDataBinding();
            DateTime downloaded = GetDownloadedDate();
            List<string> recent = new List<string>();
            foreach (DataRowView row in (DataView)register.List)
            {
                DateTime date = OLBUIUtility.GetDateTime(row["Date"].ToString());
                // For a downloaded day D, a register row dated D-30 is excluded, while D-29
                // through D+30 are kept.
                if (date > downloaded.AddDays(-30) && date <= downloaded.AddDays(30))
                    recent.Add("'" + row["RecNum"].ToString().Replace("'", "''") + "'");
            }
            // An empty list becomes IN (''), so no row with a non-empty RecNum passes.
            DataProvider.SetQBRegisterDataFilter(register.Filter + " AND RecNum IN (" + (recent.Count > 0 ? string.Join(",", recent) : "''") + ")");
        }

        private DataRowView GetSelectedRegisterRow()
        {
            // Returns the first selected row's bound DataRowView. It returns null when nothing is
            // selected or the row is not bound to a DataRowView.
            return Match.m_DataGridView.SelectedRows.Count > 0 ? Match.m_DataGridView.SelectedRows[0].DataBoundItem as DataRowView : null;
        }

        /// <summary>True when a register transaction is picked whose amount differs from the downloaded one.</summary>
        public bool IsAmountMismatch()
        {
            DataRowView row = GetSelectedRegisterRow();
            if (row == null)
                return false;
            // The payment column is compared for money out and the deposit column for money in.
            // For example, a picked register payment of 99.50 against a downloaded 100.00 is a
            // mismatch.
            string strColumn = string.IsNullOrEmpty(m_UICtrl_PelsaLin.GetLHSSelectedItemDeposit()) ? UIData.strLHSDataColumnNamePayment : UIData.strLHSDataColumnNameDeposit;
            return ParseAmount(row[strColumn]) != ParseAmount(GetDownloadedAmount());
        }

        public override bool ValidationBeforeSave()
        {
            if (GetSelectedRegisterRow() == null)
            {
                // The message tells an empty register grid apart from a grid where nothing is
                // selected.
                MessageBox.Show(Match.m_DataGridView.Rows.Count == 0 ? Resource.StrManualMatchEmptyTable : Resource.StrManualMatchNoTransactionSelected, Resource.StrTitleValidationWarning);
                return false;
            }
            if (IsAmountMismatch())
            {
                MessageBox.Show(Resource.StrManualMatchTransactionAmountMismatchError, Resource.StrTitleValidationWarning);
                return false;
            }
            return true;
        }

        /// <summary>Asks the host to match the downloaded transaction to the picked register transaction.</summary>
        public override bool Save(string strOLBTxnID, RenamingRulesData renamingRulesData)
        {
            // The selected register row must exist here, which ValidationBeforeSave checks. Both
            // the downloaded ID and the RecNum are encoded with SpecialXMLencode before being
            // placed in the ManualMatch element.
            string[] strArray = new string[] { "<ManualMatch><OLBTxnID>" + OLBUIUtility.SpecialXMLencode(strOLBTxnID) + "</OLBTxnID><RecNum>"
                + OLBUIUtility.SpecialXMLencode(GetSelectedRegisterRow()["RecNum"].ToString()) + "</RecNum></ManualMatch>" };
            // The array is passed by reference. On failure, its first element is shown as the
            // error text.
            if (MasterController.GetProxy().AcceptManualMatch(ref strArray))
                return true;
            MessageBox.Show(strArray[0], Resource.StrConfirmMatchError);
            return false;
        }
    }

    /// <summary>Shows the register transaction the host matched the downloaded one to; accepting confirms the match.</summary>
    class MatchedTransactionUI : RightHandSidePane
    {
        public MatchedTransactionUI(UICtrl_PelsaLin uiCtrl_PelsaLin)
            : base(uiCtrl_PelsaLin)
        {
        }

        public override string GetPaneTypeName() { return Resource.StrMatchedTransaction; }
        protected override Control PaneControl { get { return m_UICtrl_PelsaLin.m_ctrlMatchedTransaction; } }

        public override void Fill()
        {
            MatchedTxn matchedTxn = new MatchedTxn();
            // Each Fill asks the host for the selected downloaded item's matched data, loads it
            // into a new MatchedTxn, and hands that to the control.
            MasterController.GetQBData(m_UICtrl_PelsaLin.GetLHSSelectedItemID(), matchedTxn);
            m_UICtrl_PelsaLin.m_ctrlMatchedTransaction.SetMatchedTxn(matchedTxn);
        }

        /// <summary>Asks the host to confirm the match it found.</summary>
        public override bool Save(string strOLBTxnID, RenamingRulesData renamingRulesData)
        {
            // Only the downloaded transaction's ID is sent. Unlike ManualMatchUI.Save, no register
            // RecNum goes with it.
            string[] strArray = new string[] { strOLBTxnID };
            if (MasterController.GetProxy().AcceptMatch(ref strArray))
                return true;
            MessageBox.Show(strArray[0], Resource.StrConfirmMatchError);
            return false;
        }
    }
}
