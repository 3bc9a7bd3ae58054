/*
 * Creates new list entries (names and classes) from text a user types into a combo box, then
 * reloads the lists so the new entry appears. Each public entry point raises
 * m_bAddNewForAddMultipleEntered to block re-entry, splits the typed text at its last colon into a
 * parent and a new child, and picks a view type and default radio selection from the current pane
 * or transaction. It encodes these values into an XML request and passes it to m_MasterController.
 * A non-empty result starts a reload through m_DataProvider and a rebinding of the open views,
 * checking the non-printable-character flag after most steps and stopping early when it is set. An
 * empty result puts the typed text back, after which focus usually returns to the grid holding the
 * combo box and the guard is lowered.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using OLBUICustomControlLibrary;
using PelsaLin.WPF.Model;

namespace PelsaLin
{
    public partial class UICtrl_PelsaLin : UserControl
    {
        /// <summary>
        /// Adds a name from the bill payment combo box, but only after IsValidVendor accepts the
        /// typed text. Otherwise strUserInput and the result both stay empty, and the else branch
        /// clears the edit portion with no selection. Apart from that it follows AddNewQBName, and
        /// also saves the bill payment table's account text before the lists are rebuilt and writes
        /// it back afterwards.
        /// </summary>
        public void AddNewQBNameForBillPayment(ComboBoxQB ctrl)
        {
            // Defensive programming.
            if (m_bAddNewForAddMultipleEntered) return;
            // Raised before any work so that a second add-new call arriving while this one runs
            // returns at once. The early returns and the rethrow below each lower it again; if
            // they did not, every later add-new call would stop at the check above.
            m_bAddNewForAddMultipleEntered = true;
            // Starts empty so that, when IsValidVendor rejects the text and PrepareForAddNew never
            // runs, the else branch below restores an empty edit portion with no selection.
            string strUserInput = string.Empty;
            string strAddNewName;
            string strAddNewQBNameResult = string.Empty;
            if (IsValidVendor(ctrl.GetUserTypedTextForAddNew()))
            {
                try
                {
                    // PrepareForAddNew returns the XML request. Through its out parameters it also
                    // returns the raw typed text and the unencoded new child name.
                    string strAddNewXML = PrepareForAddNew(ctrl, out strUserInput, out strAddNewName);
                    strAddNewQBNameResult = m_MasterController.AddNewQBName(strAddNewXML);
                }
                catch
                {
                    // The guard is lowered before the exception goes back to the caller; otherwise
                    // one failed request would leave the guard raised and block all later add-new
                    // calls.
                    m_bAddNewForAddMultipleEntered = false;
                    throw;
                }
            }
            // A non-empty result means the master controller added a name. That returned name, not
            // the typed text, is what the combo box may show afterwards.
            if (!string.IsNullOrEmpty(strAddNewQBNameResult))
            {
                try
                {
                    // Names are reloaded first so the payee list used below includes the new one.
                    // After this and the later refresh steps the non-printable-character flag is
                    // checked; when it is set, the method lowers the guard and returns without
                    // restoring focus.
                    m_DataProvider.ReadQBNames();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    m_DataProvider.RefreshQBAccountsDataBinding();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    // Captured before the lists are rebound, then written back through
                    // SetFormattedText as the last step of the try block.
                    string strPreviousBillPaymentComboBoxAccount = m_ctrlBillPaymentTable.GetAccount();
                    // The payee binding's DataSource must be a DataView; any other type makes the
                    // cast throw, and that exception is caught below and shown in a message box.
                    DataView dataViewBillPaymentSelection = (DataView)m_DataProvider.GetQBPayeesDataBinding().DataSource;
                    OLBUIUtility.InitializeComboBox(dataViewBillPaymentSelection, ctrl);
                    m_MasterController.DoRefreshDataBindingsAfterAddNew();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    // The add-multiple lists are rebound only when that control exists, using the
                    // split-table bindings for payees and accounts, and the flag is checked again
                    // afterwards.
                    if (null != m_UICtrl_AddMultiple)
                    {
                        m_UICtrl_AddMultiple.DoRefreshDataBindingForQBNamesAndAccounts(m_DataProvider.GetQBPayeesSplitTableDataBinding(),
                            m_DataProvider.GetQBAccountsSplitTableDataBinding());
                        if (m_MasterController.GetNonPrintableCharactersDetected())
                        {
                            m_bAddNewForAddMultipleEntered = false;
                            return;
                        }
                    }
                    // The new name is shown only if IsNameOnList finds it in the payee list; if it
                    // does not, the edit portion is cleared.
                    if (IsNameOnList(ctrl, strAddNewQBNameResult, OLBUIUtility.GetStrPayeeGridComboBox()))
                        ctrl.SetEditPortionText(strAddNewQBNameResult, false);
                    else
                        ctrl.SetEditPortionText("", false);
                    m_ctrlBillPaymentTable.m_ComboBoxQBAccounts.SetFormattedText(strPreviousBillPaymentComboBoxAccount);
                }
                catch (Exception ex)
                {
                    // Exceptions from the reload are reported, not rethrown, so execution still
                    // reaches the focus restore and guard reset below. Invalid-XML-character
                    // exceptions get the non-printable-characters message; any other exception
                    // shows its full ToString text, stack trace included.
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
                // Nothing was added, so the typed text goes back into the edit portion. The text
                // is marked as selected only when there is some, so empty input leaves no
                // selection.
                bool bSelection = !string.IsNullOrEmpty(strUserInput);
                ctrl.SetEditPortionText(strUserInput, bSelection);
            }
            // Runs for both outcomes, before the guard is lowered, but is skipped on the early
            // non-printable returns.
            HandleFocusBackToGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
            return;
        }

        /// <summary>
        /// The deposit and simple-transaction entry points both call AddNewQBName with no extra
        /// steps.
        /// </summary>
        public void AddNewQBNameForDeposit(ComboBoxQB ctrl)
        {
            AddNewQBName(ctrl);
        }

        public void AddNewQBNameForSimpleTransaction(ComboBoxQB ctrl)
        {
            AddNewQBName(ctrl);
        }

        /// <summary>
        /// Splits a colon-separated path at its last colon and returns the new child name at index
        /// 0 and the parent path at index 1. Example: "Expenses:Office:Supplies" has 24 characters
        /// and splits into three parts. The last part, "Supplies", has 8 characters, so the parent
        /// length is 24 - 8 = 16, and Substring(0, 15) drops the final colon to give
        /// "Expenses:Office". Null or empty input gives two empty strings.
        /// </summary>
        private string[] GetParentAndNewChild(string strUserInput)
        {
            if (string.IsNullOrEmpty(strUserInput))
            {
                return new string[] { string.Empty, string.Empty };
            }
            string[] arResult = new string[2];
            string[] arData = strUserInput.Split(new char[] { ':' });
            int nNumber = arData.Length;
            // Without a colon the whole text becomes the new name and the parent is empty.
            if (1 == nNumber)
            {
                arResult[0] = strUserInput;
                arResult[1] = string.Empty;
            }
            else
            {
                // A trailing colon, as in "Expenses:", gives an empty child and the parent
                // "Expenses". A leading colon, as in ":Supplies", gives the child "Supplies" and
                // an empty parent, because nParentSize is then 1 and Substring(0, 0) is empty.
                arResult[0] = arData[nNumber-1];
                // nParentSize counts the parent path plus its separating colon. It is at least 1
                // whenever a colon exists, so nParentSize-1 below never goes negative.
                int nParentSize = strUserInput.Length - arResult[0].Length;
                arResult[1] = strUserInput.Substring(0, nParentSize-1);
            }
            return arResult;
        }

        private void SetParentAndNewChild(string strUserInput, AddNewData addNewData)
        {
            // The array holds the child first and the parent second, so index 0 fills strNewName
            // and index 1 fills strParentName.
            string[] arData = GetParentAndNewChild(strUserInput);
            addNewData.strNewName = arData[0];
            addNewData.strParentName = arData[1];
        }

        /// <summary>
        /// Builds the add-new request for a ComboBoxQB. The workflow type comes from the combo
        /// box's user data, and the typed text is split into parent and child. GetAddNewNameData
        /// turns the workflow type into a view type and default selection, and GenerateAddNewXML
        /// encodes the fields and wraps them in tags.
        /// </summary>
        private string PrepareForAddNew(ComboBoxQB ctrl, out string strUserInput, out string strAddNewName)
        {
            string strComboboxNameType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
            AddNewData addNewData = new AddNewData();
            strUserInput = ctrl.GetUserTypedTextForAddNew();
            SetParentAndNewChild(strUserInput, addNewData);
            GetAddNewNameData(strComboboxNameType, addNewData);
            // Read before GenerateAddNewXML runs, because that call replaces each AddNewData field
            // with its encoded form; strAddNewName therefore holds the plain child name.
            strAddNewName = addNewData.strNewName;
            return GenerateAddNewXML(addNewData);
        }

        /// <summary>
        /// Plain accessors for m_bAddNewWorkflowInProgress. This flag is separate from the re-entry
        /// guard m_bAddNewForAddMultipleEntered that the add-new methods use.
        /// </summary>
        public void SetStatusAddNewInProgress(bool bAddNewInProgress)
        {
            m_bAddNewWorkflowInProgress = bAddNewInProgress;
        }

        public bool GetStatusAddNewInProgress()
        {
            return m_bAddNewWorkflowInProgress;
        }

        /// <summary>
        /// Name add-new for the add-multiple grid. It has no IsValidVendor check and no
        /// IsNameOnList check: the returned name is written into the edit portion as it is, and
        /// focus goes back only to the add-multiple grid.
        /// </summary>
        public void AddNewQBNameAddMultiple(ComboBoxQB ctrl)
        {
            // Defensive programming.
            if (m_bAddNewForAddMultipleEntered) return;
            m_bAddNewForAddMultipleEntered = true;
            string strUserInput;
            string strAddNewName;
            string strAddNewQBNameResult;
            // Exceptions from building or sending the request lower the guard and propagate.
            // Exceptions from the reload further down are shown and swallowed.
            try
            {
                string strAddNewXML = PrepareForAddNew(ctrl, out strUserInput, out strAddNewName);
                strAddNewQBNameResult = m_MasterController.AddNewQBName(strAddNewXML);
            }
            catch
            {
                m_bAddNewForAddMultipleEntered = false;
                throw;
            }
            if (!string.IsNullOrEmpty(strAddNewQBNameResult))
            {
                try
                {
                    m_DataProvider.ReadQBNames();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    m_DataProvider.RefreshQBAccountsDataBinding();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    // The combo box is refilled from the payee DataView after the names are
                    // reloaded and before DoRefreshDataBindingsAfterAddNew, so its items come from
                    // the reloaded names before its text is set.
                    DataView dataViewBillPaymentSelection = (DataView)m_DataProvider.GetQBPayeesDataBinding().DataSource;
                    OLBUIUtility.InitializeComboBox(dataViewBillPaymentSelection, ctrl);
                    m_MasterController.DoRefreshDataBindingsAfterAddNew();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    if (null != m_UICtrl_AddMultiple)
                    {
                        m_UICtrl_AddMultiple.DoRefreshDataBindingForQBNamesAndAccounts(m_DataProvider.GetQBPayeesSplitTableDataBinding(),
                            m_DataProvider.GetQBAccountsSplitTableDataBinding());
                        if (m_MasterController.GetNonPrintableCharactersDetected())
                        {
                            m_bAddNewForAddMultipleEntered = false;
                            return;
                        }
                    }
                    ctrl.SetEditPortionText(strAddNewQBNameResult, false);
                }
                catch (Exception ex)
                {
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
                bool bSelection = !string.IsNullOrEmpty(strUserInput);
                ctrl.SetEditPortionText(strUserInput, bSelection);
            }
            // This focus helper acts only when the combo box reports that it is inside a grid and
            // the add-multiple control exists.
            HandleFocusBackToAddMultipleGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
            return;
        }

        /// <summary>
        /// WPF variant for add-multiple rows: the request is built from the WPF ComboBox text and
        /// the row's OlbTransaction. After a successful add, only the names are reloaded and the
        /// model's WPF combo lists refreshed; accounts and the add-multiple control are not
        /// rebound. The outer catch swallows any exception and lowers the guard, so failures never
        /// reach the caller.
        /// </summary>
        public void AddNewQBNameAddMultipleWPF(System.Windows.Controls.ComboBox ctrl, OlbTransaction transaction)
        {
            try
            {
                // Defensive programming.
                if (m_bAddNewForAddMultipleEntered)
                    return;

                m_bAddNewForAddMultipleEntered = true;
                string strUserInput;
                string strAddNewName;
                // This overload of PrepareForAddNewWPF takes the ComboBox's Text property as the
                // typed input.
                string strAddNewXML = PrepareForAddNewWPF(ctrl, transaction, out strUserInput, out strAddNewName);
                string strAddNewQBNameResult = m_MasterController.AddNewQBName(strAddNewXML);
                if (!string.IsNullOrEmpty(strAddNewQBNameResult))
                {
                    try
                    {
                        m_DataProvider.ReadQBNames();
                        if (m_MasterController.GetNonPrintableCharactersDetected())
                        {
                            m_bAddNewForAddMultipleEntered = false;
                            return;
                        }

                        // The WPF lists are refreshed through the PelsaLinModel singleton rather
                        // than by refilling this ComboBox; the result is then set as its Text.
                        PelsaLinModel.GetInstance().RefreshWPFComboList();
                        ctrl.Text = strAddNewQBNameResult;
                    }
                    catch (Exception ex)
                    {
                        if (OLBUIUtility.IsXMLInvalidCharacterException(ex))
                        {
                            m_MasterController.ShowMessageBoxNonPrintableCharacters();
                        }
                        else
                        {
                            MessageBox.Show(ex.ToString());
                        }
                        // The guard is lowered here and again after the focus call below.
                        // Reporting the error does not end the method, which still reaches
                        // HandleFocusBackToAddMultipleGridAfterAddNew.
                        m_bAddNewForAddMultipleEntered = false;
                    }
                }
                else
                {
                    // No name was added, so the typed text is put back as it was; this ComboBox
                    // overload sets no selection flag.
                    ctrl.Text = strUserInput;
                }

                HandleFocusBackToAddMultipleGridAfterAddNew(ctrl);
                m_bAddNewForAddMultipleEntered = false;
            }
            catch (Exception ex)
            {
                // Need to clear the guard here since we catch the exception and this guard
                // can block it forever.
                m_bAddNewForAddMultipleEntered = false;

            }
        }

        /// <summary>
        /// The name type depends only on the transaction type. Check, CreditCard, Transfer and
        /// CreditCardCredit get the vendor radio selection, and every other type gets the empty
        /// default selection. Both cases use strQBNameTypeAny as the view type, so only the default
        /// radio selection differs.
        /// </summary>
        private string PrepareForAddNewWPF(System.Windows.Controls.ComboBox ctrl, OlbTransaction transaction, out string strUserInput, out string strAddNewName)
        {
            string strComboboxNameType = string.Empty;
            AddNewData addNewData = new AddNewData();
            strUserInput = ctrl.Text;
            SetParentAndNewChild(strUserInput, addNewData);
            addNewData.strViewType = string.Empty;
            addNewData.strAddNewRadioButtonDefaultSelection = string.Empty;
            // TransactionType is compared by calling Equals on it, so a null transaction type
            // throws here; in the add-multiple WPF callers the outer catch swallows that
            // exception.
            string strTransactionType = transaction.TransactionType;
            if (strTransactionType.Equals(UIData.strTransactionTypeCheck)
                || strTransactionType.Equals(UIData.strTransactionTypeCreditCard)
                || strTransactionType.Equals(UIData.strTransactionTypeTransfer)
                || strTransactionType.Equals(UIData.strTransactionTypeCreditCardCredit))
            {
                strComboboxNameType = "AddNewQBItemNameVendorSelection";
            }
            else
            {
                strComboboxNameType = "AddNewQBItemNameNoDefaultSelection";
            }
            switch (strComboboxNameType)
            {
                case "AddNewQBItemNameNoDefaultSelection":
                    addNewData.strViewType = UIData.strQBNameTypeAny;
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strAddNewRBDefaultSelectionEmpty;
                    break;
                case "AddNewQBItemNameVendorSelection":
                // Any value not matched above falls into this case, so an unrecognised workflow
                // string behaves like the vendor selection.
                default:
                    addNewData.strViewType = UIData.strQBNameTypeAny;
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strAddNewRBVendorSelection;
                    break;
            }
            strAddNewName = addNewData.strNewName;
            return GenerateAddNewXML(addNewData);
        }

        /// <summary>
        /// ComboBoxQB counterpart of the WPF add-multiple flow, with the same guard, outer
        /// catch-all and transaction-based name type. Here the combo box itself is refilled from
        /// the payee DataView and its edit portion is set. When no result comes back, the typed
        /// text is restored and marked as selected only when it is non-empty.
        /// </summary>
        public void AddNewQBNameAddMultipleWPF(ComboBoxQB ctrl, OlbTransaction transaction)
        {
            try
            {
                // Defensive programming.
                if (m_bAddNewForAddMultipleEntered)
                    return;

                m_bAddNewForAddMultipleEntered = true;
                string strUserInput;
                string strAddNewName;
                string strAddNewXML = PrepareForAddNewWPF(ctrl, transaction, out strUserInput, out strAddNewName);
                string strAddNewQBNameResult = m_MasterController.AddNewQBName(strAddNewXML);
                if (!string.IsNullOrEmpty(strAddNewQBNameResult))
                {
                    try
                    {
                        m_DataProvider.ReadQBNames();
                        if (m_MasterController.GetNonPrintableCharactersDetected())
                        {
                            m_bAddNewForAddMultipleEntered = false;
                            return;
                        }

                        DataView dataViewBillPaymentSelection = (DataView)m_DataProvider.GetQBPayeesDataBinding().DataSource;
                        OLBUIUtility.InitializeComboBox(dataViewBillPaymentSelection, ctrl);
                        ctrl.SetEditPortionText(strAddNewQBNameResult, false);
                    }
                    catch (Exception ex)
                    {
                        if (OLBUIUtility.IsXMLInvalidCharacterException(ex))
                        {
                            m_MasterController.ShowMessageBoxNonPrintableCharacters();
                        }
                        else
                        {
                            MessageBox.Show(ex.ToString());
                        }
                        m_bAddNewForAddMultipleEntered = false;
                    }
                }
                else
                {
                    bool bSelection = !string.IsNullOrEmpty(strUserInput);
                    ctrl.SetEditPortionText(strUserInput, bSelection);
                }

                HandleFocusBackToAddMultipleGridAfterAddNew(ctrl);
                m_bAddNewForAddMultipleEntered = false;
            }
            catch (Exception ex)
            {
                // Need to clear the guard here since we catch the exception and this guard
                // can block it forever.
                m_bAddNewForAddMultipleEntered = false;

            }
        }

        private string PrepareForAddNewWPF(ComboBoxQB ctrl, OlbTransaction transaction, out string strUserInput, out string strAddNewName)
        {
            string strComboboxNameType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
            AddNewData addNewData = new AddNewData();
            // The input comes from GetUserTypedTextForAddNew rather than from the displayed text,
            // as in PrepareForAddNew.
            strUserInput = ctrl.GetUserTypedTextForAddNew();
            SetParentAndNewChild(strUserInput, addNewData);
            addNewData.strViewType = string.Empty;
            addNewData.strAddNewRadioButtonDefaultSelection = string.Empty;
            string strTransactionType = transaction.TransactionType;
            if (strTransactionType.Equals(UIData.strTransactionTypeCheck)
                || strTransactionType.Equals(UIData.strTransactionTypeCreditCard)
                || strTransactionType.Equals(UIData.strTransactionTypeTransfer)
                || strTransactionType.Equals(UIData.strTransactionTypeCreditCardCredit))
            {
                strComboboxNameType = "AddNewQBItemNameVendorSelection";
            }
            else
            {
                strComboboxNameType = "AddNewQBItemNameNoDefaultSelection";
            }
            switch (strComboboxNameType)
            {
                case "AddNewQBItemNameNoDefaultSelection":
                    addNewData.strViewType = UIData.strQBNameTypeAny;
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strAddNewRBDefaultSelectionEmpty;
                    break;
                case "AddNewQBItemNameVendorSelection":
                default:
                    addNewData.strViewType = UIData.strQBNameTypeAny;
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strAddNewRBVendorSelection;
                    break;
            }
            strAddNewName = addNewData.strNewName;
            return GenerateAddNewXML(addNewData);
        }

        /// <summary>
        /// Raises m_bStopAddNew now and queues m_FuncResetStopAddNew with BeginInvoke. The delegate
        /// runs later on the control's UI thread, after the messages already waiting, so the flag
        /// stays set only while the current message is handled. BeginInvoke needs the control's
        /// window handle to exist.
        /// </summary>
        public void SetStopAddNew()
        {
            m_bStopAddNew = true;
            BeginInvoke(m_FuncResetStopAddNew);
        }

        private void ResetStopAddNew()
        {
            m_bStopAddNew = false;
        }

        /// <summary>
        /// Name add-new shared by the deposit and simple-transaction entry points. Its steps match
        /// the bill payment flow without the vendor check and without the account restore.
        /// </summary>
        public void AddNewQBName(ComboBoxQB ctrl)
        {
            // Defensive programming.
            if (m_bAddNewForAddMultipleEntered) return;
            m_bAddNewForAddMultipleEntered = true;
            string strUserInput;
            string strAddNewName;
            string strAddNewQBNameResult;
            // Building and sending the request sit in their own try: a failure there lowers the
            // guard and rethrows, while later failures are only reported.
            try
            {
                string strAddNewXML = PrepareForAddNew(ctrl, out strUserInput, out strAddNewName);
                strAddNewQBNameResult = m_MasterController.AddNewQBName(strAddNewXML);
            }
            catch
            {
                m_bAddNewForAddMultipleEntered = false;
                throw;
            }
            if (!string.IsNullOrEmpty(strAddNewQBNameResult))
            {
                try
                {
                    // The simple view's payee name is stored in m_strSimpleViewPayeeName before
                    // the names are reloaded, so the field holds the value as it stood before the
                    // rebinding.
                    m_strSimpleViewPayeeName = m_ctrlSimpleTransaction.GetPayeeName();
                    m_DataProvider.ReadQBNames();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    m_DataProvider.RefreshQBAccountsDataBinding();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    DataView dataViewBillPaymentSelection = (DataView)m_DataProvider.GetQBPayeesDataBinding().DataSource;
                    OLBUIUtility.InitializeComboBox(dataViewBillPaymentSelection, ctrl);
                    m_MasterController.DoRefreshDataBindingsAfterAddNew();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    if (null != m_UICtrl_AddMultiple)
                    {
                        m_UICtrl_AddMultiple.DoRefreshDataBindingForQBNamesAndAccounts(m_DataProvider.GetQBPayeesSplitTableDataBinding(),
                            m_DataProvider.GetQBAccountsSplitTableDataBinding());
                        if (m_MasterController.GetNonPrintableCharactersDetected())
                        {
                            m_bAddNewForAddMultipleEntered = false;
                            return;
                        }
                    }
                    // Same list check as the bill payment flow: a returned name missing from the
                    // payee list leaves the edit portion empty.
                    if (IsNameOnList(ctrl, strAddNewQBNameResult, OLBUIUtility.GetStrPayeeGridComboBox()))
                        ctrl.SetEditPortionText(strAddNewQBNameResult, false);
                    else
                        ctrl.SetEditPortionText("", false);
                }
                catch (Exception ex)
                {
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
                bool bSelection = !string.IsNullOrEmpty(strUserInput);
                ctrl.SetEditPortionText(strUserInput, bSelection);
            }
            // HandleFocusBackToGridAfterAddNew chooses the grid by which one is visible, so one
            // call serves the simple, deposit and add-multiple views.
            HandleFocusBackToGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
            return;
        }

        /// <summary>
        /// Focus returns to the add-multiple grid only when the combo box is inside a grid and the
        /// add-multiple control exists; a combo box outside a grid keeps focus.
        /// </summary>
        private void HandleFocusBackToAddMultipleGridAfterAddNew(ComboBoxQB ctrl)
        {
            if (ctrl.IsInsideGrid())
            {
                if (null != m_UICtrl_AddMultiple)
                {
                    m_UICtrl_AddMultiple.InvokeSetFocusBackToGrid();
                }
            }
        }

        /// <summary>
        /// The WPF overload skips the inside-grid check and asks the add-multiple control to
        /// refocus whenever that control exists.
        /// </summary>
        private void HandleFocusBackToAddMultipleGridAfterAddNew(System.Windows.Controls.ComboBox ctrl)
        {
            if (null != m_UICtrl_AddMultiple)
            {
                m_UICtrl_AddMultiple.InvokeSetFocusBackToGrid();
            }
        }

        /// <summary>
        /// Checks the expenses grid first, then the deposit list, then the add-multiple control,
        /// and refocuses only the first match. m_ctrlSimpleTransaction and m_ctrlDeposit are
        /// dereferenced without null checks, so they must exist when these branches are reached.
        /// </summary>
        private void HandleFocusBackToGridAfterAddNew(ComboBoxQB ctrl)
        {
            if (ctrl.IsInsideGrid())
            {
                if (m_ctrlSimpleTransaction.m_DataGridViewExpenses.Visible)
                {
                    m_ctrlSimpleTransaction.m_DataGridViewExpenses.InvokeSetFocusBackToGrid();
                }
                else if (m_ctrlDeposit.m_DataGridViewDepositList.Visible)
                {
                    m_ctrlDeposit.m_DataGridViewDepositList.InvokeSetFocusBackToGrid();
                }
                else if (null != m_UICtrl_AddMultiple)
                {
                    m_UICtrl_AddMultiple.InvokeSetFocusBackToGrid();
                }
            }
        }

        /// <summary>
        /// Sets only the default radio selection for an account add-new and leaves the view type
        /// empty. Only the find-grid-context workflow is resolved through
        /// GetGridComboBoxAccountType, which yields Bank or Default. Example: on a Transfer row
        /// that workflow resolves to "AddNewQBItemAccountTypeBank", so the selection becomes
        /// UIData.strQBAccountTypeBank; AccountsPayable is reached only when passed in directly.
        /// </summary>
        private void GetAddNewAccountData(string strComboboxAccountType, AddNewData addNewData)
        {
            addNewData.strViewType = string.Empty;
            addNewData.strAddNewRadioButtonDefaultSelection = string.Empty;
            if (strComboboxAccountType.Equals("AddNewQBItemAccountFindGridContextAddMultiple"))
            {
                strComboboxAccountType = GetGridComboBoxAccountType(strComboboxAccountType);
            }
            switch (strComboboxAccountType)
            {
                case "AddNewQBItemAccountTypeBank":
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strQBAccountTypeBank;
                    break;
                case "AddNewQBItemAccountTypeAccountsPayable":
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strQBAccountTypeAccountsPayable;
                    break;
                case "AddNewQBItemAccountTypeDefault":
                default:
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strQBAccountTypeDefault;
                    break;
            }
        }

        /// <summary>
        /// Any input other than the find-grid-context workflow returns Default, even a concrete
        /// type such as Bank. For that workflow the transaction type comes from the add-multiple
        /// control's current row when the control exists, or else from PelsaLinModel's
        /// SelectedRowItem. With neither, or with an empty type, the result is Default.
        /// </summary>
        public string GetGridComboBoxAccountType(string strComboboxAccountType)
        {
            if (strComboboxAccountType.Equals("AddNewQBItemAccountFindGridContextAddMultiple"))
            {
                string strTransactionType = "";
                // If this object is not null, then this control can search for the add multiple grid.
                // Otherwise, we need to find the state from PelsaLinModel.
                if ( m_UICtrl_AddMultiple != null )
                    strTransactionType = m_UICtrl_AddMultiple.GetCurrentRowTransactionType();
                // If the add multiple grid can't be found, this may be the wpf implementation.
                // Search for the object in the model.
                else if (PelsaLinModel.GetInstance().SelectedRowItem != null )
                    strTransactionType = PelsaLinModel.GetInstance().SelectedRowItem.TransactionType;
                if (!string.IsNullOrEmpty(strTransactionType))
                {
                    // Transfer is the only transaction type that maps to the Bank account type.
                    if (strTransactionType.Equals(UIData.strTransactionTypeTransfer))
                    {
                        strComboboxAccountType = "AddNewQBItemAccountTypeBank";
                    }
                    else
                    {
                        strComboboxAccountType = "AddNewQBItemAccountTypeDefault";
                    }
                }
                else
                {
                    strComboboxAccountType = "AddNewQBItemAccountTypeDefault";
                }
            }
            else
            {
                strComboboxAccountType = "AddNewQBItemAccountTypeDefault";
            }
            return strComboboxAccountType;
        }

        /// <summary>
        /// Turns the combo box's name workflow into a view type and a default radio selection. The
        /// two context workflows are resolved in order, grid context first and then simple-view
        /// context, before the switch. Example: a simple-view context while a journal pane is shown
        /// resolves to "AddNewQBItemNameNoDefaultSelection", which gives strQBNameTypeAny with the
        /// empty default selection. A grid context that GetGridComboBoxNameType leaves unchanged,
        /// and any other unknown value, falls to the vendor selection.
        /// </summary>
        private void GetAddNewNameData(string strComboboxNameType, AddNewData addNewData)
        {
            addNewData.strViewType = string.Empty;
            addNewData.strAddNewRadioButtonDefaultSelection = string.Empty;
            if (strComboboxNameType.Equals("AddNewQBItemNameFindGridContext"))
            {
                strComboboxNameType = GetGridComboBoxNameType(strComboboxNameType);
            }
            if (strComboboxNameType.Equals("AddNewQBItemNameFindSimpleViewContext"))
            {
                strComboboxNameType = GetSimpleViewComboBoxNameType(strComboboxNameType);
            }
            switch (strComboboxNameType)
            {
                case "AddNewQBItemNameNoDefaultSelection":
                    addNewData.strViewType = UIData.strQBNameTypeAny;
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strAddNewRBDefaultSelectionEmpty;
                    break;
                // This case and the first keep strQBNameTypeAny and vary only the radio selection.
                // The next two narrow the view type to customer or vendor and leave the radio
                // selection empty.
                case "AddNewQBItemNameCustomerJobSelection":
                    addNewData.strViewType = UIData.strQBNameTypeAny;
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strQBNameTypeCustomerJob;
                    break;
                case "AddNewQBNameViewTypeCustomerJob":
                    addNewData.strViewType = UIData.strQBNameViewTypeCustomer;
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strAddNewRBDefaultSelectionEmpty;
                    break;
                case "AddNewQBItemNameVendorViewType":
                    addNewData.strViewType = UIData.strQBNameViewTypeVendor;
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strAddNewRBDefaultSelectionEmpty;
                    break;
                case "AddNewQBItemNameVendorSelection":
                default:
                    addNewData.strViewType = UIData.strQBNameTypeAny;
                    addNewData.strAddNewRadioButtonDefaultSelection = UIData.strAddNewRBVendorSelection;
                    break;
            }
        }

        /// <summary>
        /// Encodes each of the four fields with SpecialXMLencode and writes the encoded values back
        /// into addNewData. It then joins the tags in a fixed order: root, header, parent name,
        /// view type, default view, user input, footer and end root. Because the fields are
        /// overwritten, a second call on the same AddNewData would encode them twice.
        /// </summary>
        private string GenerateAddNewXML(AddNewData addNewData)
        {
            addNewData.strParentName = OLBUIUtility.SpecialXMLencode(addNewData.strParentName);
            addNewData.strViewType = OLBUIUtility.SpecialXMLencode(addNewData.strViewType);
            addNewData.strAddNewRadioButtonDefaultSelection = OLBUIUtility.SpecialXMLencode(addNewData.strAddNewRadioButtonDefaultSelection);
            addNewData.strNewName = OLBUIUtility.SpecialXMLencode(addNewData.strNewName);
            StringBuilder strResult = new StringBuilder();
            AddNewQBEdListItemXMLTags AddNewQBEdListItemXMLTagsInstance = new AddNewQBEdListItemXMLTags();
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetRootTag());
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetHeaderTag());
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetBeginParentNameTag());
            strResult.Append(addNewData.strParentName);
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetEndParentNameTag());
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetBeginViewTypeTag());
            strResult.Append(addNewData.strViewType);
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetEndViewTypeTag());
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetBeginDefaultViewTag());
            strResult.Append(addNewData.strAddNewRadioButtonDefaultSelection);
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetEndDefaultViewTag());
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetBeginUserInputTag());
            strResult.Append(addNewData.strNewName);
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetEndUserInputTag());
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetFooterTag());
            strResult.Append(AddNewQBEdListItemXMLTagsInstance.GetEndRootTag());
            return strResult.ToString();
        }

        /// <summary>
        /// While add-multiple is running, only the current add-multiple row decides: an expense,
        /// credit card charge or credit card payment row gets vendor selection, and any other row
        /// gets no default. Otherwise the pane type decides. Expense and credit card panes use the
        /// vendor view type when the selected row's account is AP or sales tax, and the customer
        /// view type otherwise. Bill payment uses the vendor view type, and deposit and journal
        /// panes get no default. Any other pane returns the input unchanged.
        /// </summary>
        string GetGridComboBoxNameType(string strComboboxNameType)
        {
            if (m_bIsAddMultipleRunning)
            {
                if (IsAddMultipleExpenseOrCCChargeOrCCPayment())
                {
                    strComboboxNameType = "AddNewQBItemNameVendorSelection";
                }
                else
                {
                    strComboboxNameType = "AddNewQBItemNameNoDefaultSelection";
                }
            }
            else if (IsRHSExpenseOrCCChargeOrCCCredit())
            {
                if(IsRHSGridAccountTypeAPOrSalesTaxPayable())
                {
                    strComboboxNameType = "AddNewQBItemNameVendorViewType";
                }
                else
                {
                    strComboboxNameType = "AddNewQBNameViewTypeCustomerJob";
                }
            }
            else if (IsRHSBillPayment())
            {
                strComboboxNameType = "AddNewQBItemNameVendorViewType";
            }
            else if (IsRHSDepositOrGeneralJournal())
            {
                strComboboxNameType = "AddNewQBItemNameNoDefaultSelection";
            }
            return strComboboxNameType;
        }

        /// <summary>
        /// Ignores its argument: it returns vendor selection unless a journal pane (money in or
        /// out) is current, in which case it returns no default selection.
        /// </summary>
        string GetSimpleViewComboBoxNameType(string strComboboxNameType)
        {
            strComboboxNameType = "AddNewQBItemNameVendorSelection";
            if (IsRHSGeneralJournal())
            {
                strComboboxNameType = "AddNewQBItemNameNoDefaultSelection";
            }
            return strComboboxNameType;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so m_UICtrl_AddMultiple is called only while add-multiple
        /// is running, and it must not be null at that time.
        /// </summary>
        private bool IsAddMultipleExpenseOrCCChargeOrCCPayment()
        {
            return (m_bIsAddMultipleRunning && m_UICtrl_AddMultiple.IsUnMatchedGridCurrentSelectionExpenseOrCCChargeOrCCPayment());
        }

        /// <summary>
        /// True for the four listed pane types. String.Equals compares ordinally, so the case must
        /// match exactly, and a null pane type from GetCurrentRHSPaneType would throw.
        /// </summary>
        private bool IsRHSExpenseOrCCChargeOrCCCredit()
        {
            string strCurrentRHSPanetType = m_MasterController.GetCurrentRHSPaneType();
            if (strCurrentRHSPanetType.Equals(Resource.StrExpense))
            {
                return true;
            }
            else if (strCurrentRHSPanetType.Equals(Resource.StrCreditCardCharge))
            {
                return true;
            }
            else if (strCurrentRHSPanetType.Equals(Resource.StrCreditCardCredit))
            {
                return true;
            }
            else if (strCurrentRHSPanetType.Equals(Resource.StrRecognizedTransactionCCCharge))
            {
                return true;
            }
            return false;
        }

        private bool IsRHSBillPayment()
        {
            if (m_MasterController.GetCurrentRHSPaneType().Equals(Resource.StrPayQBBill))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True for a deposit pane, or for either journal pane through IsRHSGeneralJournal.
        /// </summary>
        private bool IsRHSDepositOrGeneralJournal()
        {
            if (m_MasterController.GetCurrentRHSPaneType().Equals(Resource.StrDeposit))
            {
                return true;
            }
            return IsRHSGeneralJournal();
        }

        private bool IsRHSGeneralJournal()
        {
            string strCurrentRHSPanetType = m_MasterController.GetCurrentRHSPaneType();
            if (strCurrentRHSPanetType.Equals(Resource.StrJournalMoneyIn))
            {
                return true;
            }
            else if (strCurrentRHSPanetType.Equals(Resource.StrJournalMoneyOut))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the account name of the simple transaction's selected row, and an empty name gives
        /// false. Otherwise the result is true when GetAccountType returns the AP type or
        /// GetAccountSpecialType returns the sales-tax special type, checked in that order.
        /// </summary>
        private bool IsRHSGridAccountTypeAPOrSalesTaxPayable()
        {
            string strAccountName = m_ctrlSimpleTransaction.GetAccountNameForCurrentySelectedRow();
            if (!string.IsNullOrEmpty(strAccountName))
            {
                System.Web.HttpUtility.HtmlDecode(strAccountName);
                if (GetAccountType(strAccountName).Equals(Resource.StrAccountTypeAP))
                {
                    return true;
                }
                if (GetAccountSpecialType(strAccountName).Equals(UIData.strAccountSpecialTypeSalesTax))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The per-view class entry points all delegate to AddNewQBClass with no extra steps.
        /// </summary>
        public void AddNewQBClassForCCPayment(ComboBoxQB ctrl)
        {
            AddNewQBClass(ctrl);
        }

        public void AddNewQBClassForBillPayment(ComboBoxQB ctrl)
        {
            AddNewQBClass(ctrl);
        }

        public void AddNewQBClassForDeposit(ComboBoxQB ctrl)
        {
            AddNewQBClass(ctrl);
        }

        public void AddNewQBClassForSimpleTransaction(ComboBoxQB ctrl)
        {
            AddNewQBClass(ctrl);
        }

        /// <summary>
        /// Class add-new for the add-multiple grid. Unlike name add-new, no view type or default
        /// selection is chosen before the XML is built, and the request goes to AddNewQBClass. One
        /// try block covers the whole flow, so any failure, including one from building or sending
        /// the request, is shown in a message box and swallowed, after which the focus restore and
        /// guard reset still run.
        /// </summary>
        public void AddNewQBClassAddMultiple(ComboBoxQB ctrl)
        {
            // Defensive programming.
            if (m_bAddNewForAddMultipleEntered) return;
            m_bAddNewForAddMultipleEntered = true;
            try
            {
                string strComboboxClassType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
                AddNewData addNewData = new AddNewData();
                string strUserInput = ctrl.GetUserTypedTextForAddNew();
                string strAddNewClassResult = string.Empty;
                SetParentAndNewChild(strUserInput, addNewData);
                string strAddNewXML = GenerateAddNewXML(addNewData);
                strAddNewClassResult = m_MasterController.AddNewQBClass(strAddNewXML);
                if (!string.IsNullOrEmpty(strAddNewClassResult))
                {
                    // Classes are reloaded before the master rebinding. The non-printable flag is
                    // checked after this reload and after the add-multiple rebinding.
                    m_DataProvider.ReadQBClasses();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    m_MasterController.DoRefreshDataBindingsAfterAddNew();
                    if (null != m_UICtrl_AddMultiple)
                    {
                        m_UICtrl_AddMultiple.DoRefreshDataBindingForClasses(m_DataProvider.GetQBClassesSplitTableDataBinding());
                        if (m_MasterController.GetNonPrintableCharactersDetected())
                        {
                            m_bAddNewForAddMultipleEntered = false;
                            return;
                        }
                    }
                    // The combo box is refilled from the class split-table DataView only when it
                    // sits inside a grid; otherwise it keeps its items and only its text is set.
                    if (null != ctrl)
                    {
                        if (ctrl.IsInsideGrid())
                        {
                            OLBUIUtility.InitializeComboBox((DataView)m_DataProvider.GetQBClassesSplitTableDataBinding().DataSource, ctrl);
                        }
                    }
                    ctrl.SetEditPortionText(strAddNewClassResult, false);
                }
                else
                {
                    bool bSelection = !string.IsNullOrEmpty(strUserInput);
                    ctrl.SetEditPortionText(strUserInput, bSelection);
                }
            }
            catch (Exception ex)
            {
                if (OLBUIUtility.IsXMLInvalidCharacterException(ex))
                {
                    m_MasterController.ShowMessageBoxNonPrintableCharacters();
                }
                else
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            HandleFocusBackToAddMultipleGridAfterAddNew(ctrl);
            m_bAddNewForAddMultipleEntered = false;
        }

        /// <summary>
        /// WPF add-multiple class add-new: it builds the same request as AddNewQBClassAddMultiple.
        /// After the class reload it skips the master and add-multiple rebinding, refills any
        /// non-null combo box from the class split-table DataView and does not move focus. The
        /// guard is lowered at the end, also after a caught error.
        /// </summary>
        public void AddNewQBClassAddMultipleForWPF(ComboBoxQB ctrl)
        {
            // Defensive programming.
            if (m_bAddNewForAddMultipleEntered) return;
            m_bAddNewForAddMultipleEntered = true;
            try
            {
                string strComboboxClassType = ctrl.GetComboBoxUserData().GetAddNewQBItemWorkflowType();
                AddNewData addNewData = new AddNewData();
                string strUserInput = ctrl.GetUserTypedTextForAddNew();
                string strAddNewClassResult = string.Empty;
                SetParentAndNewChild(strUserInput, addNewData);
                string strAddNewXML = GenerateAddNewXML(addNewData);
                strAddNewClassResult = m_MasterController.AddNewQBClass(strAddNewXML);
                if (!string.IsNullOrEmpty(strAddNewClassResult))
                {
                    m_DataProvider.ReadQBClasses();
                    if (m_MasterController.GetNonPrintableCharactersDetected())
                    {
                        m_bAddNewForAddMultipleEntered = false;
                        return;
                    }
                    if (null != ctrl)
                    {
                        OLBUIUtility.InitializeComboBox((DataView)m_DataProvider.GetQBClassesSplitTableDataBinding().DataSource, ctrl);
                    }
                    ctrl.SetEditPortionText(strAddNewClassResult, false);
                }
                else
                {
                    bool bSelection = !string.IsNullOrEmpty(strUserInput);
                    ctrl.SetEditPortionText(strUserInput, bSelection);
                }
            }
            catch (Exception ex)
            {
                if (OLBUIUtility.IsXMLInvalidCharacterException(ex))
                {
                    m_MasterController.ShowMessageBoxNonPrintableCharacters();
                }
                else
                {
                    MessageBox.Show(ex.ToString());
                }
            }
            m_bAddNewForAddMultipleEntered = false;
        }
    }
}
