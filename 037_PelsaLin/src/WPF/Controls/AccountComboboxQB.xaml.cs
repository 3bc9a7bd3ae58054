/*
 * Links an embedded QB combo box to an OlbTransaction's Account through EmbeddedCombobox
 * overrides. It wires the add-new and preference delegates from the current workflow, fills the
 * list from the model's QB accounts source, and reads or writes the account, clearing AccountError
 * on each write. Large lists with no typed text are filled later from a thread-pool callback.
 */
using PelsaLin.WPF.Model;
using OLBUICustomControlLibrary;
using System;
using System.Data;

namespace PelsaLin.WPF.Controls
{
    /// <summary>
    /// Interaction logic for AccountComboboxQB.xaml
    /// </summary>
    public partial class AccountComboboxQB : EmbeddedCombobox
    {
        public AccountComboboxQB()
        {
            InitializeComponent();
        }

        protected override void InitializeCombo(ComboBoxQB control)
        {
            UICtrl_PelsaLin currentWorkflow = PelsaLinModel.GetInstance().GetCurrentWorkflow();
            ComboBoxUserData comboBoxUserData = new ComboBoxUserData();
            // FenrivexBankAccountOnly is passed along with the add-new handler as its user data.
            comboBoxUserData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.FenrivexBankAccountOnly);
            control.SetAddNewHandler(currentWorkflow.AddNewQBAccountAddMultipleForWPF, comboBoxUserData);
            control.SetDelegateGetPreference(currentWorkflow.GetPreference);
        }

        protected override string GetDataContextData(OlbTransaction currentTransaction)
        {
            return currentTransaction.Account;
        }

        protected override void SetDataContextData(OlbTransaction currentTransaction, string value)
        {
            currentTransaction.AccountError = string.Empty;
            // An empty value on a Matched transaction whose AccountAssociationNumber equals
            // UIData.strSplit stores "-Split-" rather than a blank account.
            if (string.IsNullOrEmpty(value) && currentTransaction.AccountAssociationNumber.Equals(UIData.strSplit) && currentTransaction.CurrentStatus == OlbTransaction.Status.Matched)
            {
                currentTransaction.Account = "-Split-";
            }
            else
            {
                // The transaction is marked as manually edited only when a non-empty value
                // replaces a non-empty account. For example, "Checking" to "Savings" adds TransId,
                // but "" to "Savings" does not, and Contains keeps each id in the collection once.
                if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(currentTransaction.Account) && !OlbTransaction.ManualEditTxns.Contains(currentTransaction.TransId))
                {
                    OlbTransaction.ManualEditTxns.Add(currentTransaction.TransId);
                }
                currentTransaction.Account = value;
            }
        }

        private void LoadDataAsync()
        {
            OLBUIUtility.InitializeComboBoxAsync(PelsaLinModel.GetInstance().GetQBAccountsSource(), embeddedComboQB);
            SetSelectedText();
        }

        protected override void LoadComboData(ComboBoxQB control)
        {
            DataView qBAccountsSource = PelsaLinModel.GetInstance().GetQBAccountsSource();
            // With no typed text and more than 500 rows, the text is set first. The list is then
            // filled after a 100 ms pause on a pool thread, by calling back through the combo's
            // Invoke.
            if (string.IsNullOrEmpty(control.Text) && qBAccountsSource.Count > 500)
            {
                SetSelectedText();
                System.Threading.ThreadPool.QueueUserWorkItem((state) =>
                {
                    System.Threading.Thread.Sleep(100);
                    this.embeddedComboQB.Invoke(new Action(() =>
                    {
                        LoadDataAsync();
                    }));
                });
            }
            else
            {
                OLBUIUtility.InitializeComboBox(qBAccountsSource, control);
                SetSelectedText();
            }
        }

        protected override void InvokeAddNew()
        {
            PelsaLinModel.GetInstance().GetCurrentWorkflow().AddNewQBAccountAddMultipleForWPF(embeddedComboQB);
        }
    }
}
