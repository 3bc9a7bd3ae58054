/*
 * Everything here belongs to the downloaded-transactions user control. The constructor wires the
 * child panes' combo boxes and grids to handlers on this control, and those handlers manage keys,
 * preferences and adding new names. Three show flags (unmatched, matched, prefilled) set the row
 * filter of the left-hand list. SetFilteredTable reads those flags and passes the filter to the
 * list. SetFilteredView and RestoreView both wrap that step in m_bProcessingExternal and then
 * refresh the grid state or the link texts and counts. AddNewQBNameForCCPayment creates a new name
 * through the master controller, reloads names and accounts, then puts the new name in the combo
 * box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using OLBUICustomControlLibrary;

namespace PelsaLin
{
    public partial class UICtrl_PelsaLin : System.Windows.Forms.UserControl
    {
        private int m_MaxControlsInList = 25; //Maximum records to show in the List View

        private CurrentGridForTabbing m_bCurrentTabbingGrid = CurrentGridForTabbing.None;

        private string m_strSimpleViewPayeeName = string.Empty;
        private bool m_bProcessing = true;

        private string m_strLHSLastSelectedItemIDBeforeRefresh = "";
        private string m_strLHSNextItemID = "";
        private string m_strCurrentRHSPaneType = "";

        public void DoShowMatchedTransactions()
        {
            // The flag must be set before SetFilteredView runs, because SetFilteredTable reads it
            // to build the list filter. The link then offers the opposite action; the ampersand
            // marks the mnemonic character, not visible text.
            m_bShowMatchedStatus = true;

            SetFilteredView();

            m_LinkShowMatched.Text = "H&ide";
        }

        public void DoHideMatchedTransactions()
        {
            // Same order as DoShowMatchedTransactions: clear the flag, rebuild the filter, then
            // relabel the link so it offers to show the matched rows again.
            m_bShowMatchedStatus = false;

            SetFilteredView();

            m_LinkShowMatched.Text = "Show";
        }//end method DoHideMatchedTransactions

        //  Methods Start

        private void SetFilteredView()
        {
            // The left-hand grid state is saved before the filter changes which rows exist, and
            // restored at the end by the method made for show/hide changes.
            SaveLHSGridState();
            // m_bProcessingExternal is true only while the filter is applied, and is cleared
            // before the grid state is restored.
            m_bProcessingExternal = true;

            //Enable/Disable the Show/Hide first and then update the records.
            SetFilteredTable();

            m_bProcessingExternal = false;

            RestoreLHSGridStateWhenHandlingShowHideMatchedOrPrefilledTransactions();
        } //end method SetFilteredView

        //  This method gets the count of Matched transactions and AutoFilled transactions and sets the
        //  number in the UI.
        private void SetMatchedPreFillUnMatchedNumbers()
        {
            string strNum;
            //Get the count of Matched and AutoFilled transations
            int iNum;
            // Running total of all three status counts, shown in the total label at the end. For
            // example, 3 matched, 2 auto-filled and 5 unmatched give a total of 10.
            int iNumberOfTransRecord = 0;
            iNum = m_DataProvider.GetMatchedCount();
            iNumberOfTransRecord += iNum;
            strNum = iNum.ToString();
            m_LabelNumberMatched.Text = strNum;
            // A status with no rows has nothing to show or hide, so its Show/Hide link is hidden.
            // The unmatched count has no link at all.
            if (iNum == 0)
            {
                m_LinkShowMatched.Visible = false;
            }
            else
            {
                m_LinkShowMatched.Visible = true;
            }

            // The auto-filled count goes in the "renamed" label and drives the renamed link,
            // matching the 'Renamed' status used in SetFilteredTable.
            iNum = m_DataProvider.GetAutoFilledCount();
            iNumberOfTransRecord += iNum;
            strNum = iNum.ToString();
            m_LabelNumberRenamed.Text = strNum;
            if (iNum == 0)
            {
                m_LinkShowRenamed.Visible = false;
            }
            else
            {
                m_LinkShowRenamed.Visible = true;
            }
            iNum = m_DataProvider.GetUnmatchedCount();
            iNumberOfTransRecord += iNum;
            strNum = iNum.ToString();
            m_LabelNumberUnMatched.Text = strNum;
            // The total is the sum of the three counts read above, so any status outside those
            // three is not included.
            m_LabelTotalDownloadedTranscationsCount.Text = iNumberOfTransRecord.ToString();
        } // end method SetMatchedPreFillUnmatchedNumber

        /// <summary>
        /// Unlike SetFilteredView, this method does not save or restore the left-hand grid state.
        /// Instead it takes both flags from the caller, then refreshes the link texts and the
        /// counts after the filter is applied.
        /// </summary>
        public void RestoreView(bool bShowMatchedStatus, bool bShowPrefillStatus)
        {
            m_bShowMatchedStatus = bShowMatchedStatus;
            m_bShowPrefillStatus = bShowPrefillStatus;

            m_bProcessingExternal = true;
            SetFilteredTable();
            m_bProcessingExternal = false;
            // The link texts are set from the flags just assigned, so the labels match the filter
            // even when the flags changed without DoShow/DoHide being called.
            SetShowButtonsInUI();
            SetMatchedPreFillUnMatchedNumbers();
        } //end method RestoreView

        /// <summary>
        /// Each link says "Hide" while its rows are shown and "Show" while they are hidden, so the
        /// text always offers the opposite of the current flag.
        /// </summary>
        private void SetShowButtonsInUI()
        {
            //   Change the text displayed in the button.
            if (m_bShowPrefillStatus)
            {
                m_LinkShowRenamed.Text = "H&ide";
            }
            else
            {
                m_LinkShowRenamed.Text = "Show";
            }


            if (m_bShowMatchedStatus)
            {
                m_LinkShowMatched.Text = "H&ide";
            }
            else
            {
                m_LinkShowMatched.Text = "Show";
            }
        } //end method SetShowButtonsInUI

        //This method set the necessary filter to the RecordSet that is going to be
        //shown in the Left Hand List.
        private void SetFilteredTable()
        {
            //set a RowFilter in the data view according to the show button settings.
            //the filter sets the records to show in the LHS DataGridView.
            string strFilter = "";
            // Each branch requires m_bShowUnmatchedStatus. If it is false, no branch matches and
            // strFilter stays empty, the same value passed when every status is shown. Unmatched
            // rows are part of every non-empty filter.
            if (m_bShowUnmatchedStatus && !m_bShowMatchedStatus && !m_bShowPrefillStatus)
            {
                // Only unmatched rows: matched and prefilled are both hidden.
                strFilter = "Status = 'UnMatched'";
            }
            else
            if (m_bShowUnmatchedStatus && m_bShowMatchedStatus && !m_bShowPrefillStatus)
            {
                strFilter = " Status = 'Matched' OR Status = 'UnMatched' ";
            }
            else
            if (m_bShowUnmatchedStatus && !m_bShowMatchedStatus && m_bShowPrefillStatus)
            {
                // Prefilled rows carry the status value 'Renamed', so showing prefilled adds that
                // status to the filter.
                strFilter = "Status='UnMatched' OR Status='Renamed'";
            }
            else
            if (m_bShowUnmatchedStatus && m_bShowMatchedStatus && m_bShowPrefillStatus)
            {
                // With all three flags on, no filter is needed, so an empty string is passed to
                // clear it.
                strFilter = "";
            }
            m_ctrlDownloadedTransactions.SetFilter(strFilter);
        } //end method SetFilteredTable()

        public void SetButtonText()
        {
            // Button 1 is given its text and made visible. Button 2 only gets its text here, and
            // its visibility is left as it was.
            m_ctrlDownloadedTransactions.SetButton1Text(Resource.StrBtnTxtAddMultiple);
            m_ctrlDownloadedTransactions.SetButton1Display(true);
            m_ctrlDownloadedTransactions.SetButton2Text(Resource.StrBtnTxtDelete);
        }

        /// <summary>
        /// The chained constructor runs first, so m_bIsWpf is set only after all wiring and setup.
        /// Any code run inside that constructor sees the field's default value.
        /// </summary>
        public UICtrl_PelsaLin(UIMasterContorller uiMasterController, bool _is_wpf)
            : this(uiMasterController)
        {
            m_bIsWpf = _is_wpf;
        }

        public UICtrl_PelsaLin(UIMasterContorller uiMasterController)
        {
            m_MasterController = uiMasterController;
            // InitializeComponent creates the child controls, so it must run before any of the
            // subscriptions below reach into them.
            InitializeComponent();

            // Callbacks from the simple-transaction pane are routed to handlers on this control
            // for vendor changes, tabbing out of the payee field and clearing a payee.
            m_ctrlSimpleTransaction.m_FunHandlePossibleOpenBillsForChangedVendor += new SimpleTransaction.D_HandlePossibleOpenBillsForChangedVendor(HandlePossibleOpenBillsForChangedVendor);
            m_ctrlSimpleTransaction.m_FunTabToNextControl += new SimpleTransaction.D_TabToNextControl(TabToNextControlFromSimpleTransactionPayeeField);
            m_ctrlSimpleTransaction.m_FunClearPreviouslySelectedPayee += new SimpleTransaction.D_ClearPreviouslySelectedPayee(ClearPreviouslySelectedSimpleTransactionPayee);
            m_FunTabToNextControl += new D_TabToNextControl(DoTabToNextControlFromSimpleTransactionPayeeField);

            // The left-hand list reports the start and end of its updates to this control through
            // these two handlers.
            m_ctrlDownloadedTransactions.m_FuncUpdateCompleted += new OLBFIDataTable.UpdateCompletedDataHandler(OnLHSGridUpdateCompleted);
            m_ctrlDownloadedTransactions.m_FuncUpdateStarted += new OLBFIDataTable.UpdateStartDataHandler(OnLHSGridUpdateStarted);

            // Closing work is handed to the master controller when this control's window handle is
            // destroyed.
            this.HandleDestroyed += new EventHandler(m_MasterController.OnClosing);

            m_ctrlSimpleTransaction.GetTopIndexDelegate += new SimpleTransaction.D_GetTopIndex(GetTopIndex);
            m_FuncSetAccountDataViewAndDisplay += new D_SetAccountDataViewAndDisplay(SetAccountDataViewAndDisplay);
            m_DoResetSimpleTxnGridCellToZeroZero += new D_DoResetSimpleTxnGridCellToZeroZero(ResetSimpleTxnGridCellToZeroZero);
            m_DoResetDepositListGridCellToZeroZero += new D_DoResetDepositGridCellToZeroZero(ResetDepositListGridCellToZeroZero);
            m_DoBillPaymentGridMouseClicked += new D_DoBillPaymentGridMouseClicked(DoBillPaymentGridMouseClicked);
            m_FuncResetStopAddNew += new D_ResetStopAddNew(ResetStopAddNew);
            m_FuncDisplayOpenBillsMessage += new D_DisplayOpenBillsMessage(DisplayOpenBillsMessage);

            // The data provider is fetched only after the delegates are wired. It must be set
            // before any handler that uses m_DataProvider can run, such as the add-new flows.
            m_DataProvider = m_MasterController.GetDataProvider();
            m_InitializingRightHandSide = false;
            m_bFirstTimeOLBDataTableInitializing = true;
            m_bFirstTimeFILogoInitializing = true;

            // The palette links, combo box delegates and preference callbacks are attached here,
            // after InitializeComponent has created those controls.
            SetupVerticalToolsPalette();
            InitializeMapCtrlLists();
            SetComboBoxDelegates();
            SetDelegateGetPreference();

            this.Enabled = true;

            // These delegates are assigned with "=" and replace any earlier value, while the ones
            // above and m_FuncDoHandleAcceptOrAdd use "+=" and add to the invocation list.
            m_FuncDoClosePelsaLin = new D_DoClosePelsaLin(CloseQBFormPelsaLin);
            m_FuncDoSelectFirstControl = new D_DoSelectFirstControl(SetFocusToFirstControl);
            m_FuncDoHandleAcceptOrAdd += new m_DHandleAcceptOrAdd(DoHandleAcceptOrAdd);
            m_FuncShowOLBModePreference = new D_ShowOLBModePreference(ShowOLBModePreference);

            // A new proxy object is created for each control instance, as the last step of
            // construction.
            m_ProxyQBOLB = new ProxyQBOLB();
        }

        public void SetupVerticalToolsPalette()
        {
            // Each palette link click is routed to its handler on this control.
            m_ctrlGeneralLinks.AliasMgmntClicked += new VerticalPalette.AliasMgmntClickedHandler(AliasMgmntClicked);
            m_ctrlGeneralLinks.ContactInfoClicked += new VerticalPalette.ContactInfoClickedHandler(ContactInfoClicked);
            m_ctrlGeneralLinks.TutorialClicked += new VerticalPalette.TutorialClickedHandler(TutorialClicked);
        }

        public void SetDelegateGetPreference()
        {
            // Every combo box and grid in the right-hand panes gets the same GetPreference
            // callback, so they all read user preferences through this control.
            m_ctrlCCPaymentTransaction.m_ComboBoxQBAccount.SetDelegateGetPreference(new D_GetPreference(GetPreference));
            m_ctrlCCPaymentTransaction.m_ComboBoxQBName.SetDelegateGetPreference(new D_GetPreference(GetPreference));
            ((DataGridViewCustomSort)m_ctrlDeposit.m_DataGridViewDepositList).SetDelegateGetPreference(new D_GetPreference(GetPreference));
            m_ctrlBillPaymentTable.m_ComboBoxQBNames.SetDelegateGetPreference(new D_GetPreference(GetPreference));
            m_ctrlBillPaymentTable.m_ComboBoxQBAccounts.SetDelegateGetPreference(new D_GetPreference(GetPreference));
            ((DataGridViewCustomSort)m_ctrlBillPaymentTable.m_DataGridView).SetDelegateGetPreference(new D_GetPreference(GetPreference));
            m_ctrlSimpleTransaction.m_ComboBoxAccounts.SetDelegateGetPreference(new D_GetPreference(GetPreference));
            m_ctrlSimpleTransaction.m_ComboBoxQBNames.SetDelegateGetPreference(new D_GetPreference(GetPreference));
            ((DataGridViewCustomSort)m_ctrlSimpleTransaction.m_DataGridViewExpenses).SetDelegateGetPreference(new D_GetPreference(GetPreference));
            m_ctrlDownloadedTransactions.m_DataGridView.SetDelegateGetPreference(new D_GetPreference(GetPreference));
        }

        /// <summary>
        /// All handlers for the child panes are attached in one place: key-ignore callbacks, text
        /// selection and paste focus callbacks for the grids, and add-new handlers. Each add-new
        /// handler is tagged with a ComboBoxUserData naming its workflow.
        /// </summary>
        public void SetComboBoxDelegates()
        {
            // Credit card payment
            m_ctrlCCPaymentTransaction.m_ComboBoxQBAccount.SetDelegateSetIgnoreKey(new ComboBoxQB.D_SetIgnoreKey(SetIgnoreKeyHandling));
            m_ctrlCCPaymentTransaction.m_ComboBoxQBName.SetDelegateSetIgnoreKey(new ComboBoxQB.D_SetIgnoreKey(SetIgnoreKeyHandling));

            // Deposit list
            m_ctrlDeposit.m_DataGridViewDepositList.SetDelegateSetIgnoreKey(new ComboBoxQB.D_SetIgnoreKey(SetIgnoreKeyHandling));
            // The three grids share the same selection and paste enter/leave handlers, so all
            // text-selection tracking goes through OnTextSelected and OnTextUnSelected.
            m_ctrlDeposit.m_DataGridViewDepositList.TextSelectedHandler = new TextSelectedHandler(OnTextSelected);
            m_ctrlDeposit.m_DataGridViewDepositList.TextUnSelectedHandler = new TextUnSelectedHandler(OnTextUnSelected);
            m_ctrlDeposit.m_DataGridViewDepositList.PastableComponentEnterHandler = new PastableComponentEnterHandler(OnPastableComponentEnter);
            m_ctrlDeposit.m_DataGridViewDepositList.PastableComponentLeaveHandler = new PastableComponentLeaveHandler(OnPastableComponentLeave);

            // Bill payment
            m_ctrlBillPaymentTable.m_ComboBoxQBNames.SetDelegateSetIgnoreKey(new ComboBoxQB.D_SetIgnoreKey(SetIgnoreKeyHandling));
            m_ctrlBillPaymentTable.m_ComboBoxQBAccounts.SetDelegateSetIgnoreKey(new ComboBoxQB.D_SetIgnoreKey(SetIgnoreKeyHandling));
            m_ctrlBillPaymentTable.m_DataGridView.TextSelectedHandler = new TextSelectedHandler(OnTextSelected);
            m_ctrlBillPaymentTable.m_DataGridView.TextUnSelectedHandler = new TextUnSelectedHandler(OnTextUnSelected);
            m_ctrlBillPaymentTable.m_DataGridView.PastableComponentEnterHandler = new PastableComponentEnterHandler(OnPastableComponentEnter);
            m_ctrlBillPaymentTable.m_DataGridView.PastableComponentLeaveHandler = new PastableComponentLeaveHandler(OnPastableComponentLeave);

            // Simple transaction
            m_ctrlSimpleTransaction.m_ComboBoxQBNames.SetDelegateSetEnterKeyPressed(new ComboBoxQB.D_SetEnterKeyPressed(SetEnterKeyPressedFromComboBox));
            m_ctrlSimpleTransaction.m_ComboBoxQBNames.SetDelegateSetPostponeHandlingSaveTransaction(new ComboBoxQB.D_SetPostponeHandlingSaveTransaction(SetPostponeSaveTransactionUntilAccountAssociationHandled));
            m_ctrlSimpleTransaction.m_ComboBoxQBNames.SetDelegateSetControlEnterKeyPressed(new ComboBoxQB.D_SetControlEnterKeyPressed(SetControlEnterKeyPressedFromComboBox));
            m_ctrlSimpleTransaction.m_ComboBoxQBNames.SetDelegateSetIgnoreKey(new ComboBoxQB.D_SetIgnoreKey(SetIgnoreKeyHandling));
            m_ctrlSimpleTransaction.m_ComboBoxAccounts.SetDelegateSetIgnoreKey(new ComboBoxQB.D_SetIgnoreKey(SetIgnoreKeyHandling));
            m_ctrlSimpleTransaction.m_DataGridViewExpenses.SetDelegateSetIgnoreKey(new ComboBoxQB.D_SetIgnoreKey(SetIgnoreKeyHandling));
            m_ctrlSimpleTransaction.m_DataGridViewExpenses.TextSelectedHandler = new TextSelectedHandler(OnTextSelected);
            m_ctrlSimpleTransaction.m_DataGridViewExpenses.TextUnSelectedHandler = new TextUnSelectedHandler(OnTextUnSelected);
            m_ctrlSimpleTransaction.m_DataGridViewExpenses.PastableComponentEnterHandler = new PastableComponentEnterHandler(OnPastableComponentEnter);
            m_ctrlSimpleTransaction.m_DataGridViewExpenses.PastableComponentLeaveHandler = new PastableComponentLeaveHandler(OnPastableComponentLeave);

            // Add new handlers
            ComboBoxUserData ccPaymentAccountData = new ComboBoxUserData();
            ccPaymentAccountData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.CCPaymentAccount);
            m_ctrlCCPaymentTransaction.m_ComboBoxQBAccount.SetAddNewHandler(new ComboBoxQB.D_AddNew(AddNewQBAccountForCCPayment), ccPaymentAccountData);
            m_ctrlCCPaymentTransaction.m_ComboBoxQBAccount.SetAddNewInProgressHandler(new ComboBoxQB.D_AddNewInProgress(SetStatusAddNewInProgress));

            ComboBoxUserData ccPaymentNameData = new ComboBoxUserData();
            ccPaymentNameData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.CCPaymentName);
            m_ctrlCCPaymentTransaction.m_ComboBoxQBName.SetAddNewHandler(new ComboBoxQB.D_AddNew(AddNewQBNameForCCPayment), ccPaymentNameData);
            m_ctrlCCPaymentTransaction.m_ComboBoxQBName.SetAddNewInProgressHandler(new ComboBoxQB.D_AddNewInProgress(SetStatusAddNewInProgress));

            ComboBoxUserData depositNameData = new ComboBoxUserData();
            depositNameData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.DepositName);
            // The deposit grid takes separate add-new handlers for names, accounts and classes,
            // but only one in-progress handler, set right after the name handler.
            m_ctrlDeposit.m_DataGridViewDepositList.SetAddNewQBNameHandler(new ComboBoxQB.D_AddNew(AddNewQBNameForDeposit), depositNameData);
            m_ctrlDeposit.m_DataGridViewDepositList.SetAddNewInProgressHandler(new ComboBoxQB.D_AddNewInProgress(SetStatusAddNewInProgress));

            ComboBoxUserData depositAccountData = new ComboBoxUserData();
            depositAccountData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.Account);
            m_ctrlDeposit.m_DataGridViewDepositList.SetAddNewQBAccountHandler(new ComboBoxQB.D_AddNew(AddNewQBAccountForDeposit), depositAccountData);

            ComboBoxUserData depositClassData = new ComboBoxUserData();
            depositClassData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.Class);
            m_ctrlDeposit.m_DataGridViewDepositList.SetAddNewQBClassHandler(new ComboBoxQB.D_AddNew(AddNewQBClassForDeposit), depositClassData);

            ComboBoxUserData billPaymentNameData = new ComboBoxUserData();
            billPaymentNameData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.BillPaymentName);
            m_ctrlBillPaymentTable.m_ComboBoxQBNames.SetAddNewHandler(new ComboBoxQB.D_AddNew(AddNewQBNameForBillPayment), billPaymentNameData);
            m_ctrlBillPaymentTable.m_ComboBoxQBNames.SetAddNewInProgressHandler(new ComboBoxQB.D_AddNewInProgress(SetStatusAddNewInProgress));

            ComboBoxUserData billPaymentAccountData = new ComboBoxUserData();
            billPaymentAccountData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.BillPaymentAccount);
            m_ctrlBillPaymentTable.m_ComboBoxQBAccounts.SetAddNewHandler(new ComboBoxQB.D_AddNew(AddNewQBAccountForBillPayment), billPaymentAccountData);
            m_ctrlBillPaymentTable.m_ComboBoxQBAccounts.SetAddNewInProgressHandler(new ComboBoxQB.D_AddNewInProgress(SetStatusAddNewInProgress));

            ComboBoxUserData simpleTransactionNameData = new ComboBoxUserData();
            simpleTransactionNameData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.SimpleTransactionName);
            // The names combo and the expenses grid's name column both call
            // AddNewQBNameForSimpleTransaction, and are told apart only by their workflow types.
            m_ctrlSimpleTransaction.m_ComboBoxQBNames.SetAddNewHandler(new ComboBoxQB.D_AddNew(AddNewQBNameForSimpleTransaction), simpleTransactionNameData);
            m_ctrlSimpleTransaction.m_ComboBoxQBNames.SetAddNewInProgressHandler(new ComboBoxQB.D_AddNewInProgress(SetStatusAddNewInProgress));

            ComboBoxUserData simpleTransactionAccountData = new ComboBoxUserData();
            simpleTransactionAccountData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.Account);
            m_ctrlSimpleTransaction.m_ComboBoxAccounts.SetAddNewHandler(new ComboBoxQB.D_AddNew(AddNewQBAccountForSimpleTransaction), simpleTransactionAccountData);
            m_ctrlSimpleTransaction.m_ComboBoxAccounts.SetAddNewInProgressHandler(new ComboBoxQB.D_AddNewInProgress(SetStatusAddNewInProgress));

            ComboBoxUserData expensesNameData = new ComboBoxUserData();
            expensesNameData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.SimpleTransactionGridName);
            m_ctrlSimpleTransaction.m_DataGridViewExpenses.SetAddNewQBNameHandler(new ComboBoxQB.D_AddNew(AddNewQBNameForSimpleTransaction), expensesNameData);
            m_ctrlSimpleTransaction.m_DataGridViewExpenses.SetAddNewInProgressHandler(new ComboBoxQB.D_AddNewInProgress(SetStatusAddNewInProgress));

            ComboBoxUserData expensesAccountData = new ComboBoxUserData();
            expensesAccountData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.SimpleTransactionGridAccount);
            m_ctrlSimpleTransaction.m_DataGridViewExpenses.SetAddNewQBAccountHandler(new ComboBoxQB.D_AddNew(AddNewQBAccountForSimpleTransaction), expensesAccountData);

            ComboBoxUserData expensesClassData = new ComboBoxUserData();
            expensesClassData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.Class);
            m_ctrlSimpleTransaction.m_DataGridViewExpenses.SetAddNewQBClassHandler(new ComboBoxQB.D_AddNew(AddNewQBClassForSimpleTransaction), expensesClassData);
        }

        /// <summary>
        /// Only Return and Escape set a flag. Other keys are ignored, and no flag is ever cleared
        /// here.
        /// </summary>
        public void SetIgnoreKeyHandling(Keys key)
        {
            if (key == Keys.Return)
            {
                m_bIgnoreEnterKey = true;
            }
            else if (key == Keys.Escape)
            {
                m_bIgnoreEscapeKey = true;
            }
        }

        #region AddNewTransactionHandler
        /// <summary>
        /// Add new name handler
        /// </summary>
        /// <param name="ctrl"></param>
        public void AddNewQBNameForCCPayment(ComboBoxQB ctrl)
        {
            // Re-entry guard. A second call made while an add-new is already running returns at
            // once. Every exit path below clears the flag, and the catch block also clears it
            // before rethrowing.
            if (m_bAddNewForAddMultipleEntered)
                return;

            m_bAddNewForAddMultipleEntered = true;

            string strInitialEditText;
            string strAllUpperCased;
            string strSelectedName;
            try
            {
                // If preparing the new name or the master controller's add fails, the guard is
                // cleared and the exception goes back to the caller.
                string strNewName = PrepareForAddNew(ctrl, out strInitialEditText, out strAllUpperCased);

                strSelectedName = m_MasterController.AddNewQBName(strNewName);
            }
            catch
            {
                m_bAddNewForAddMultipleEntered = false;
                throw;
            }

            // A non-empty result means a name was created or selected; an empty one is handled by
            // restoring the original text.
            if (!string.IsNullOrEmpty(strSelectedName))
            {
                try
                {
                    // Must refresh before getting the name list. //
                    m_DataProvider.ReadQBNames();
                    // After each refresh step, a non-printable-character detection stops the flow.
                    // The guard is cleared, but focus is not returned to the grid.
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    // Account bindings are refreshed too, so the account list stays current after
                    // a name is added.
                    m_DataProvider.RefreshQBAccountsDataBinding();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    // temp save account
                    string strTempAccount = m_ctrlCCPaymentTransaction.Account;

                    // Refresh control. //
                    OLBUIUtility.InitializeComboBox((DataView)m_DataProvider.GetQBPayeesDataBinding().DataSource, ctrl);

                    m_MasterController.DoRefreshDataBindingsAfterAddNew();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }

                    // An open Add Multiple control also gets the refreshed names and accounts, so
                    // it shows the new name as well.
                    if (m_UICtrl_AddMultiple != null)
                    {
                        m_UICtrl_AddMultiple.DoRefreshDataBindingForQBNamesAndAccounts(
                            m_DataProvider.GetQBPayeesSplitTableDataBinding(),
                            m_DataProvider.GetQBAccountsSplitTableDataBinding());
                        if (m_MasterController.GetNonPrintableCharactersDetected())
                        {
                            m_bAddNewForAddMultipleEntered = false;
                            return;
                        }
                    }

                    // The new name goes in the edit portion and the saved account text is written
                    // back, so the rebinding steps cannot change the user's account entry.
                    ctrl.SetEditPortionText(strSelectedName, false);
                    m_ctrlCCPaymentTransaction.m_ComboBoxQBAccount.SetFormattedText(strTempAccount);
                }
                catch (Exception ex)
                {
                    // Refresh errors are reported but not rethrown, so the method still returns
                    // focus to the grid and clears the guard below.
                    if (OLBUIUtility.IsXMLInvalidCharacterException(ex))
                    {
                        m_MasterController.ShowMessageBoxNonPrintableCharacters();
                    }
                    else
                    {
                        MessageBox.Show(ex.ToString());
                    }
                }
            }
            else
            {
                // No name was chosen, so the text typed before the add-new is restored. The second
                // argument is true whenever that text is non-empty.
                bool bAllUpperCased = !string.IsNullOrEmpty(strInitialEditText);
                ctrl.SetEditPortionText(strInitialEditText, bAllUpperCased);
            }

            // Focus goes back to the grid only on paths that reach this point, not on the early
            // non-printable-character returns.
            HandleFocusBackToGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
        } //end method AddNewQBNameForCCPayment
        #endregion AddNewTransactionHandler

        //  Methods End

        private bool IsValidVendor(string strUserInput)
        {
            // A colon in the input rejects the vendor with a warning. For example, "A:B" returns
            // false and "AB" returns true.
            if (strUserInput.Contains(":"))
            {
                MessageBox.Show(Resource.StrInvalidCharacterInVendorNameWarning, Resource.StrInValidCharacterInVendorNameWarningTitle);
                return false;
            }
            return true;
        }//end method IsValidVendor


        public void DoLaunchPrefilledQBForm()
        {
            m_MasterController.LaunchPrefilledQBForm();
        }

        /// <summary>
        /// Get the current grid control
        /// </summary>
        /// <returns></returns>
        private DataGridViewQBEntry GetCurrentGridCtrl()
        {
            // The bill payment grid is the default. It is returned for any pane type not listed
            // below, and when reading the pane type throws.
            DataGridViewQBEntry dataGridView = m_ctrlBillPaymentTable.m_DataGridView;
            try
            {
                string CurrentView = m_MasterController.GetCurrentRHSPaneType();

                // Expense, money-out, journal and credit card charge/payment panes all use the
                // simple-transaction expenses grid.
                if (CurrentView.Equals(Resource.StrExpense) ||
                    CurrentView.Equals(Resource.StrRecognizedTransactionMoneyOut) ||
                    CurrentView.Equals(Resource.StrJournalMoneyIn) ||
                    CurrentView.Equals(Resource.StrJournalMoneyOut) ||
                    CurrentView.Equals(Resource.StrCreditCardCharge) ||
                    CurrentView.Equals(Resource.StrCreditCardPayment) ||
                    CurrentView.Equals(Resource.StrRecognizedTransactionCCCharge))
                {
                    dataGridView = m_ctrlSimpleTransaction.m_DataGridViewExpenses;
                }
                else
                    if (CurrentView.Equals(Resource.StrDeposit) ||
                        CurrentView.Equals(Resource.StrRecognizedTransactionMoneyIn) ||
                        CurrentView.Equals(Resource.StrCreditCardCredit) ||
                        CurrentView.Equals(Resource.StrRecognizedTransactionCCCredit))
                {
                    dataGridView = m_ctrlDeposit.m_DataGridViewDepositList;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return dataGridView;
        }
        /// <summary>
        /// Search for a specific Name on the filtered datatable to see if it is 
        /// not possible to add a existent name on QB
        /// </summary>
        /// <param name="strNewName"></param>
        /// <param name="dt"></param>
        /// <returns></returns>
        private bool FindMatchingName(string strNewName, DataTable dt)
        {
            // A row filter of the form "<column> LIKE '<name>'" is built on the name column. No
            // wildcard is added, so a row matches only when its whole value matches the escaped
            // name.
            string strNameField = OLBUIUtility.GetDataSourceColumnLongName();
            try
            {
                // Escaping the name stops quotes or filter-special characters in it from breaking
                // the filter expression.
                string escapedTerm = OLBUIUtility.EscapeSpecialCharacters(strNewName);

                StringBuilder strBfr = new StringBuilder();

                strBfr.Append(strNameField);
                strBfr.Append(" LIKE '");
                strBfr.Append(escapedTerm);
                strBfr.Append("'");
                // The view keeps only current rows, so deleted rows in the table never count as a
                // match.
                DataView dv = new DataView(dt, strBfr.ToString(), strNameField, DataViewRowState.CurrentRows);
                if (dv.Count > 0)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                // If building or applying the filter fails, the error is shown and the method
                // returns false, as if no name matched.
                MessageBox.Show(ex.ToString());
            }
            return false;
        }
        /// <summary>
        /// Method to verify if an string already exists in ComboBoxQB's datatable.
        /// In case it is, the combobox's datatable receives all the names.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="strNewName"></param>
        /// <param name="strWhichGridComboBox"></param>
        /// <returns></returns>
        private bool IsNameOnList(ComboBoxQB ctrl, string strNewName, string strWhichGridComboBox)
        {
            // A null control returns false. A missing data table, or any pane other than Pay Bill
            // for a combo outside a grid, returns true without searching.
            bool exist = false;
            if (ctrl != null)
            {
                try
                {
                    // A combo inside a grid is checked against the grid column's table, taken from
                    // the grid for the current pane type.
                    if (ctrl.IsInsideGrid())
                    {
                        DataTable dt = GetCurrentGridCtrl().GetComboBoxDataTable(strWhichGridComboBox);
                        if (dt == null)
                        {
                            exist = true;
                        }
                        else
                            if (FindMatchingName(strNewName, dt))
                            {
                                exist = true;
                                // On a match, that full table becomes the combo's data source.
                                ctrl.DataSource = dt;
                            }
                    }
                    else
                    {
                        // For a combo outside a grid, the name is searched for only in the Pay
                        // Bill pane, and then in the combo's own table.
                        if (m_MasterController.GetCurrentRHSPaneType().Equals(Resource.StrPayQBBill))
                        {
                            DataTable dt = ctrl.DataSource as DataTable;
                            if (dt == null)
                            {
                                exist = true;
                            }
                            else
                                if (FindMatchingName(strNewName, dt))
                                {
                                    exist = true;
                                }
                        }
                        else
                        {
                            exist = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Errors are shown and the current value of exist is returned, which is false
                    // unless it was already set.
                    MessageBox.Show(ex.ToString());
                }
            }
            return exist;
        }

        #region /* Preference Honors */
        /// <summary>
        /// Get user preference RetainedEarningsWarning
        /// </summary>
        /// <returns></returns>
        public bool IsRetainedEarningsWarningPreferenceOn()
        {
            // These preference checks pass through to the data provider with no caching, so each
            // call reads the current value.
            return m_DataProvider.IsRetainedEarningsWarningPreferenceOn();
        }

        /// <summary>
        /// Get user preference Require Accounts
        /// </summary>
        /// <returns></returns>
        public bool IsRequireAccountsPreferenceOn()
        {
            return m_DataProvider.IsRequireAccountsPreferenceOn();
        }

        /// <summary>
        /// Get user preference PressingEnterMovesBetweenFields
        /// </summary>
        /// <returns></returns>
        public bool IsPressingEnterMovesBetweenFieldsPreferenceOn()
        {
            return m_DataProvider.IsPressingEnterMovesBetweenFieldsPreferenceOn();
        }
        #endregion /* Preference Honors */
    }
}
