using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Forms.Integration;

namespace PelsaLin.WPF.Model
{
    /// <summary>
    /// A transaction of the bank-feeds review; its status as the list shows it.
    /// </summary>
    public class DravavanTransaction
    {
        public enum Status
        {
            None,
            [Description("Unmatched")]
            UnMatched,
            Matched,
            Renamed,
        }
    }

    /// <summary>
    /// One downloaded transaction as a row of the WPF review grid: what the user chose for it (payee, account, class)
    /// and the errors shown beside them.
    /// </summary>
    public class OlbTransaction : DravavanTransaction, INotifyPropertyChanged
    {
        /// <summary>Transactions whose payee, account or class the user changed by hand.</summary>
        public static List<string> ManualEditTxns = new List<string>();

        private string m_strPayeeName = string.Empty;
        private string m_strAccount = string.Empty;
        private string m_strTargClass = string.Empty;
        private string m_strPayeeError = string.Empty;
        private string m_strAccountError = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public string TransId { get; set; }
        public string TransactionType { get; set; }
        public string AccountAssociationNumber { get; set; } = UIData.strZero;
        public Status CurrentStatus { get; set; }

        public string PayeeName { get { return m_strPayeeName; } set { Set(ref m_strPayeeName, value, "PayeeName"); } }
        public string Account { get { return m_strAccount; } set { Set(ref m_strAccount, value, "Account"); } }
        public string TargClass { get { return m_strTargClass; } set { Set(ref m_strTargClass, value, "TargClass"); } }
        public string PayeeError { get { return m_strPayeeError; } set { Set(ref m_strPayeeError, value, "PayeeError"); } }
        public string AccountError { get { return m_strAccountError; } set { Set(ref m_strAccountError, value, "AccountError"); } }

        private void Set(ref string strField, string strValue, string strName)
        {
            strField = strValue ?? string.Empty;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(strName));
        }
    }

    /// <summary>
    /// The WPF review's shared state: the window (workflow) whose lists the grid's combo boxes show, and the row selected.
    /// </summary>
    public class PelsaLinModel
    {
        private static readonly PelsaLinModel m_Instance = new PelsaLinModel();
        private UICtrl_PelsaLin m_CurrentWorkflow;

        /// <summary>Raised when the lists changed (an item was added), so the combo boxes load them again.</summary>
        public event EventHandler ComboListRefreshed;

        public static PelsaLinModel GetInstance() { return m_Instance; }

        public OlbTransaction SelectedRowItem { get; set; }

        public void SetCurrentWorkflow(UICtrl_PelsaLin workflow) { m_CurrentWorkflow = workflow; }
        public UICtrl_PelsaLin GetCurrentWorkflow() { return m_CurrentWorkflow; }

        public DataView GetQBPayeeSource() { return m_CurrentWorkflow.GetDataProvider().GetQBPayeesDataBinding().DataSource as DataView; }
        public DataView GetQBAccountsSource() { return m_CurrentWorkflow.GetDataProvider().GetQBAccountsDataBinding().DataSource as DataView; }
        public DataView GetQBClassesSource() { return m_CurrentWorkflow.GetDataProvider().GetQBClassesSplitTableDataBinding().DataSource as DataView; }

        public void RefreshWPFComboList()
        {
            ComboListRefreshed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A grid cell's combo box in the WPF review: a ComboBoxQB hosted in WPF, bound to one value of the row's
    /// OlbTransaction; the subclasses say which value, which list and which add-new form.
    /// </summary>
    public abstract class EmbeddedCombobox : System.Windows.Controls.UserControl
    {
        protected readonly ComboBoxQB embeddedComboQB = new ComboBoxQB();

        protected EmbeddedCombobox()
        {
            Content = new WindowsFormsHost { Child = embeddedComboQB };
            Loaded += (sender, e) =>
            {
                InitializeCombo(embeddedComboQB);
                LoadComboData(embeddedComboQB);
            };
            PelsaLinModel.GetInstance().ComboListRefreshed += (sender, e) => LoadComboData(embeddedComboQB);
            embeddedComboQB.TextChanged += (sender, e) =>
            {
                if (DataContext is OlbTransaction transaction && GetDataContextData(transaction) != embeddedComboQB.Text)
                    SetDataContextData(transaction, embeddedComboQB.Text);
            };
            DataContextChanged += (sender, e) => SetSelectedText();
        }

        protected abstract void InitializeCombo(ComboBoxQB control);
        protected abstract string GetDataContextData(OlbTransaction currentTransaction);
        protected abstract void SetDataContextData(OlbTransaction currentTransaction, string value);
        protected abstract void LoadComboData(ComboBoxQB control);
        protected abstract void InvokeAddNew();

        /// <summary>Opens the host's new-item form for what is typed (the grid's add-new command).</summary>
        public void AddNew()
        {
            InvokeAddNew();
        }

        /// <summary>Shows the row's value in the combo box.</summary>
        protected void SetSelectedText()
        {
            if (DataContext is OlbTransaction transaction)
            {
                Action show = () => embeddedComboQB.SetFormattedText(GetDataContextData(transaction));
                if (embeddedComboQB.InvokeRequired)
                    embeddedComboQB.Invoke(show);
                else
                    show();
            }
        }
    }
}
