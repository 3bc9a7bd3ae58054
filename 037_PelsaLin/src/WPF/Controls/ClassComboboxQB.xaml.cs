/*
 * Links an embedded QB combo box to an OlbTransaction's TargClass through EmbeddedCombobox
 * overrides. It wires an add-new handler from the current workflow and fills the list from the
 * model's QB classes source. Unlike the account combo, it sets no preference delegate, clears no
 * error and has no split case.
 */
using PelsaLin.WPF.Model;
using OLBUICustomControlLibrary;
using System;
using System.Data;

namespace PelsaLin.WPF.Controls
{
    /// <summary>
    /// Interaction logic for ClassComboboxQB.xaml
    /// </summary>
    public partial class ClassComboboxQB : EmbeddedCombobox
    {
        public ClassComboboxQB()
        {
            InitializeComponent();
        }

        protected override void InitializeCombo(ComboBoxQB control)
        {
            UICtrl_PelsaLin currentWorkflow = PelsaLinModel.GetInstance().GetCurrentWorkflow();
            ComboBoxUserData comboBoxUserData = new ComboBoxUserData();
            // FenrivexClass is passed along with the add-new handler as its user data.
            comboBoxUserData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.FenrivexClass);
            control.SetAddNewHandler(currentWorkflow.AddNewQBClassAddMultipleForWPF, comboBoxUserData);
        }

        protected override string GetDataContextData(OlbTransaction currentTransaction)
        {
            return currentTransaction.TargClass;
        }

        protected override void SetDataContextData(OlbTransaction currentTransaction, string value)
        {
            // Replacing one non-empty class with another, such as "East" to "West", adds TransId
            // to the shared ManualEditTxns once. Setting a class on an empty field, or clearing
            // it, is not recorded.
            if (!string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(currentTransaction.TargClass) && !OlbTransaction.ManualEditTxns.Contains(currentTransaction.TransId))
            {
                OlbTransaction.ManualEditTxns.Add(currentTransaction.TransId);
            }
            currentTransaction.TargClass = value;
        }

        private void LoadDataAsync()
        {
            OLBUIUtility.InitializeComboBoxAsync(PelsaLinModel.GetInstance().GetQBClassesSource(), embeddedComboQB);                        
            SetSelectedText();
        }

        protected override void LoadComboData(ComboBoxQB control)
        {
            DataView qBClassesSource = PelsaLinModel.GetInstance().GetQBClassesSource();
            // More than 500 rows with empty text defers the fill. The text is set at once, then a
            // pool thread waits 100 ms and calls LoadDataAsync through the combo's Invoke.
            if (string.IsNullOrEmpty(control.Text) && qBClassesSource.Count > 500)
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
                OLBUIUtility.InitializeComboBox(qBClassesSource, control);
                SetSelectedText();
            }
        }

        protected override void InvokeAddNew()
        {
            PelsaLinModel.GetInstance().GetCurrentWorkflow().AddNewQBClassAddMultipleForWPF(embeddedComboQB);
        }
    }
}
