/*
 * Sits between the host and the bank-feeds window and drives it. Initialize loads the downloaded
 * data and the host's lists through the shared data provider, builds the window, and registers one
 * instance of each right-hand pane under the name that pane reports. SetCurrentRHSPanel chooses
 * the pane for the selected row, then UpdateRightHandSide initializes, fills and shows it. The
 * action methods call the proxy with a one-element string array passed by ref: slot 0 carries the
 * input in and the host's answer or error text back. When an action succeeds, its IDs are removed
 * and the list is refreshed. Initialize must run before any member that touches the window or the
 * panes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PelsaLin
{
    /// <summary>
    /// The bank-feeds window's controller, the class the host creates: it takes the host's downloaded transactions,
    /// builds the window (UICtrl_PelsaLin), picks the right-hand pane for the selected transaction, and sends what the
    /// user does to the host through ProxyQBOLB (QBONLI32).
    /// </summary>
    public class UIMasterContorller
    {
        /// <summary>
        /// Created once in the constructor and handed to the data provider too, so every host call
        /// from this class and from the provider goes through the same proxy.
        /// </summary>
        private readonly ProxyQBOLB m_ProxyQBOLB;
        private readonly UIDataProvider m_DataProvider;
        private UICtrl_PelsaLin m_UICtrl;
        /// <summary>
        /// Holds one pane per type name, filled once by Initialize. SetCurrentRHSPanel switches
        /// panes by looking up this dictionary, so a pane name with no entry throws there.
        /// </summary>
        private readonly Dictionary<string, IRightHandSideUI> m_Panes = new Dictionary<string, IRightHandSideUI>();
        /// <summary>
        /// Stays null until Initialize sets it to the first-time panel. Every member that forwards
        /// to the pane relies on Initialize having run.
        /// </summary>
        private IRightHandSideUI m_CurrentRHSPane;
        /// <summary>
        /// The option the user picked in the options list. SetCurrentRHSPanel reads only
        /// ManualMatch and PayABill from it, and every other value falls through to the pane chosen
        /// by transaction type.
        /// </summary>
        private TransactionOption m_eOption = TransactionOption.None;
        /// <summary>
        /// Whether the options list is expanded. DisplayShowOptions draws from it, and the toggle
        /// and set methods change it.
        /// </summary>
        private bool m_bShowOptions;
        private bool m_bSwapUI;
        private bool m_bNonPrintableCharactersDetected;
        /// <summary>
        /// The last payee IsRefreshNeededForThisPayee answered for. It starts empty, so an empty
        /// first payee reports no refresh.
        /// </summary>
        private string m_strPreviouslySelectedPayee = string.Empty;
        /// <summary>
        /// Vendors the open-bills message was already shown for. The set lives as long as the
        /// controller, so the message is shown once per vendor for the whole window.
        /// </summary>
        private readonly HashSet<string> m_OpenBillsMessageShown = new HashSet<string>();

        public UIMasterContorller()
        {
            m_ProxyQBOLB = new ProxyQBOLB();
            // The provider gets this controller as well as the proxy.
            m_DataProvider = new UIDataProvider(this, m_ProxyQBOLB);
        }

        /// <summary>
        /// Builds the window over the host's downloaded transactions (see UIDataProvider.LoadOLBData) and the host's
        /// lists. The host then takes the window's handle (UICtrl_PelsaLin.GetHandle), which selects the first row.
        /// </summary>
        public UICtrl_PelsaLin Initialize(string strOLBDataXML)
        {
            // Runs before the account and list lookups below, which all read through the same data
            // provider.
            m_DataProvider.LoadOLBData(strOLBDataXML);
            OLBUIUtility.SetThisAccountLongName(FindQBAccountLongName());
            m_DataProvider.ReadQBNames();
            m_DataProvider.RefreshQBAccountsDataBinding();
            m_DataProvider.ReadQBClasses();
            // The window is created only after the lists are read. Each pane below is built over
            // it, so it must exist first.
            m_UICtrl = new UICtrl_PelsaLin(this);
            // Selection changes while the list is built are not the user's; GetHandle selects the first row.
            m_UICtrl.SetProcessing(true);
            // Each pane is built once and hidden at once. Only the pane chosen later by
            // SetCurrentRHSPanel is shown, by UpdateRightHandSide.
            foreach (IRightHandSideUI pane in new IRightHandSideUI[]
            {
                new FirstTimePanel(m_UICtrl), new NoDataToDisplayUI(m_UICtrl), new MatchedTransactionUI(m_UICtrl), new ManualMatchUI(m_UICtrl),
                new PayQBBillUI(m_UICtrl), new CreateAnExpenseUI(m_UICtrl), new CreateADepositUI(m_UICtrl), new CreateCreditCardChargeUI(m_UICtrl),
                new CreateCreditCardCreditUI(m_UICtrl), new CreateCreditCardPaymentUI(m_UICtrl), new RecognizedTransactionMoneyOut(m_UICtrl),
                new RecognizedTransactionMoneyIn(m_UICtrl), new RecognizedTransactionCCCharge(m_UICtrl), new RecognizedTranscationCCCredit(m_UICtrl),
                new RecognizedTranscationCCPayment(m_UICtrl),
            })
            {
                // Dictionary.Add throws ArgumentException if two panes report the same type name.
                m_Panes.Add(pane.GetPaneTypeName(), pane);
                pane.Hide();
            }
            // The first-time panel is the starting pane. The indexer throws KeyNotFoundException
            // if no pane reported that name.
            m_CurrentRHSPane = m_Panes[Resource.StrFirstTimePanel];
            m_UICtrl.InitializeOLBDataTable(GetQBAccountType());
            return m_UICtrl;
        }

        public UIDataProvider GetDataProvider() { return m_DataProvider; }
        internal ProxyQBOLB GetProxy() { return m_ProxyQBOLB; }
        public string GetLastProxyError() { return m_ProxyQBOLB.GetLastError(); }

        #region Register account

        public string GetQBAccountName() { return m_DataProvider.GetAccountValue(OLBUIUtility.GetDataSourceColumnName()); }
        public string FindQBAccountLongName() { return m_DataProvider.GetAccountValue(OLBUIUtility.GetDataSourceColumnLongName()); }
        public string GetQBAccountType() { return m_DataProvider.GetAccountValue(Resource.StrType); }

        public string GetFILogoPath() { return AskHost(m_ProxyQBOLB.GetFILogoPath, string.Empty); }
        public string GetQBRetainedEarningsAccountName() { return AskHost(m_ProxyQBOLB.GetQBRetainedEarningsAccountName, string.Empty); }
        public string GetQBAccountNameForUncategorizedExpense() { return AskHost(m_ProxyQBOLB.GetQBAccountNameForUncategorizedExpense, string.Empty); }
        public string GetQBAccountNameForUncategorizedIncome() { return AskHost(m_ProxyQBOLB.GetQBAccountNameForUncategorizedIncome, string.Empty); }
        public string GetQBAccountSpecialType(string strAccountName) { return AskHost(m_ProxyQBOLB.GetQBAccountSpecialType, strAccountName); }
        public string GetQBAccountIsBalanceSheet(string strAccountName) { return AskHost(m_ProxyQBOLB.GetQBAccountIsBalanceSheet, strAccountName); }

        /// <summary>The account number the name's own record holds (replaces the name); false when it has none.</summary>
        public bool GetAccountNumberForQBName(ref string strQBName)
        {
            // The host call takes a one-element array by ref: the name goes in slot 0 and the
            // account number comes back in the same slot.
            string[] strArray = new string[] { strQBName };
            // A failed call and an empty answer both return false and leave strQBName unchanged.
            // For example, if the host answers "1020" for "Rent", strQBName becomes "1020" and the
            // method returns true.
            if (!m_ProxyQBOLB.GetAccountNumberForQBName(ref strArray) || string.IsNullOrEmpty(strArray[0]))
                return false;
            strQBName = strArray[0];
            return true;
        }

        public bool IsAccountRequired() { return m_DataProvider.IsRequireAccountsPreferenceOn(); }

        private delegate bool HostQuery(ref string[] strArray);

        /// <summary>
        /// Wraps the ref-array protocol. A null input is sent as an empty string, and a failed call
        /// or a null answer both give an empty string. Callers therefore cannot tell a failure from
        /// an empty answer.
        /// </summary>
        private string AskHost(HostQuery query, string strInput)
        {
            string[] strArray = new string[] { strInput ?? string.Empty };
            return query(ref strArray) ? strArray[0] ?? string.Empty : string.Empty;
        }

        #endregion

        #region Host lists

        /// <summary>
        /// Only a flag. Nothing in this class sets it apart from SetNonPrintableCharactersDetected.
        /// </summary>
        public bool GetNonPrintableCharactersDetected() { return m_bNonPrintableCharactersDetected; }
        internal void SetNonPrintableCharactersDetected(bool bDetected) { m_bNonPrintableCharactersDetected = bDetected; }

        public void ShowMessageBoxNonPrintableCharacters()
        {
            // The host is called with an empty string as input, and its answer is ignored.
            string[] strArray = new string[] { "" };
            m_ProxyQBOLB.ShowMessageBoxNonPrintableCharactersInQBNames(ref strArray);
        }

        /// <summary>
        /// Each add-new returns the host's reply in slot 0, or an empty string when the host call
        /// fails (see AskHost).
        /// </summary>
        public string AddNewQBName(string strAddNewXML) { return AskHost(m_ProxyQBOLB.RunQBAddNewQBName, strAddNewXML); }
        public string AddNewQBAccount(string strAddNewXML) { return AskHost(m_ProxyQBOLB.RunQBAddNewQBAccount, strAddNewXML); }
        public string AddNewQBClass(string strAddNewXML) { return AskHost(m_ProxyQBOLB.RunQBAddNewQBClass, strAddNewXML); }

        public void DoRefreshDataBindingsAfterAddNew()
        {
            // Forwards only to the current pane. Hidden panes are not refreshed here.
            m_CurrentRHSPane.DoRefreshDataBindingsAfterAddNew();
        }

        /// <summary>The account associations the host keeps for a payee (the accounts its transactions went to).</summary>
        public DataView GetOLBAccountAssociationView(string strPayeeName)
        {
            string[] strArray = new string[] { strPayeeName };
            DataTable table = null;
            if (m_ProxyQBOLB.GetAccountAssociationsForQBName(ref strArray))
            {
                // The host's answer in slot 0 is read as a data set, and only its first table is
                // used.
                DataSet ds = UIDataProvider.ReadDataSet(strArray[0]);
                table = ds.Tables.Count > 0 ? ds.Tables[0] : null;
            }
            // The fallback table has the same two columns, so the filter below still works when
            // the host call fails and when its reply holds no table. The filter doubles single
            // quotes, so a payee O'Neil becomes 'O''Neil' in the expression, and a null payee
            // filters on the empty string.
            if (table == null)
            {
                table = new DataTable("Association");
                table.Columns.Add("QBLongName");
                table.Columns.Add(UIData.strQBLongAccountName);
            }
            // The view holds only this payee's rows (a copy), so a reader that resets its RowFilter gets the same rows.
            return new DataView(new DataView(table, "QBLongName = '" + (strPayeeName ?? string.Empty).Replace("'", "''") + "'", null, DataViewRowState.CurrentRows).ToTable());
        }

        /// <summary>
        /// Returns true only when the payee differs from the last one asked about, and remembers
        /// it. The sequence A, A, B gives true, false, true. The comparison is the ordinal string
        /// == .
        /// </summary>
        public bool IsRefreshNeededForThisPayee(string strPayeeName)
        {
            if (strPayeeName == m_strPreviouslySelectedPayee)
                return false;
            m_strPreviouslySelectedPayee = strPayeeName;
            return true;
        }

        /// <summary>
        /// Makes the next IsRefreshNeededForThisPayee call return true for any non-empty payee.
        /// </summary>
        public void ClearPreviouslySelectedPayee() { m_strPreviouslySelectedPayee = string.Empty; }

        /// <summary>True when the open-bills message was shown for this vendor before; it is shown once a vendor.</summary>
        public bool DidAlreadyShowUserMessageOpenBillsForVendor(string strVendor)
        {
            // HashSet.Add returns false when the vendor is already in the set. The first call for
            // a vendor therefore returns false and records it, and every later call returns true.
            return !m_OpenBillsMessageShown.Add(strVendor);
        }

        /// <summary>Puts the payee's account number into the memo (the auto-fill account number preference).</summary>
        public void ModifyTransactionMemo(string strAccountNumber)
        {
            // Uses the bill-payment memo box while that table is visible, else the
            // simple-transaction memo box. The whole memo text is replaced, not appended to.
            TextBox memo = m_UICtrl.m_ctrlBillPaymentTable.Visible ? m_UICtrl.m_ctrlBillPaymentTable.m_TextBoxMemo : m_UICtrl.m_ctrlSimpleTransaction.m_TextBoxMemo;
            memo.Text = Resource.StrPrependAccountNumber + strAccountNumber;
        }

        public void LoadQBOpenARTransactions() { m_DataProvider.ReadQBOpenARTransactions(); }
        public void LoadQBOpenAPTransactions() { m_DataProvider.ReadQBOpenAPTransactions(); }

        /// <summary>The register transaction the host matched a downloaded transaction to.</summary>
        public bool GetQBData(string strOLBTxnID, MatchedTxn matchedTxn)
        {
            string[] strArray = new string[] { strOLBTxnID };
            if (!m_ProxyQBOLB.GetQBData(ref strArray))
                return false;
            // Only the first row of the first table is used. A failed call or an empty answer
            // returns false and leaves matchedTxn untouched.
            DataSet ds = UIDataProvider.ReadDataSet(strArray[0]);
            if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return false;
            DataRow row = ds.Tables[0].Rows[0];
            // A column the host's reply lacks reads as an empty string instead of throwing, so a
            // partial reply still fills the other fields.
            Func<string, string> value = column => row.Table.Columns.Contains(column) ? row[column].ToString() : string.Empty;
            matchedTxn.Date = value("Date");
            matchedTxn.TransactionType = value("TransactionType");
            matchedTxn.Number = value("Number");
            matchedTxn.LongName = value("LongName");
            matchedTxn.AccountLongName = value("AccountLongName");
            matchedTxn.Memo = value("Memo");
            matchedTxn.Amount = value("Amount");
            return true;
        }

        #endregion

        #region Right-hand side

        public IRightHandSideUI GetCurrentRHSPane() { return m_CurrentRHSPane; }
        public string GetCurrentRHSPaneType() { return m_CurrentRHSPane.GetPaneTypeName(); }

        /// <summary>
        /// Picks the pane for the selected downloaded transaction: matched ones show their match, renamed ones the
        /// recognized pane of their type, unmatched ones the pane of their type or of the option the user chose.
        /// </summary>
        public void SetCurrentRHSPanel()
        {
            string strPane;
            // row is null both when the list is empty and when the selected ID is not found among
            // the downloaded transactions.
            DataRow row = m_UICtrl.IsLHSEmpty() ? null : m_DataProvider.FindOLBTransaction(m_UICtrl.GetLHSSelectedItemID());
            if (row == null)
                strPane = m_UICtrl.IsLHSEmpty() ? Resource.StrNoDataToDisplay : Resource.StrFirstTimePanel;
            else if (m_DataProvider.IsMatched(row))
                strPane = Resource.StrMatchedTransaction;
            else if (m_eOption == TransactionOption.ManualMatch)
                strPane = Resource.StrManualMatch;
            else if (m_eOption == TransactionOption.PayABill)
                strPane = Resource.StrPayQBBill;
            else
                strPane = GetPaneForType(m_DataProvider.GetTransactionType(row, GetQBAccountType()), m_DataProvider.IsPreFill(row));
            // The old pane is hidden only when the choice changes. The new pane is not shown here;
            // UpdateRightHandSide shows it.
            if (m_CurrentRHSPane != null && m_CurrentRHSPane.GetPaneTypeName() != strPane)
                m_CurrentRHSPane.Hide();
            m_CurrentRHSPane = m_Panes[strPane];
        }

        /// <summary>
        /// Maps a type to a pane name, choosing the recognized pane when the row was renamed
        /// (pre-filled). MIDeposit and MILiability share the deposit panes, and any type not listed
        /// falls to expense or money-out. For example, MOCCCharge with bRenamed true gives the
        /// recognized credit-card charge pane.
        /// </summary>
        private static string GetPaneForType(TxnType eTxnType, bool bRenamed)
        {
            switch (eTxnType)
            {
                case TxnType.MIDeposit:
                case TxnType.MILiability:
                    return bRenamed ? Resource.StrRecognizedTransactionMoneyIn : Resource.StrDeposit;
                case TxnType.MOCCCharge:
                    return bRenamed ? Resource.StrRecognizedTransactionCCCharge : Resource.StrCreditCardCharge;
                case TxnType.MOCCCredit:
                    return bRenamed ? Resource.StrRecognizedTransactionCCCredit : Resource.StrCreditCardCredit;
                case TxnType.MICCPayment:
                    return bRenamed ? Resource.StrRecognizedTransactionCCPayment : Resource.StrCreditCardPayment;
                default:
                    return bRenamed ? Resource.StrRecognizedTransactionMoneyOut : Resource.StrExpense;
            }
        }

        /// <summary>Initializes the current pane, fills it with the selected transaction and shows it with its buttons.</summary>
        public void UpdateRightHandSide(bool bFill)
        {
            // The initializing flag stays set while the pane is built, and the finally block
            // clears it even if Initialize, Fill or Show throws.
            m_UICtrl.SetRHSInitilizing(true);
            try
            {
                // In swap mode the stored option is set to None here. SetCurrentRHSPanel has
                // already used it to choose this pane, so the next selection starts from the pane
                // chosen by transaction type.
                if (m_bSwapUI)
                    m_eOption = TransactionOption.None;
                m_CurrentRHSPane.Initialize();
                if (bFill)
                    m_CurrentRHSPane.Fill();
                string strPane = GetCurrentRHSPaneType();
                // The first-time and no-data panes have no transaction, so the accept button is
                // hidden for them.
                bool bTransaction = strPane != Resource.StrFirstTimePanel && strPane != Resource.StrNoDataToDisplay;
                bool bMatched = strPane == Resource.StrMatchedTransaction;
                if (m_CurrentRHSPane is RightHandSidePane pane)
                {
                    m_UICtrl.SetRightSideTitleLabelText(pane.GetTitle());
                    m_UICtrl.m_LabelRightSideTitle.Show();
                }
                // The matched pane gets the confirm text, the manual-match pane gets the add-match
                // text, and every other pane gets plain add.
                m_UICtrl.SetAcceptAdd2QBButtonText(bMatched ? Resource.StrBtnTxtConfirmThisMatch : strPane == Resource.StrManualMatch ? Resource.StrBtnTxtAddMatchToQB : Resource.StrBtnTxtAddToQB);
                m_UICtrl.m_BtnAcceptAddToQB.Visible = bTransaction;
                m_UICtrl.m_BtnNotAMatch.Visible = bMatched;
                // The finish-later button reads Done once the list is empty.
                m_UICtrl.m_BtnFinishLater.Text = m_UICtrl.IsLHSEmpty() ? Resource.StrBtnTxtDone : Resource.StrBtnTxtFinishLater;
                // The options are drawn before the pane is shown, so the pane and its option list
                // appear together.
                DisplayShowOptions();
                m_CurrentRHSPane.Show();
                m_UICtrl.MoveRHSButtons();
                // What the window fills in after the pane shows (the payee's accounts) is not the user's change: the
                // starting point of the pane is taken again once that is done.
                if (m_UICtrl.IsHandleCreated)
                    m_UICtrl.BeginInvoke(new Action(m_UICtrl.SetInitialAndCurrentTransactionInfo));
            }
            finally
            {
                m_UICtrl.SetRHSInitilizing(false);
            }
        }

        public void ShowRightHandSide() { m_CurrentRHSPane.Show(); }
        public void SetSwapUI(bool bSwapUI) { m_bSwapUI = bSwapUI; }

        /// <summary>Moves to the pane of the option the user chose.</summary>
        public void SwapUI()
        {
            // Order matters: the option is read from the pane that is still current, the pane is
            // chosen from that option, and then it is rebuilt, filled and snapshotted.
            m_eOption = m_CurrentRHSPane.GetCurrentOptionSelection();
            SetCurrentRHSPanel();
            UpdateRightHandSide(true);
            m_UICtrl.SetInitialAndCurrentTransactionInfo();
        }

        public void ResetRHSToInitialData()
        {
            // Clears the pane and fills it again from the selected transaction, then takes the
            // starting point again so the refilled values are the new baseline.
            m_CurrentRHSPane.Clear();
            m_CurrentRHSPane.Fill();
            m_UICtrl.SetInitialAndCurrentTransactionInfo();
        }

        public TransactionInfo GetTransactionInfo()
        {
            // Gathers the selected row's ID, payee, long (renamed) name and memo, and builds the
            // current pane's transaction from them.
            return GetCurrentRHSTransactionInfo(m_UICtrl.GetLHSSelectedItemID(), m_UICtrl.GetLHSSelectedItemPayee(), m_UICtrl.GetLHSSelectedItemQBLongName(), m_UICtrl.GetLHSSelectedItemMemo());
        }

        public TransactionInfo GetCurrentRHSTransactionInfo(string strOLBTxnID, string strPayee, string strRenamedPayee, string strMemo)
        {
            BankTransactionInfo bank = new BankTransactionInfo
            {
                strOLBTxnID = strOLBTxnID,
                strDownloadedTransactionPayee = strPayee,
                strDownloadedTransactionRenamedPayee = strRenamedPayee,
                strDownloadedTransactionMemo = strMemo,
            };
            // Panes that do not implement ITransaction pass null here, together with their type
            // name.
            return TransactionInfo.FromTransaction(m_CurrentRHSPane as ITransaction, GetCurrentRHSPaneType(), bank);
        }

        public void SetRHSGridRowActiveState(string strActive)
        {
            string[] strArray = new string[] { strActive };
            m_ProxyQBOLB.SetRHSGridRowActiveState(ref strArray);
        }

        #endregion

        #region Other options

        /// <summary>Shows the option buttons of the current pane when the options are shown; the link toggles them.</summary>
        public void DisplayShowOptions()
        {
            RightHandSidePane pane = m_CurrentRHSPane as RightHandSidePane;
            // Non-RightHandSidePane panes and the matched pane get no options, as an empty array.
            TransactionOption[] options = pane == null || pane is MatchedTransactionUI ? new TransactionOption[0] : pane.GetOptions();
            // The link shows only with two or more options, because a single option leaves nothing
            // to choose.
            m_UICtrl.m_LinkShowOptions.Visible = options.Length > 1;
            m_UICtrl.m_LinkShowOptions.Text = m_bShowOptions ? UIData.strShowOptionsHideMsg : UIData.strShowOptionsShowMsg;
            m_UICtrl.m_ctrlTransactionOptions.Visible = m_bShowOptions && options.Length > 1;
            string[] strLabels = Array.ConvertAll(options, GetOptionLabel);
            m_UICtrl.m_ctrlTransactionOptions.SetOptions(strLabels);
            // The selection is 1-based. With options [Expense, PayABill, ManualMatch] and PayABill
            // stored, IndexOf gives 1 and the selection is 2. An option not in the list gives −1,
            // then 0, and falls back to the first entry.
            int nSelection = Array.IndexOf(options, m_eOption) + 1;
            // The flag is saved and restored instead of cleared, so SetSelection is not taken as a
            // user pick. A call from inside UpdateRightHandSide also keeps the flag set there.
            bool bInitializing = m_UICtrl.IsRHSInitializing();
            m_UICtrl.SetRHSInitilizing(true);
            m_UICtrl.m_ctrlTransactionOptions.SetSelection(nSelection > 0 ? nSelection : 1);
            m_UICtrl.SetRHSInitilizing(bInitializing);
        }

        /// <summary>
        /// Any option not listed, including None, gets the generic new-transaction label.
        /// </summary>
        private static string GetOptionLabel(TransactionOption eOption)
        {
            switch (eOption)
            {
                case TransactionOption.CreateADeposit: return "Add as a new deposit";
                case TransactionOption.PayABill: return "Pay an existing bill";
                case TransactionOption.ManualMatch: return "Match to an existing transaction";
                default: return "Add as a new transaction";
            }
        }

        public void ToggleTransactionOptions()
        {
            m_bShowOptions = !m_bShowOptions;
            DisplayShowOptions();
        }

        public void SetOptionsToShown() { m_bShowOptions = true; DisplayShowOptions(); }
        public void SetOptionsToHidden() { m_bShowOptions = false; DisplayShowOptions(); }
        /// <summary>
        /// The default state means the options are hidden and no option was chosen.
        /// </summary>
        public bool IsRHSShowOptionsInDefaultState() { return !m_bShowOptions && m_eOption == TransactionOption.None; }

        /// <summary>
        /// Sets the state and the selection directly, without redrawing through DisplayShowOptions.
        /// </summary>
        public void SetRHSShowOptionsState(bool bShow, int nCurrentSelection)
        {
            m_bShowOptions = bShow;
            m_UICtrl.m_ctrlTransactionOptions.SetSelection(nCurrentSelection);
        }

        /// <summary>
        /// Clears only the chosen option. Whether the options list is shown is left as it is.
        /// </summary>
        public void SetRHSShowOptionsStateToDefaultState() { m_eOption = TransactionOption.None; }
        public TransactionOption GetMainFormCurrentOptionSelection() { return m_CurrentRHSPane.GetCurrentOptionSelection(); }

        #endregion

        #region Manual match

        public void ManualMatchGridSelectionChanged()
        {
            ManualMatchUI pane = m_CurrentRHSPane as ManualMatchUI;
            // Only the manual-match pane colors the amounts. For any other pane the grid event is
            // ignored.
            if (pane != null)
                m_UICtrl.SetManualMatchAmountsColor(pane.IsAmountMismatch());
        }

        public void ManualMatchShowAllCheckBoxChanged() { (m_CurrentRHSPane as ManualMatchUI)?.ApplyFilter(); }
        public void ManualMatchThirtyDayCheckBoxChanged() { (m_CurrentRHSPane as ManualMatchUI)?.ApplyFilter(); }

        #endregion

        #region Actions

        /// <summary>
        /// The accept button: confirms the match, or checks and sends the new transaction; the transaction the host
        /// took leaves the list and the next one is shown.
        /// </summary>
        public void HandleAcceptOrAdd()
        {
            // The pane is captured once, so validation and save use the same pane even if the
            // selection handlers swap it.
            IRightHandSideUI pane = m_CurrentRHSPane;
            string strID = m_UICtrl.GetLHSSelectedItemID();
            // Returns silently when there is no selected ID or a validation fails. The pane's own
            // check runs first, and the window's check runs only if the pane's passes.
            if (string.IsNullOrEmpty(strID) || !pane.ValidationBeforeSave() || !m_UICtrl.ValidateTransactionInfo())
                return;
            // The renaming data pairs the downloaded payee and memo with the name the pane holds.
            // That name is null for panes without ITransaction.
            RenamingRulesData renamingRulesData = new RenamingRulesData(m_UICtrl.GetLHSSelectedItemPayee(), (pane as ITransaction)?.GetName(), m_UICtrl.GetLHSSelectedItemMemo());
            if (!pane.Save(strID, renamingRulesData))
                return;
            // The transaction leaves the list only after Save succeeds.
            RemoveTransactions(new[] { strID });
        }

        public void UnMatch(string strOLBTxnID)
        {
            string[] strArray = new string[] { strOLBTxnID };
            // On failure slot 0 holds the host's message. On success the row stays in the list
            // with its status set to unmatched and is refreshed in place.
            if (!m_ProxyQBOLB.UnMatch(ref strArray))
            {
                MessageBox.Show(strArray[0], Resource.StrConfirmMatchError);
                return;
            }
            m_DataProvider.SetOLBTransactionStatus(strOLBTxnID, UIData.strStatusTypeUnmatched);
            m_UICtrl.RefreshLHSAfterChange(strOLBTxnID);
        }

        /// <summary>Asks the host to delete downloaded transactions; the ones deleted leave the list.</summary>
        public bool DeleteDownloadedTransactions(ICollection<string> ids)
        {
            // All IDs go to the host in one XML document. If the call fails, no ID is removed.
            string[] strArray = new string[] { GetOLBIDsXML(ids) };
            if (!m_ProxyQBOLB.DeleteQBTransactions(ref strArray))
            {
                MessageBox.Show(strArray[0], Resource.StrPermissionError);
                return false;
            }
            RemoveTransactions(ids);
            return true;
        }

        /// <summary>Add multiple: creates the new transactions and confirms the matches the user picked.</summary>
        public bool AddMultiple(string strCreateXML, ICollection<string> createdIDs, ICollection<string> matchedIDs)
        {
            // Creates run before matches. A failed create stops before any match is sent. A failed
            // match returns false after the created IDs were already removed.
            if (createdIDs.Count > 0)
            {
                string[] strArray = new string[] { strCreateXML };
                if (!m_ProxyQBOLB.CreateMultipleTransactionsAddMultiple(ref strArray))
                {
                    MessageBox.Show(strArray[0], Resource.StrCreateTransactionError);
                    return false;
                }
                RemoveTransactions(createdIDs);
            }
            if (matchedIDs.Count > 0)
            {
                string[] strArray = new string[] { GetOLBIDsXML(matchedIDs) };
                if (!m_ProxyQBOLB.AcceptMultipleMatches(ref strArray))
                {
                    MessageBox.Show(strArray[0], Resource.StrConfirmMatchError);
                    return false;
                }
                RemoveTransactions(matchedIDs);
            }
            return true;
        }

        /// <summary>
        /// Wraps each ID, XML-encoded, in begin/end ID tags inside begin/end OLB data tags, between
        /// one header and one footer. An empty collection gives only the header and the footer.
        /// </summary>
        private static string GetOLBIDsXML(IEnumerable<string> ids)
        {
            OLBIDsXMLTags tags = new OLBIDsXMLTags();
            System.Text.StringBuilder sb = new System.Text.StringBuilder(tags.GetHeaderTag());
            foreach (string strID in ids)
                sb.Append(tags.GetBeginOLBDataTag()).Append(tags.GetBeginIDTag()).Append(OLBUIUtility.SpecialXMLencode(strID)).Append(tags.GetEndIDTag()).Append(tags.GetEndOLBDataTag());
            return sb.Append(tags.GetFooterTag()).ToString();
        }

        private void RemoveTransactions(IEnumerable<string> ids)
        {
            // The processing flag is set before the rows go, so the list refresh that follows is
            // not handled as a user selection.
            m_UICtrl.SetProcessing(true);
            m_DataProvider.RemoveOLBTransactions(ids);
            m_UICtrl.RefreshLHSAfterChange(null);
        }

        public string GetMessageToDisplayForFinishLater()
        {
            // A new FinishLater is made on each call, so no state carries over between calls.
            return new FinishLater().GetMessageToDisplay(m_DataProvider);
        }

        /// <summary>Finish later: confirms every matched transaction and saves every renamed one that has an account.</summary>
        public void HandleFinishLater()
        {
            FinishLater finishLater = new FinishLater();
            // An empty string from FinishLater means nothing to confirm, and the host is not
            // called. A failed confirm only shows its message; the renamed step still runs, and
            // nothing is removed from the list here.
            string[] strMatched = new string[] { finishLater.ProcessMatchedTransactions(m_DataProvider, null) };
            if (!string.IsNullOrEmpty(strMatched[0]) && !m_ProxyQBOLB.AcceptMultipleMatches(ref strMatched))
                MessageBox.Show(strMatched[0], Resource.StrConfirmMatchError);
            string[] strRenamed = new string[] { finishLater.ProcessPrefilledTransactions(this, m_DataProvider, null, GetQBAccountType()) };
            if (!string.IsNullOrEmpty(strRenamed[0]) && !m_ProxyQBOLB.CreateMultipleTransactions(ref strRenamed))
                MessageBox.Show(strRenamed[0], Resource.StrCreateTransactionError);
        }

        public void DoCloseQBFormPelsaLin() { m_UICtrl.DoClosePelsaLinAfterCurrentMessage(); }

        public void OnClosing(object sender, EventArgs e) { m_ProxyQBOLB.OnClosing(); }

        /// <summary>
        /// True when there is a first row to select.
        /// </summary>
        public bool SelectFirstRow() { return !m_UICtrl.IsLHSEmpty(); }

        public void RunAddMultipleUI() { m_ProxyQBOLB.RunAddMultipleUI(); }
        public void RunAliasMgmtUI() { m_ProxyQBOLB.RunAliasMgmtUI(); }
        public void OpenQBTutorial() { m_ProxyQBOLB.OpenQBTutorial(); }
        public void ShowOLBModePreference() { m_ProxyQBOLB.ShowOLBModePreference(); }

        public void OpenBankContactInfo()
        {
            // The bank ID comes from the host, or is an empty string on failure, and is passed on
            // as the contact-info input.
            string[] strArray = new string[] { AskHost(m_ProxyQBOLB.GetBankID, string.Empty) };
            m_ProxyQBOLB.OpenQBContactInfo(ref strArray);
        }

        /// <summary>
        /// Help is opened for the current pane's type name.
        /// </summary>
        public void HandleHelp() { SendCommand("OpenHelp", GetCurrentRHSPaneType()); }

        /// <summary>Opens the host's own form for the transaction, filled with what the pane holds.</summary>
        public void LaunchPrefilledQBForm()
        {
            // Panes without a transaction, such as the first-time and no-data panels, do nothing
            // here.
            ITransaction transaction = m_CurrentRHSPane as ITransaction;
            if (transaction == null)
                return;
            TransactionCreator creator = new TransactionCreator();
            // Builds XML holding this one transaction under the selected row's ID.
            creator.AddTransaction(transaction, m_UICtrl.GetLHSSelectedItemID(), null);
            SendCommand("LaunchPrefilledQBForm", creator.CreateXMLTransactionString());
        }

        /// <summary>
        /// bool.ToString gives "True" or "False" as the command data.
        /// </summary>
        public void SetCutMenuItemEnabledState(bool bEnabled) { SendCommand("SetCutMenuItemEnabledState", bEnabled.ToString()); }
        public void SetCopyMenuItemEnabledState(bool bEnabled) { SendCommand("SetCopyMenuItemEnabledState", bEnabled.ToString()); }
        public void SetPasteMenuItemEnabledState(bool bEnabled) { SendCommand("SetPasteMenuItemEnabledState", bEnabled.ToString()); }

        /// <summary>
        /// Static and fire-and-forget: null data is sent as an empty string, and whatever the host
        /// returns in slot 0 is ignored.
        /// </summary>
        private static void SendCommand(string strCommand, string strData)
        {
            string[] strArray = new string[] { strData ?? string.Empty };
            ProxyQBOLB.ExecuteQBCommand(strCommand, ref strArray);
        }

        #endregion
    }
}
