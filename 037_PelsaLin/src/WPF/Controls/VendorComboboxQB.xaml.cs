/*
 * Binds a payee combobox to the OlbTransaction set as DataContext, reading and writing its
 * PayeeName, filling the list from the model's payee DataView and sending add-new requests to the
 * current workflow. How the list loads depends on its size: a list of more than 500 rows with
 * empty text is filled later, off a thread-pool hop, and any other list is filled at once.
 */
using System;
using System.Data;
using System.Threading;
using System.Windows;
using OLBUICustomControlLibrary;
using PelsaLin.WPF.Model;
namespace PelsaLin.WPF.Controls
{
    public partial class VendorComboboxQB : EmbeddedCombobox
    {
        public VendorComboboxQB()
        {
            InitializeComponent();
        }
        protected override void InitializeCombo(ComboBoxQB control)
        {
            var uData = new ComboBoxUserData();
            uData.SetAddNewQBItemWorkflowType(ComboBoxUserData.enumAddNewQBItemWorkflowType.TaxNumberWithDisplayAddMultiple);
            // The user data carries the add-new workflow type into the handler registered here.
            control.SetAddNewHandler(AddNewQBNameAddMultipleWPF, uData);
            UICtrl_PelsaLin currentWorkflow = PelsaLinModel.GetInstance().GetCurrentWorkflow();
            // The delegate is bound to the workflow that is current at initialization.
            control.SetDelegateGetPreference(currentWorkflow.GetPreference);
        }
        public void AddNewQBNameAddMultipleWPF(ComboBoxQB control)
        {
            // Without an OlbTransaction as DataContext, add-new does nothing.
            if (this.DataContext is OlbTransaction currentTransaction)
            {
                PelsaLinModel.GetInstance().GetCurrentWorkflow().AddNewQBNameAddMultipleWPF(control, currentTransaction);
            }
        }

        protected override string GetDataContextData(OlbTransaction currentTransaction)
        {
            return currentTransaction.PayeeName;
        }

        protected override void SetDataContextData(OlbTransaction currentTransaction, string value)
        {
            // The error is cleared before the name is set, so any new value drops the earlier
            // error.
            currentTransaction.PayeeError = "";
            currentTransaction.PayeeName = value;
        }
        
        void LoadDataAsync()
        {
            OLBUIUtility.InitializeComboBoxAsync(PelsaLinModel.GetInstance().GetQBPayeeSource(), embeddedComboQB);
            SetSelectedText();
        }

        protected override void LoadComboData(ComboBoxQB control)
        {
            DataView sourceView = PelsaLinModel.GetInstance().GetQBPayeeSource();
            // For example, empty text with 600 rows takes the deferred path, while 500 rows, or
            // any typed text, loads at once.
            if (string.IsNullOrEmpty(control.Text) && sourceView.Count > 500)
            {
                ThreadPool.QueueUserWorkItem((state) =>
                                                {
                                                    // The current text is shown first, the pool thread
                                                    // waits 100 ms, then the async fill runs back
                                                    // through Invoke on the control.
                                                    embeddedComboQB.Invoke(new Action(() => SetSelectedText()));
                                                    Thread.Sleep(100);
                                                    embeddedComboQB.Invoke(new Action(() =>
                                                    {
                                                        LoadDataAsync();
                                                    }));
                                                });
            }
            else
            {                
                OLBUIUtility.InitializeComboBox(sourceView, control);
                SetSelectedText();
            }
        }
        protected override void InvokeAddNew()
        {
            // Unlike the handler above, this always passes embeddedComboQB instead of a supplied
            // control.
            if (this.DataContext is OlbTransaction currentTransaction)
            {
                PelsaLinModel.GetInstance().GetCurrentWorkflow().AddNewQBNameAddMultipleWPF(embeddedComboQB, currentTransaction);
            }
        }

    }
}
