/*
 * Connects the downloaded-transactions grid on the left to the right-hand panes, which are the
 * deposit, simple transaction, bill payment and manual match controls, and feeds the Add Multiple
 * screen. Most public methods pass through to m_MasterController or m_DataProvider, or read cells
 * of the selected left-hand row by column name. The shared flags m_bProcessing and
 * m_bProcessingExternal stop the selection-change handler while selection is set in code. A chain
 * of flags orders payee-name changes, account-association display and postponed saves. Work that
 * must follow the current event is queued with BeginInvoke once the window handle exists.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Resources;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Xsl;
using System.Xml.XPath;
using System.Web;
using OLBUICustomControlLibrary;
using OLBCustomerCentralClient;
using ManagedCommon.Model;
using OLB_Center;

using System.Security.Principal;


namespace PelsaLin
{
    public partial class UICtrl_PelsaLin : System.Windows.Forms.UserControl
    {
        //general
        public void DoRemoveRowFromGrid()
        {
            // The two checks are independent, so if both remove buttons are visible and enabled, a
            // row is removed from each grid in one call.
            if (m_ctrlDeposit.m_BtnRemove.Visible == true &&
                m_ctrlDeposit.m_BtnRemove.Enabled == true)
            {
                m_ctrlDeposit.DoRemoveRowFromDepositList();
            }
            if (m_ctrlSimpleTransaction.m_BtnRemove.Visible == true &&
                m_ctrlSimpleTransaction.m_BtnRemove.Enabled == true)
            {
                m_ctrlSimpleTransaction.DoRemoveRowFromExpenseGrid();
            }
        }
        /// <summary>
        /// Does one step per call. Renamed (prefilled) rows are revealed first, and matched rows
        /// are only revealed by a later call once the renamed link no longer applies.
        /// </summary>
        public void DoShowRenamedOrMatched()
        {
            //the typcial workflow
            if (!m_bShowPrefillStatus && m_LinkShowRenamed.Visible)
            {
                DoShowPreFilledTransactions();
                // Returning here keeps the matched rows from being revealed in the same call as
                // the renamed ones.
                return;
            }
            if (!m_bShowMatchedStatus && m_LinkShowMatched.Visible)
            {
                DoShowMatchedTransactions();
            }
        }
        public void DoUnMatch()
        {
            // Acts only when the button could be clicked, so a shortcut cannot unmatch while the
            // command is unavailable. The ID comes from the selected left-hand row and is empty
            // when nothing is selected.
            if (m_BtnNotAMatch.Visible && m_BtnNotAMatch.Enabled)
            {
                m_MasterController.UnMatch(GetLHSSelectedItemID());
            }
        }
        //qb specifics
        public string GetQBAcctType()
        {
            return m_MasterController.GetQBAccountType();
        }
        //right-side specifics
        public void DoToggleShowHideTransactionOptions()
        {
            m_MasterController.ToggleTransactionOptions();
        }
        public bool IsRHSShowOptionsInDefaultState()
        {
            return m_MasterController.IsRHSShowOptionsInDefaultState();
        }
        public void SetRHSShowOptionState(bool bShow, int nCurrentSelection)
        {
            m_MasterController.SetRHSShowOptionsState(bShow, nCurrentSelection);
        }
        //manual match specifics
        public void ManualMatchShowPayments()
        {
            // DataView filter syntax: payments are register rows whose Deposit cell is an empty
            // string and whose Matched column holds the text 'FALSE', so both columns are compared
            // as strings.
            String strQBRegisterDataFilter = "Deposit = ''" + " AND " +
                                             "Matched = " + "'" + "FALSE" + "'";
            m_DataProvider.SetQBRegisterDataFilter(strQBRegisterDataFilter);
        }
        //manual match specifics
        public void ManualMatchShowDeposits()
        {
            // Mirror of the payment filter: unmatched rows with an empty Payment cell, which
            // leaves only deposits.
            String strQBRegisterDataFilter = "Matched = " + "'" + "FALSE" + "'" + " AND " +
                                             "Payment = '' ";
            m_DataProvider.SetQBRegisterDataFilter(strQBRegisterDataFilter);
        }
        //manual match specifics
        public void ManualMatchSetDefaultFilter()
        {
            m_DataProvider.SetQBRegisterDataDefaultFilter();
        }
        //manual match specifics
        public void ManualMatchBindQBRegisterData()
        {
            // Binds whatever filter was last set by the ManualMatchShow* or
            // ManualMatchSetDefaultFilter methods, so call one of those first.
            m_ctrlManualMatch.LoadData(m_DataProvider.GetQBRegisterDataBinding());
        }
        public void SetManualMatchAmountsColor(bool bRedText)
        {
            // Red and black are the only two states, and a true flag returns right after setting
            // red.
            if (bRedText)
            {
                m_ctrlManualMatch.SetAmountRed();
                return;
            }
            m_ctrlManualMatch.SetAmountBlack();
        }

        //associate deposit specifics
        public void LoadOpenARTransactions()
        {
            m_MasterController.LoadQBOpenARTransactions();
        }
        public void LoadOpenInvoicesData()
        {
            // The deposit control receives the binding as it stands. LoadOpenARTransactions is the
            // step that asks the controller to load the underlying open A/R data.
            m_ctrlDeposit.LoadOpenInvoicesData(
                m_DataProvider.GetQBOpenInvoicesDataBinding());
        }
        //associate com specifics
        public void LoadOpenAPTransactions()
        {
            m_MasterController.LoadQBOpenAPTransactions();
        }
        public void LoadOpenBillsData()
        {
            // Binds the open-bills data with its current filter.
            // DoBillPaymentTableVendorORAccntChanged narrows it by vendor and A/P account.
            m_ctrlBillPaymentTable.LoadData(
                m_DataProvider.GetQBOpenBillsDataBinding());
        }
        public void LoadUndepositedFundsData()
        {
            m_ctrlDeposit.LoadUndepositedFundsData(
                m_DataProvider.GetQBUndepositedFundsDataBinding());
        }
        public int GetOpenInvoicesCount()
        {
            return m_DataProvider.GetQBOpenInvoicesCount();
        }
        public int GetUndepositedFundsCount()
        {
            return m_DataProvider.GetQBUndepositedFundsCount();
        }

        //---------------------
        public DataGridViewRow GetCurrentSelectedDownloadTranscation()
        {
            // Public entry for the same row used by every GetLHSSelectedItem* accessor. It can be
            // null when nothing is selected.
            return GetSelectedLHSRow();
        }
        //---------------------
        private DataGridViewRow GetSelectedLHSRow()
        {
            return m_ctrlDownloadedTransactions.GetSelectedRow();
        }
        //---------------------
        public String GetLHSSelectedItemDate()
        {
            // Each accessor below reads one column of the selected row through
            // GetLHSSelectedCellValue, so each returns an empty string when no row is selected or
            // the cell is null.
            return GetLHSSelectedCellValue("Date");
        }
        public String GetLHSSelectedItemDescription()
        {
            return GetLHSSelectedCellValue("Description");
        }
        public String GetLHSSelectedItemDeposit()
        {
            return GetLHSSelectedCellValue(UIData.strLHSDataColumnNameDeposit);
        }
        public String GetLHSSelectedItemPayment()
        {
            return GetLHSSelectedCellValue(UIData.strLHSDataColumnNamePayment);
        }
        public String GetLHSSelectedItemNumber()
        {
            return GetLHSSelectedCellValue("Number");
        }
        public String GetLHSSelectedItemQBLongName()
        {
            return GetLHSSelectedCellValue(UIData.GetDownloadedPayeeNameRenamedColumnName());
        }
        public String GetLHSSelectedItemPayee()
        {
            return GetLHSSelectedCellValue(UIData.GetDownloadedPayeeNameColumnName());
        }
        public String GetLHSSelectedItemMemo()
        {
            return GetLHSSelectedCellValue(UIData.GetDownloadedMemoColumnName());
        }
        /// <summary>
        /// The payee ID column identifies the downloaded transaction. DoUnMatch passes it to the
        /// controller.
        /// </summary>
        public String GetLHSSelectedItemID()
        {
            return GetLHSSelectedCellValue(UIData.GetDownloadedPayeeIDColumnName());
        }
        public bool IsLHSEmpty()
        {
            // The grid count is converted to an unsigned value before comparing with zero.
            if (Convert.ToUInt32(
                m_ctrlDownloadedTransactions.GetCount()) == 0)
            {
                return true;
            }
            return false;
        }
        public void SimulateSetLHSSelectedItem(String strID)
        {
            // Unlike SetLHSSelectedItem, this neither sets m_bProcessing nor refreshes the right
            // side. It depends on the grid's own selection handling to do any further work.
            m_ctrlDownloadedTransactions.SetSelectedRow(strID);
        }
        //---------------------
        private void SetLHSSelectedItem(String strID)
        {
            // While m_bProcessing is set, OnLHSGridRowSelectionChanged returns at once, so moving
            // the selection here does not trigger the dirty-state check. The right side is then
            // refreshed explicitly.
            m_bProcessing = true;
            m_ctrlDownloadedTransactions.SetSelectedRow(strID);
            m_bProcessing = false;
            DisplayRightSideUIForLHSSelectedItem(false);
        }
        //---------------------
        private String GetLHSSelectedCellValue(String strDataColumnName)
        {
            // Empty string is the result for every failure case: no selected row, no cells, a null
            // value, or an exception.
            String strReturn = "";
            try
            {
                DataGridViewRow dataGridViewRow = GetSelectedLHSRow();
                if (dataGridViewRow != null &&
                    dataGridViewRow.Cells != null &&
                    dataGridViewRow.Cells[strDataColumnName].Value != null)
                {
                    // Indexing Cells by name throws ArgumentException for a column the grid lacks.
                    // That case reaches the catch below, which shows the exception text and still
                    // returns the empty string.
                    strReturn = dataGridViewRow.Cells[strDataColumnName].Value.ToString();
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
            return strReturn;
        }
        //
        private void moneyInDeposit1_RemoveButtonEnabledChanged()
        {
            if (m_ctrlDeposit.IsRemoveButtonEnabled())
            {
                // The controller takes the active state as the text "true" or "false", not as a
                // bool.
                m_MasterController.SetRHSGridRowActiveState("true");
            }
            else
            {
                m_MasterController.SetRHSGridRowActiveState("false");
            }
        }
        //
        private void simpleTransaction1_RemoveButtonEnabledChanged()
        {
            // Same mapping as the deposit handler, driven by the simple transaction control's
            // remove button.
            if (m_ctrlSimpleTransaction.IsRemoveButtonEnabled())
            {
                m_MasterController.SetRHSGridRowActiveState("true");
            }
            else
            {
                m_MasterController.SetRHSGridRowActiveState("false");
            }
        }
        //
        private void simpleTransaction1_PayeeNameChanged()
        {
            try
            {
                String strPayeeName = m_ctrlSimpleTransaction.GetPayeeName();
                // The empty-payee path runs when the payee combo is cleared. The postponed save is
                // always cancelled here, whether or not a saved payee is restored.
                if (String.IsNullOrEmpty(strPayeeName))
                {
                    //used when the payee name combo box is cleared
                    //and user is editing/deleting AA simple transaction via right edge 
                    //of bill payment splits
                    m_bPostponeSaveTransactionUntilAccountAssociationHandled = false;
                    if (!String.IsNullOrEmpty(m_strSimpleViewPayeeName))
                    {

                        // The saved name is cleared before it is set back, and the restore flag is
                        // raised, so a payee-change call made during SetPayeeName returns early
                        // and cannot restore a second time.
                        String strPayee = m_strSimpleViewPayeeName;
                        m_strSimpleViewPayeeName = String.Empty;
                        m_bSimplePayeeRestoreInProcess = true;
                        m_ctrlSimpleTransaction.SetPayeeName(strPayee);
                        m_bSimplePayeeRestoreInProcess = false;
                        //return because other processing comes in from other events
                        return;
                    }
                }
                //double-check to account for threads
                if (m_bSimplePayeeRestoreInProcess)
                {
                    return;
                }
                //if payee name is empty, so will be the other combos
                if (!String.IsNullOrEmpty(strPayeeName) &&
                    !strPayeeName.Equals("System.Data.DataRowView"))
                {
                    // Only for the expense pane with the auto-fill preference on.
                    // GetAccountNumberForQBName rewrites strCleanPayee by reference to the account
                    // number when it returns true, and that number becomes the memo.
                    if (m_MasterController.GetCurrentRHSPaneType().Equals(Resource.StrExpense) && 
                        m_DataProvider.IsAutoFillAccountNumberPreferenceOn())
                    {
                        String strCleanPayee = strPayeeName;
                        if (m_MasterController.GetAccountNumberForQBName(ref strCleanPayee))
                        {
                            m_MasterController.ModifyTransactionMemo(strCleanPayee);
                        }
                    }
                    // Takes one of two branches. A payee needing a refresh gets its account
                    // associations reloaded. Otherwise any save postponed until associations were
                    // handled may run now.
                    if (m_MasterController.IsRefreshNeededForThisPayee(strPayeeName))
                    {
                        DataView dataView = m_MasterController.GetOLBAccountAssociationView(strPayeeName);
                        dataView.AllowDelete = true;
                        dataView.AllowEdit = true;
                        dataView.AllowNew = true;
                        // DataView filters quote literals with single quotes, so each quote is
                        // doubled. For example, Joe's Diner becomes QBLongName = 'Joe''s Diner'.
                        String strPayeeNameFixed = strPayeeName.Replace("'", "''");
                        dataView.RowFilter = "QBLongName = '" + strPayeeNameFixed.Trim() + "'";
                        String strQBLongAccountName = UIData.strQBLongAccountName;
                        String strLongName = OLBUIUtility.GetDataSourceColumnLongName();

                        if (dataView.Count > 1)
                        {
                            // More than one association row means a split. Focus goes back to the
                            // names combo before the association is displayed.
                            m_ctrlSimpleTransaction.m_ComboBoxQBNames.Focus();
                        }
                        // Stays true until SetAccountDataViewAndDisplay runs. Any payee-change
                        // call that reaches the else branch in the meantime returns without
                        // saving.
                        m_bIsAccountAssociationHandlingInProgress = true;
                        if (IsHandleCreated)
                        {
                            // Once the handle exists, the display is queued to run after the
                            // current event finishes. Before that, BeginInvoke cannot be used, so
                            // it runs at once.
                            this.BeginInvoke(
                                m_FuncSetAccountDataViewAndDisplay,
                                dataView,
                                strQBLongAccountName,
                                strLongName);
                        }
                        else
                        {
                            SetAccountDataViewAndDisplay(
                                dataView,
                                strQBLongAccountName,
                                strLongName);
                        }
                    }
                    else
                    {
                        // A display is still queued, so the postponed save is left for
                        // SetAccountDataViewAndDisplay to perform.
                        if (m_bIsAccountAssociationHandlingInProgress)
                        {
                            return;
                        }
                        if (m_bPostponeSaveTransactionUntilAccountAssociationHandled)
                        {
                            m_bPostponeSaveTransactionUntilAccountAssociationHandled = false;
                            // When HandlePossibleOpenBillsForChangedVendor has flagged open bills
                            // for this vendor, the postponed save is dropped rather than
                            // performed. The flag is cleared only after the open-bills message is
                            // shown.
                            if (false == m_bOpenBillsForVendorExist)
                            {
                                DoAddToFenriVex();
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        private void SetAccountDataViewAndDisplay(
        DataView accountAssocView,
        String strQBLongAccountName,
        String strLongName)
        {
            // Target of the queued m_FuncSetAccountDataViewAndDisplay and of the direct call in
            // the payee-change handler. It performs the association display step of that flow.
            m_ctrlSimpleTransaction.SetAccountDataViewAndDisplay(
            accountAssocView,
            strQBLongAccountName,
            strLongName);
            //start 5/12/2011
            m_ctrlSimpleTransaction.ShowDetailGridWithAccountAssociation();
            // Cleared before the postponed save so that events raised by DoAddToFenriVex are not
            // blocked by the in-progress check.
            m_bIsAccountAssociationHandlingInProgress = false;
            //end 5/12/2011
            if (m_bPostponeSaveTransactionUntilAccountAssociationHandled)
            {
                m_bPostponeSaveTransactionUntilAccountAssociationHandled = false;
                DoAddToFenriVex();
            }
        }
        public DataView GetOLBAccountAssociationView(String strPayeeName)
        {
            return m_MasterController.GetOLBAccountAssociationView(strPayeeName);
        }
        /*
        * desc:    called by PreviewKeyDown with 'Tab' from this.Handle
        *          makes all the Control.Focus calls come from one thread
        *
        *          complications added for Tab of Tab of Shift-Tab to keep going
        */
        public void TabToNextControlFromSimpleTransactionPayeeField(
                                   Boolean bForward)
        {
            // BeginInvoke takes the arguments as an object array, so the direction flag is boxed
            // into one element.
            Object[] parameters = new Object[1];
            parameters[0] = bForward;
            BeginInvoke(m_FunTabToNextControl, parameters);
        }
        /*
        * desc:     does the actual work
        *           prev sibling is payee combo then jump to Add button
        *           because that is where we came from
        *
        *           next will just look for next sibling in the tree order
        */
        private void DoTabToNextControlFromSimpleTransactionPayeeField(
                          Boolean bForward)
        {
            // Going forward, the accounts combo receives focus when it is visible and enabled. If
            // it is visible but disabled, the accept button receives focus. If only the memo box
            // is visible, it receives focus. If neither is visible, focus is left where it is.
            if (bForward)
            {
                if (m_ctrlSimpleTransaction.m_ComboBoxAccounts.Visible)
                {
                    if (m_ctrlSimpleTransaction.m_ComboBoxAccounts.Enabled)
                    {
                        m_ctrlSimpleTransaction.m_ComboBoxAccounts.Focus();
                        return;
                    }
                    m_BtnAcceptAddToQB.Focus();
                    return;
                }
                if (m_ctrlSimpleTransaction.m_TextBoxMemo.Visible)
                {
                    m_ctrlSimpleTransaction.m_TextBoxMemo.Focus();
                    return;
                }
            }
            else
            {
                // Backward movement is handed to MoveToNextControl with the same flag.
                MoveToNextControl(bForward);
            }
        }
        public void HandlePossibleOpenBillsForChangedVendor()
        {
            String strPayeeName = m_ctrlSimpleTransaction.GetPayeeName();

            // All four conditions must hold: the expense pane, a payee of vendor type, open bills
            // reported for that vendor, and no earlier message for this vendor.
            // IsOpenBillsForVendor runs a command, and the && chain skips it unless the first two
            // conditions hold.
            if (m_MasterController.GetCurrentRHSPaneType().Equals(Resource.StrExpense) &&
                m_ctrlSimpleTransaction.GetPayeeType().Equals(UIData.strQBNameTypeVendor) &&
                IsOpenBillsForVendor(strPayeeName) &&
                !m_MasterController.DidAlreadyShowUserMessageOpenBillsForVendor(strPayeeName))
            {
                // A pending Enter or Ctrl+Enter from the combo is flagged to be ignored, so the
                // key that chose the vendor does not also act while the message is shown.
                if (m_bEnterKeyPressedFromComboBox)
                {
                    m_bIgnoreEnterKey = true;
                }
                if (m_bControlEnterKeyPressedFromComboBox)
                {
                    m_bIgnoreControlEnterKey = true;
                }
                //catch boolean for whether we should post a warning message AFTER the accounts info has been set to the UI
                m_bOpenBillsForVendorExist = true;

                // The message is queued behind the current event once the handle exists and shown
                // at once otherwise. It is skipped altogether if the delegate field is null, and
                // in that case m_bOpenBillsForVendorExist stays true.
                if (m_FuncDisplayOpenBillsMessage != null)
                {
                    if (IsHandleCreated)
                    {
                        BeginInvoke(m_FuncDisplayOpenBillsMessage);
                    }
                    else
                    {
                        DisplayOpenBillsMessage();
                    }
                }
                m_ctrlSimpleTransaction.m_ComboBoxQBNames.Focus();
            }
        }
        private void DisplayOpenBillsMessage()
        {
            CustomMessageBox.Show(
             Resource.StrOpenBillExistText,
             Resource.StrHasOpenBillTitle,
             System.Windows.MessageBoxButton.OK);
            // Cleared only after the modal message closes. Until then the payee-change handler
            // will not perform a postponed save.
            m_bOpenBillsForVendorExist = false;
        }
        private bool IsOpenBillsForVendor(String vendor)
        {
            string[] parameters = new string[1];
            parameters[0] = vendor;

            // The command returns success and writes its answer into parameters[0] by reference.
            // Open bills are reported only when the call succeeds and that answer converts to
            // true.
            return (ProxyQBOLB.ExecuteQBCommand(
                    "IsOpenBillsForVendor",
                    ref parameters) && Convert.ToBoolean(parameters[0]));
        }
        //-------------
        public void ShowSimpleTransactionDetails()
        {
            // During the add-new workflow the details grid is left unchanged and the layout is not
            // saved.
            if (m_bAddNewWorkflowInProgress)
            {
                return;
            }
            m_ctrlSimpleTransaction.ShowDetailsGrid();
            // The layout is saved after each show or hide, so the details grid's state is stored
            // once it changes.
            SaveLayoutRHSExpenses();
        }
        //-------------
        private void HideSimpleTransactionDetails()
        {
            if (m_bAddNewWorkflowInProgress)
            {
                return;
            }
            m_ctrlSimpleTransaction.HideDetailsGrid();
            SaveLayoutRHSExpenses();
        }
        //-------------
        private void AliasMgmntClicked()
        {
            // A true result from the dirty-state check ends the click before any tracking message
            // is sent or any UI is opened.
            if (HandleRHSDirtyState(false))
            {
                return;
            }
            try
            {
                m_ProxyQBOLB.SendTrackingMsgInt16(13);
                m_MasterController.RunAliasMgmtUI();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        //-------------
        private void AddMultipleClicked()
        {
            if (HandleRHSDirtyState(false))
            {
                return;
            }
            try
            {
                // Sends counts as taken before the dialog opens. For example, 3 matched, 1 renamed
                // and 5 unmatched gives OLB_Cen_AddMultTxn||Before||Mtchd=3||Renmd=1||Unmtchd=5.
                String strMessage =
                    "OLB_Cen_AddMultTxn||Before" +
                    "||Mtchd=" + m_DataProvider.GetMatchedCount().ToString() +
                    "||Renmd=" + m_DataProvider.GetAutoFilledCount().ToString() +
                    "||Unmtchd=" + m_DataProvider.GetUnmatchedCount().ToString();
                m_ProxyQBOLB.SendTrackingMsgString(strMessage);
                // Set only while RunAddMultipleUI runs, so other code can tell the Add Multiple UI
                // is open.
                m_bIsAddMultipleRunning = true;
                m_MasterController.RunAddMultipleUI();
                m_bIsAddMultipleRunning = false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        //
        private void ContactInfoClicked()
        {
            try
            {
                m_ProxyQBOLB.SendTrackingMsgInt16(14);
                m_MasterController.OpenBankContactInfo();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        //
        private void TutorialClicked()
        {
            try
            {
                m_MasterController.OpenQBTutorial();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        //
        private void billPaymentTable_VendorComboBoxChanged()
        {
            DoBillPaymentTableVendorORAccntChanged();
        }
        /// <summary>
        /// Finds the row of dv whose long-name column equals strAccountSelected and derives a short
        /// label from it. If the long name contains the row's account number, the number is
        /// returned. Otherwise the text after the last " · " is returned, or failing that the
        /// number. With no matching row the result is empty. For example, number 6100 with "6100 ·
        /// Phone" returns "6100", and with "Utilities · Phone" returns "Phone".
        /// </summary>
        public String GetAccountName(String strAccountSelected, DataView dv)
        {
            String strQBAccountLongName;
            String strQBAccountDataSourceColumn;
            String acctNum = "";
            String acctDesc = "";
            String acctDelim = " · ";
            String savedStr = strAccountSelected;

            foreach (DataRowView view in dv)
            {
                strQBAccountLongName = strAccountSelected;
                strQBAccountDataSourceColumn = OLBUIUtility.GetDataSourceColumnLongName();
                if (strQBAccountLongName.Equals(view[strQBAccountDataSourceColumn]))
                {
                    acctNum = view[OLBUIUtility.GetDataSourceColumnName()].ToString();
                    acctNum = acctNum.Trim();
                    // IndexOf with an empty string returns 0, so a matching row with a blank
                    // account number yields an empty result at this step.
                    if (strQBAccountLongName.IndexOf(acctNum) > -1)
                    {
                        acctDesc = acctNum;
                        break;
                    }
                    int posDelim = savedStr.LastIndexOf(acctDelim);
                    if (posDelim > -1)
                    {
                        // savedStr and strQBAccountLongName hold the same text, so the position
                        // found in one is valid for the substring of the other.
                        acctDesc = strQBAccountLongName.Substring(posDelim + acctDelim.Length);
                        break;
                    }
                    acctDesc = acctNum;
                    break;
                }
            }

            return acctDesc.Trim();
        }
        //
        private void DoBillPaymentTableVendorORAccntChanged()
        {
            // Reloads open A/P data and rebinds the bills table, then narrows the bills to the
            // chosen vendor and A/P account.
            LoadOpenAPTransactions();
            LoadOpenBillsData();
            // Both the vendor and the account have their single quotes doubled for the filter. For
            // example, vendor Joe's and account Payable give Name='Joe''s' AND
            // APAccount='Payable'.
            String strVendorName = m_ctrlBillPaymentTable.GetVendor().Replace("'", "''");
            String strrowFilter = "Name" + "=" + "'" + strVendorName + "'";
            String strAccountName = m_ctrlBillPaymentTable.GetAccount();
            m_MasterController.GetDataProvider().GetQBAccountsAPDataBinding();
            String strNewRowFilter;

            String strQBNameFixed = strAccountName;
            strQBNameFixed = strQBNameFixed.Replace("'", "''");
            String strQBAccountAPColumn = "APAccount" + "=";

            strQBAccountAPColumn += "'";
            strQBAccountAPColumn += strQBNameFixed;
            strQBAccountAPColumn += "'";
            strNewRowFilter = strrowFilter + " AND " + strQBAccountAPColumn;
            // The table is unbound before the filter changes and bound again afterwards, so it is
            // never bound while the filter is being replaced.
            m_ctrlBillPaymentTable.UnloadData();
            m_DataProvider.SetQBOpenBillsDataFilter(strNewRowFilter);
            m_ctrlBillPaymentTable.LoadData(m_DataProvider.GetQBOpenBillsDataBinding());
            if (m_DataProvider.IsAutoFillAccountNumberPreferenceOn())
            {
                String strVendor = m_ctrlBillPaymentTable.GetVendor();
                // Like the expense path of the payee handler, the vendor text is replaced by
                // reference with its account number and written to the memo, but only when a
                // number is found.
                if (!string.IsNullOrEmpty(strVendor) && m_MasterController.GetAccountNumberForQBName(ref strVendor))
                {
                    m_MasterController.ModifyTransactionMemo(strVendor);
                }
            }
        }
        //
        private Boolean VendorHasOpenBills(String Vendor)
        {
            Boolean bReturn = false;
            // FindQBOpenBills returns a position, and any value of zero or above counts as found.
            if (m_DataProvider.FindQBOpenBills(
                "Name",
                 Vendor) >= 0)
            {
                bReturn = true;
            }
            return bReturn;
        }
        //
        private void OnLHSGridUpdateStarted()
        {
            // The update-start and update-complete handlers bracket grid refreshes with
            // m_bProcessing, so selection changes during a refresh are ignored.
            m_bProcessing = true;
        }
        private void OnLHSGridUpdateCompleted()
        {
            m_bProcessing = false;
        }
        public void SetProcessing(bool value)
        {
            m_bProcessing = value;
        }
        public IntPtr GetHandle()
        {
            // Reading Handle can create the window and raise selection events on the way.
            // m_bProcessingExternal makes OnLHSGridRowSelectionChanged ignore them, and the
            // selection is then set explicitly.
            m_bProcessingExternal = true;
            IntPtr ptr = Handle;
            m_bProcessingExternal = false;
            RestoreFirstRowSelection();
            return ptr;
        }
        public void RestoreFirstRowSelection()
        {
            // Whether a first row is selected is decided by the controller. The grid is updated to
            // match and the right side is refreshed, either for that row or for no item.
            if (m_MasterController.SelectFirstRow())
            {
                m_ctrlDownloadedTransactions.SelectFirstRow();
                DisplayRightSideUIForLHSSelectedItem(true);
            }
            else
            {
                m_ctrlDownloadedTransactions.SelectNothing();
                DisplayRightSideUIForNoLHSItem();
            }
            // Always cleared at the end, even if a caller set m_bProcessing before the call.
            m_bProcessing = false;
        }
        //---------------------
        private void OnLHSGridRowSelectionChanged()
        {
            // we're not doing anything
            if (m_bProcessing || m_bProcessingExternal)
            {
                return;
            }
            // Set during the dirty-state handling so that any selection change it causes comes
            // back through here and returns early.
            m_bProcessing = true;
            try
            {
                // Deposit/Expense/etc. view is loaded
                if (m_MasterController.GetCurrentRHSPane() != null)
                {
                    HandleRHSDirtyState(true);
                }

                // Cleared before moving focus, and in the catch as well, so the flag cannot stay
                // set after this handler.
                m_bProcessing = false;
                // make sure the focus is in the grid with the selected row
                m_ctrlDownloadedTransactions.m_DataGridView.Focus();
                //start Composite UI
                panel1.Invalidate();
                //end Composite UI          
            }
            catch (Exception e)
            {
                m_bProcessing = false;
                // Exceptions caused by characters invalid in XML get a dedicated message. Every
                // other exception is shown as raw text.
                if (OLBUIUtility.IsXMLInvalidCharacterException(e))
                {
                    m_MasterController.ShowMessageBoxNonPrintableCharacters();
                }
                else
                {
                    MessageBox.Show(e.ToString());
                }
            }
        }
        //---------------------
        private void DoOpenDeleteMultipleDialog()
        {
            // Like the other bulk actions, a true result from the dirty-state check cancels before
            // tracking.
            if (HandleRHSDirtyState(false))
            {
                return;
            }
            String strMessage =
                        "OLB_Cen_DelMultTxn||Before" +
                        "||Mtchd=" + m_DataProvider.GetMatchedCount().ToString() +
                        "||Renmd=" + m_DataProvider.GetAutoFilledCount().ToString() +
                        "||Unmtchd=" + m_DataProvider.GetUnmatchedCount().ToString();
            m_ProxyQBOLB.SendTrackingMsgString(strMessage);
            DeleteAcceptAllUI dlg =
                new DeleteAcceptAllUI(this, m_MasterController.GetQBAccountName());

            // The dialog works from an XPath navigator over the downloaded transactions, not from
            // the grid rows. It is shown modally, so this call returns only after it closes.
            dlg.SetDataXPathNavigator(
                m_DataProvider.GetDownloadedTransactionsXPathNavigator());
            dlg.ShowDialog();
        }
        //---------------------
        public void AddMultipleFillRowsForUnmatched(
                         DataGridViewRowCollection rows)
        {
            try
            {
                // Iterating dataView.Table.Rows walks every row of the underlying table, whatever
                // filter or sort the view has. Each row whose status is not matched gets one new
                // grid row.
                DataView dataView =
                m_DataProvider.GetOLBDataBinding().DataSource as DataView;

                int nRow = -1;
                String strAccount = "";
                String strClass = "";
                String strMemo = "";
                String strDownloadedName = "";
                foreach (DataRow dataRow in dataView.Table.Rows)
                {
                    if (dataRow[UIData.strLHSDataColumnNameStatus].ToString().Equals(UIData.strStatusTypeMatched))
                    {
                        continue;
                    }
                    nRow = rows.Add();
                    if (-1 < nRow)
                    {
                        if (dataRow[UIData.strLHSDataColumnNameStatus].ToString().Equals(UIData.strStatusTypeUnmatched))
                        {
                            // These calls only ever set flags to true. Nothing here clears them,
                            // so they report whether any unmatched or renamed row was seen.
                            m_UICtrl_AddMultiple.SetHasUnmatchedTransactions(true);
                        }
                        if (dataRow[UIData.strLHSDataColumnNameStatus].ToString().Equals(UIData.strStatusTypeRenamed))
                        {
                            m_UICtrl_AddMultiple.SetHasRenamedTransactions(true);
                        }
                        //Composite UI===================================
                        strDownloadedName = dataRow[UIData.GetDownloadedPayeeNameRenamedColumnName()].ToString();
                        strAccount = "";
                        //===============================================

                        String accountCount = UIData.strZero;
                        String trxType = GetTransactionType(dataRow);

                        bool isGeneralJournalTxn = trxType.Equals(UIData.strTransactionTypeGENJRNL);
                        bool depositIsEmpty = string.IsNullOrEmpty(dataRow[UIData.strLHSDataColumnNameDeposit].ToString());
                        // An account association is looked up only for a non-empty renamed payee
                        // on a row without a deposit, or on a general-journal transaction.
                        // Otherwise the count stays zero and the account stays blank.
                        if (!string.IsNullOrEmpty(strDownloadedName) && (depositIsEmpty || isGeneralJournalTxn))
                        {
                            accountCount = GetAccountAssociationText(strDownloadedName, ref strAccount);
                            // For a split, the account cell is left blank, and the split marker is
                            // kept only in the association column.
                            if (accountCount.Equals(UIData.strSplit))
                            {
                                strAccount = "";
                            }
                        }
                        //end Composite UI===============================
                        //start deluge10
                        strMemo = dataRow[UIData.GetDownloadedMemoColumnName()].ToString();
                        // When both the memo and the renamed name are empty, the raw downloaded
                        // payee is put into the memo after the prepend text, so it is not lost.
                        if (String.IsNullOrEmpty(strMemo) &&
                            String.IsNullOrEmpty(dataRow[UIData.GetDownloadedPayeeNameRenamedColumnName()].ToString()))
                        {
                            String strPayeeName = dataRow[UIData.GetDownloadedPayeeNameColumnName()].ToString();
                            if (!String.IsNullOrEmpty(strPayeeName))
                            {
                                strMemo = strMemo + Resource.StrPrependPayee + strPayeeName;
                            }
                        }
                        //do up tooltip text
                        string tooltipDownloadedName = dataRow[UIData.GetDownloadedPayeeNameColumnName()].ToString();
                        // The downloaded-name cell shows the raw payee, or the memo when the payee
                        // is blank.
                        if (String.IsNullOrEmpty(tooltipDownloadedName))
                        {
                            tooltipDownloadedName = dataRow[UIData.GetDownloadedMemoColumnName()].ToString();
                        }
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedStatus].Value =
                            dataRow[UIData.strLHSDataColumnNameStatus].ToString();
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedDate].Value =
                            dataRow[UIData.GetDownloadedPayeeDateColumnName()].ToString();
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedType].Value =
                            trxType;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedNumber].Value =
                            dataRow[UIData.GetDownloadedPayeeNumberColumnName()].ToString();
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedDownloadedName].Value =
                            tooltipDownloadedName;
                        //end deluge10
                        //Composite UI===================================
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedPayee].Value = strDownloadedName;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedAccount].Value = strAccount;
                        //end Composite UI
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedPayment].Value =
                            dataRow[UIData.strLHSDataColumnNamePayment].ToString();
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedDeposit].Value =
                            dataRow[UIData.strLHSDataColumnNameDeposit].ToString();
                        // strClass is never assigned in this loop, so the class cell always starts
                        // empty.
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedClass].Value =
                            strClass;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedDownloadedTxnID].Value =
                            dataRow[UIData.GetDownloadedPayeeIDColumnName()].ToString();
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedMemo].Value =
                            strMemo;
                        // Holds the zero, one or split marker from GetAccountAssociationText,
                        // which is separate from the account text in the account cell.
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedAccountAssociation].Value =
                            accountCount;
                        //deluge10
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedDataPayee].Value =
                            dataRow[UIData.GetDownloadedPayeeNameColumnName()].ToString();
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedDataMemo].Value =
                            dataRow[UIData.GetDownloadedMemoColumnName()].ToString();
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameUnmatchedDataRenamedName].Value =
                            dataRow[UIData.GetDownloadedPayeeNameRenamedColumnName()].ToString();
                        //end deluge10
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameRetainedEarningsAnswer].Value =
                            UIData.strNo;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameRowAutoSelected].Value =
                            UIData.strNo;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameRequiredAccountsAnswer].Value =
                            UIData.strNo;
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
        public Boolean GetPreference(String strKey)
        {
            return m_DataProvider.IsPreferenceOn(strKey);
        }
        public Boolean IsAutoOpenDropDownsPreferenceOn()
        {
            return m_DataProvider.IsAutoOpenDropDownsPreferenceOn();
        }
        public Boolean IsAutoFillAccountNumberPreferenceOn()
        {
            return m_DataProvider.IsAutoFillAccountNumberPreferenceOn();
        }
        /// <summary>
        /// Returns the account-number prepend text followed by the number found for strPayee. The
        /// result is empty when the payee is empty, the lookup fails, or the number comes back
        /// empty.
        /// </summary>
        public String GetAccountNumberForMemoFieldAddMultiple(String strPayee)
        {
            String strReturn = "";
            if (!String.IsNullOrEmpty(strPayee))
            {
                String strCleanPayee = strPayee;
                if (m_MasterController.GetAccountNumberForQBName(ref strCleanPayee) && !String.IsNullOrEmpty(strCleanPayee))
                {
                    strReturn = Resource.StrPrependAccountNumber + strCleanPayee;
                }
            }
            return strReturn;
        }
        /// <summary>
        /// Returns strZero, strOne or strSplit for zero, one or several association rows, and puts
        /// the account text in the ref argument. For example, one row gives that row's long account
        /// name and strOne, while three rows give "-Split-" and strSplit.
        /// </summary>
        public String GetAccountAssociationText(
                       String strPayeeName,
                       ref String strAccountAssociationText)
        {
            // Reset first, so the caller never sees stale text when there are no rows, a null view
            // or an exception.
            strAccountAssociationText = "";
            String strReturn = UIData.strZero;
            try
            {
                DataView dataView =
                       m_MasterController.GetOLBAccountAssociationView(strPayeeName);
                if (dataView != null)
                {
                    if (1 == dataView.Count)
                    {
                        DataRowView drv = dataView[0];
                        strAccountAssociationText =
                            drv[UIData.strQBLongAccountName].ToString();
                        strReturn = UIData.strOne;
                    }
                    else if (dataView.Count > 1)
                    {
                        strAccountAssociationText = "-Split-";
                        strReturn = UIData.strSplit;
                    }
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }
            return strReturn;
        }
        public String GetTransactionType(DataRow dataRow)
        {
            // The transaction kind comes from the row together with the current account type.
            // Liability in and out both map to general journal, and any kind not listed gives an
            // empty string.
            String AcctType = m_MasterController.GetQBAccountType();
            TxnType nRequestType =
               m_DataProvider.GetTransactionType(dataRow, AcctType);
            switch (nRequestType)
            {
                case TxnType.MICCPayment:
                    {
                        return UIData.strTransactionTypeTransfer;
                    }
                case TxnType.MILiability:
                case TxnType.MOLiability:
                    {
                        return UIData.strTransactionTypeGENJRNL;
                    }
                case TxnType.MIDeposit:
                    {
                        return UIData.strTransactionTypeDeposit;
                    }
                case TxnType.MOCCCharge:
                    {
                        return UIData.strTransactionTypeCreditCard;
                    }
                case TxnType.MOPayment:
                    {
                        return UIData.strTransactionTypeCheck;
                    }
                case TxnType.MOCCCredit:
                    {
                        return UIData.strTransactionTypeCreditCardCredit;
                    }
                default:
                    {
                        break;
                    }
            }
            return "";
        }
        public void AddMultipleFillRowsForMatched(
                          DataGridViewRowCollection rows)
        {
            try
            {
                DataView dataView =
                m_DataProvider.GetOLBDataBinding().DataSource as DataView;

                int nRow = -1;
                String strMemo = "";
                String strPayee = "";
                // A single MatchedTxn instance is filled by GetQBData for each matched row and
                // read back right away.
                MatchedTxn mt = new MatchedTxn();
                foreach (DataRow dataRow in dataView.Table.Rows)
                {
                    //continue if the status is not Matched
                    if (!dataRow[UIData.strLHSDataColumnNameStatus].ToString().Equals(UIData.strStatusTypeMatched))
                    {
                        continue;
                    }
                    nRow = rows.Add();
                    if (-1 < nRow)
                    {
                        m_UICtrl_AddMultiple.SetHasMatchedTransactions(true);

                        String strPayeeID = dataRow[UIData.GetDownloadedPayeeIDColumnName()].ToString();
                        // If the lookup of the matched transaction fails, the method returns. The
                        // row just added stays unfilled, and later matched rows are not added.
                        if (!GetQBData(strPayeeID, mt))
                        {
                            return;
                        }
                        strMemo = mt.Memo;
                        strPayee = mt.LongName;
                        // A renamed payee is used when FenriVex has no name for the matched
                        // transaction. Otherwise the raw downloaded name is appended to the memo.
                        if (String.IsNullOrEmpty(strPayee))
                        {
                            String strPayeeNameRenamed =
                                dataRow[UIData.GetDownloadedPayeeNameRenamedColumnName()].ToString();
                            if (!String.IsNullOrEmpty(strPayeeNameRenamed))
                            {
                                strPayee = strPayeeNameRenamed;
                            }
                            else
                            {
                                String strPayeeName = dataRow[UIData.GetDownloadedPayeeNameColumnName()].ToString();
                                if (!String.IsNullOrEmpty(strPayeeName))
                                {
                                    // Unlike the unmatched filler, a space goes before the prepend
                                    // text here, because the memo from the matched transaction may
                                    // already hold text.
                                    strMemo = strMemo + " " + Resource.StrPrependPayee + strPayeeName;
                                }
                            }
                        }
                        //do up tooltip text
                        string strTooltipDownloadedName = dataRow[UIData.GetDownloadedPayeeNameColumnName()].ToString();
                        if (String.IsNullOrEmpty(strTooltipDownloadedName))
                        {
                            strTooltipDownloadedName = dataRow[UIData.GetDownloadedMemoColumnName()].ToString();
                        }
                        //----------
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedStatus].Value =
                            dataRow[UIData.strLHSDataColumnNameStatus].ToString();
                        // Date, type, number and account come from the matched transaction.
                        // Status, amounts and ID come from the downloaded row.
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedDate].Value =
                            mt.Date;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedType].Value =
                            mt.TransactionType;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedNumber].Value =
                            mt.Number;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedDownloadedName].Value =
                            strTooltipDownloadedName;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedPayee].Value =
                            strPayee;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedAccount].Value =
                            mt.AccountLongName;
                        //end Composite UI
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedPayment].Value =
                            dataRow[UIData.strLHSDataColumnNamePayment].ToString();
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedDeposit].Value =
                            dataRow[UIData.strLHSDataColumnNameDeposit].ToString();
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedDownloadedTxnID].Value =
                            strPayeeID;
                        rows[nRow].Cells[UIData.strAddMultipleColumnNameMatchedMemo].Value =
                            strMemo;
                    }
                }
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }
        }
        public Boolean UseClasses()
        {
            return m_DataProvider.IsUseClassTrackingPreferenceOn();
        }
        //------------------
        private void DoAcceptMultiple()
        {
            AddMultipleClicked();
        }
        public IntPtr RunAddMultiple()
        {
            // The accounts binding is refreshed before the control is built, so the new control
            // receives current accounts.
            m_DataProvider.RefreshQBAccountsDataBinding();
            BindingSource bs =
                    m_DataProvider.GetQBAccountsDataBinding();
            m_UICtrl_AddMultiple = new UICtrl_AddMultiple(this);
            m_UICtrl_AddMultiple.SetAccountBindingSource(bs);

            BindingSource bsQBName =
                   m_DataProvider.GetQBPayeesSplitTableDataBinding();
            BindingSource bsQBAccount =
                   m_DataProvider.GetQBAccountsSplitTableDataBinding();
            // Stops after the control is created and its account source set, but before names,
            // accounts or classes are bound. IntPtr.Zero tells the caller nothing is shown.
            if (GetNonPrintableCharactersDetected())
            {
                return IntPtr.Zero;
            }
            m_UICtrl_AddMultiple.DoRefreshDataBindingForQBNamesAndAccounts(
                             bsQBName,
                             bsQBAccount);
            // Classes are bound only when class tracking is on.
            if (UseClasses())
            {
                m_UICtrl_AddMultiple.DoRefreshDataBindingForClasses(
                    m_DataProvider.GetQBClassesSplitTableDataBinding());
            }
            // Initialize runs after all bindings are set and before the handle is returned to the
            // caller.
            m_UICtrl_AddMultiple.Initialize();
            return m_UICtrl_AddMultiple.GetHandle();
        }
        //---------------
    }
}
