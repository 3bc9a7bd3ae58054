/*
 * Defines the contracts that transactions and right-hand panes meet, and turns transactions into
 * the host's XML request. TransactionCreator opens a Transactions root element when it is
 * constructed. Each AddTransaction call then writes one Transaction element, built from the
 * ITransaction getters and its target cursor. CreateXMLTransactionString must come last: it closes
 * the root and returns the text. The tag classes return fixed literal tags, so callers can build
 * the ID and add-new requests by joining strings.
 */
using System.Collections;
using System.IO;
using System.Xml;

namespace PelsaLin
{
    /// <summary>
    /// A transaction to be written to the register: its header and its targets (split lines), walked with
    /// SetFirstTarget / SetNextTarget.
    /// </summary>
    public interface ITransaction
    {
        string GetSpecialInstructions();
        TxnType GetTransactionType();
        string GetTransactionTypeString();
        string GetDate();
        string GetNumber();
        string GetName();
        string GetAmount();
        string GetAccount();
        string GetMemo();
        /// <summary>
        /// SetFirstTarget and SetNextTarget move a cursor over the split lines, and the GetTarget
        /// getters below read whichever line the cursor is on. A caller must therefore set the
        /// cursor before it reads any target.
        /// </summary>
        TargetStatus SetFirstTarget();
        TargetStatus SetNextTarget();
        string GetTargetAccount();
        string GetTargetAmount();
        string GetTargetMemo();
        string GetTargetName();
        string GetTargetClass();
        string GetTargetBillable();
        string GetTargetCheckNumber();
        string GetTargetTransactionTypeString();
        string GetTargetType();
        string GetTargetRecNum();
        string GetTargetPayment();
    }

    /// <summary>
    /// A pane of the right-hand side: shown for the selected downloaded transaction by its type and status.
    /// </summary>
    public interface IRightHandSideUI
    {
        string GetPaneTypeName();
        void RestoreRHSStateAccountListChanged(TransactionInfo currentTransactionInfo, Hashtable selectedNames);
        void RestoreRHSStateQBNamesListChanged(TransactionInfo currentTransactionInfo, Hashtable selectedNames);
        bool GetSelectedNamesIndexes(Hashtable selectedNames);
        void Show();
        void Hide();
        void DoRefreshDataBindingsAfterAddNew();
        void Initialize();
        void Fill();
        void SaveCurrentView();
        void RestoreCurrentView();
        void Clear();
        /// <summary>
        /// Takes the same downloaded-transaction ID and renaming-rule data that
        /// TransactionCreator.AddTransaction writes. The bool lets the pane report whether the save
        /// went ahead.
        /// </summary>
        bool Save(string strOLBTxnID, RenamingRulesData renamingRulesData);
        void Edit(string strOLBTxnID, RenamingRulesData renamingRulesData);
        string GetEditMenuTitle();
        int GetRowIndexForCellInitiatingAddNew();
        void LaunchRHView(WPF.Model.OlbTransaction transaction);
        TransactionOption GetCurrentOptionSelection();
        void RepositionPanelUp();
        void RepositionPanelDown();
        bool ValidationBeforeSave();
    }

    /// <summary>
    /// Builds the host's create-transaction request from one or more transactions.
    /// </summary>
    public class TransactionCreator
    {
        /// <summary>
        /// Buffers the whole request. m_Writer writes into it, so the text builds up across every
        /// AddTransaction call until the request is finished.
        /// </summary>
        private readonly StringWriter m_Text = new StringWriter();
        private readonly XmlWriter m_Writer;

        public TransactionCreator()
        {
            // No XML declaration is written, so the returned string begins with the root element.
            // The Transactions root opened here stays open until CreateXMLTransactionString closes
            // it.
            m_Writer = XmlWriter.Create(m_Text, new XmlWriterSettings { OmitXmlDeclaration = true, Indent = true });
            m_Writer.WriteStartElement("Transactions");
        }

        /// <summary>
        /// Writes one Transaction element in a fixed order: the ID, the header fields, an optional
        /// RenamingRule, and then one Target element per split line.
        /// </summary>
        public void AddTransaction(ITransaction transaction, string strOLBTxnID, RenamingRulesData renamingRulesData)
        {
            m_Writer.WriteStartElement("Transaction");
            m_Writer.WriteElementString("OLBTxnID", strOLBTxnID);
            m_Writer.WriteElementString("Type", transaction.GetTransactionTypeString());
            m_Writer.WriteElementString("Date", transaction.GetDate());
            m_Writer.WriteElementString("Number", transaction.GetNumber());
            m_Writer.WriteElementString("Name", transaction.GetName());
            m_Writer.WriteElementString("Amount", transaction.GetAmount());
            m_Writer.WriteElementString("Account", transaction.GetAccount());
            m_Writer.WriteElementString("Memo", transaction.GetMemo());
            m_Writer.WriteElementString("SpecialInstructions", transaction.GetSpecialInstructions());
            // A rule goes out only when a register name is set. For example, data holding a
            // downloaded name but an empty strQBName adds no RenamingRule element.
            if (renamingRulesData != null && !string.IsNullOrEmpty(renamingRulesData.strQBName))
            {
                m_Writer.WriteStartElement("RenamingRule");
                m_Writer.WriteElementString("DownloadedName", renamingRulesData.strDownloadedName);
                m_Writer.WriteElementString("QBName", renamingRulesData.strQBName);
                m_Writer.WriteElementString("DownloadedMemo", renamingRulesData.strDownloadedMemo);
                m_Writer.WriteEndElement();
            }
            // The return value of SetFirstTarget is not checked, and the do-while body runs before
            // any status test, so every transaction gets at least one Target element. Suppose
            // SetNextTarget returns TargetNext once and then TargetEnd: two Target elements are
            // written and the loop stops.
            transaction.SetFirstTarget();
            do
            {
                m_Writer.WriteStartElement("Target");
                m_Writer.WriteElementString("Account", transaction.GetTargetAccount());
                m_Writer.WriteElementString("Amount", transaction.GetTargetAmount());
                m_Writer.WriteElementString("Memo", transaction.GetTargetMemo());
                m_Writer.WriteElementString("Name", transaction.GetTargetName());
                m_Writer.WriteElementString("Class", transaction.GetTargetClass());
                m_Writer.WriteElementString("Billable", transaction.GetTargetBillable());
                m_Writer.WriteElementString("CheckNumber", transaction.GetTargetCheckNumber());
                m_Writer.WriteElementString("TxnType", transaction.GetTargetTransactionTypeString());
                m_Writer.WriteElementString("Type", transaction.GetTargetType());
                m_Writer.WriteElementString("RecNum", transaction.GetTargetRecNum());
                m_Writer.WriteElementString("Payment", transaction.GetTargetPayment());
                m_Writer.WriteEndElement();
            } while (transaction.SetNextTarget() != TargetStatus.TargetEnd);
            // Closes the Transaction element opened at the start of this method, so the next call
            // starts a sibling under the root.
            m_Writer.WriteEndElement();
        }

        /// <summary>
        /// Call this once, after the last AddTransaction. Flush pushes the writer's buffered output
        /// into m_Text before the text is read, so the returned string holds every element written
        /// so far.
        /// </summary>
        public string CreateXMLTransactionString()
        {
            m_Writer.WriteEndElement();
            m_Writer.Flush();
            return m_Text.ToString();
        }
    }

    /// <summary>
    /// Tags of the list of downloaded transaction IDs sent to the host (accept all matched, delete).
    /// </summary>
    public class OLBIDsXMLTags
    {
        /// <summary>
        /// Returns finished tag text with the angle brackets included. Nothing is escaped here, so
        /// callers put ID text between the begin and end tags themselves.
        /// </summary>
        public string GetHeaderTag() { return "<OLBIDs>"; }
        public string GetFooterTag() { return "</OLBIDs>"; }
        public string GetBeginOLBDataTag() { return "<OLBData>"; }
        public string GetEndOLBDataTag() { return "</OLBData>"; }
        public string GetBeginIDTag() { return "<ID>"; }
        public string GetEndIDTag() { return "</ID>"; }
    }

    /// <summary>
    /// Tags of the add-new list item request sent to the host (its new name / account / class form).
    /// </summary>
    public class AddNewQBEdListItemXMLTags
    {
        /// <summary>
        /// The root tag wraps the Request header and footer, and the parent-name, view-type,
        /// default-view and user-input elements go inside the Request.
        /// </summary>
        public string GetRootTag() { return "<AddNewQBEdListItem>"; }
        public string GetEndRootTag() { return "</AddNewQBEdListItem>"; }
        public string GetHeaderTag() { return "<Request>"; }
        public string GetFooterTag() { return "</Request>"; }
        public string GetBeginParentNameTag() { return "<ParentName>"; }
        public string GetEndParentNameTag() { return "</ParentName>"; }
        public string GetBeginViewTypeTag() { return "<ViewType>"; }
        public string GetEndViewTypeTag() { return "</ViewType>"; }
        public string GetBeginDefaultViewTag() { return "<DefaultView>"; }
        public string GetEndDefaultViewTag() { return "</DefaultView>"; }
        public string GetBeginUserInputTag() { return "<UserInput>"; }
        public string GetEndUserInputTag() { return "</UserInput>"; }
    }
}
