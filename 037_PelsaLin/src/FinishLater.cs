/*
 * Turns the rows of an unfiltered OLB binding into strings for processing later. Matched rows
 * become a header-and-footer list of payee IDs built from OLBIDsXMLTags. Pre-filled rows are
 * wrapped in PreFilledTxn adapters and handed to a TransactionCreator, which builds an XML
 * transaction string from them. GetMessageToDisplay picks a confirmation prompt from the matched,
 * unmatched and pre-filled counts. PreFilledTxn reads its fields from one DataRow and finds its
 * target account through the master controller's account association view.
 */
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using CustomerCenterClient;
using OLBUICustomControlLibrary;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Data;
using System.Windows;

namespace PelsaLin
{
    public class FinishLater
    {
        /// <summary>
        /// Only ProcessMatchedTransactions uses this tag provider, and it creates a new one on each
        /// call that has matched rows.
        /// </summary>
        OLBIDsXMLTags m_AcceptMultipleXMLTags;

        public FinishLater()
        {
        }

        /// <summary>
        /// Returns "" when the matched count is zero. Otherwise it writes the header, one OLB data
        /// block holding the payee ID for each matched row, a newline and the footer. With two
        /// matched rows, the result is the header, two blocks, a newline and the footer.
        /// </summary>
        public string ProcessMatchedTransactions(UIDataProvider uiDataProvider, UIData uiData)
        {
            string txnString = "";

            if (uiDataProvider.GetMatchedCount() > 0)
            {
                TransactionCreator txnCreator = new TransactionCreator();

                BindingSource bindingSourceOLBUnFiltered = uiDataProvider.GetOLBDataUnFilteredBinding();

                m_AcceptMultipleXMLTags = new OLBIDsXMLTags();

                StringBuilder sb = new StringBuilder();

                // Add Header Tag
                sb.Append(m_AcceptMultipleXMLTags.GetHeaderTag());

                // Walks the unfiltered binding, so rows hidden by the current view filter are
                // still checked; IsMatched decides which rows are kept.
                foreach (var row in bindingSourceOLBUnFiltered)
                {
                    DataRow dataRow = ((DataRowView)row).Row;

                    if (uiDataProvider.IsMatched(dataRow) == false)
                    {
                        continue;
                    }

                    // These newlines and spaces only indent the output; the tags carry the
                    // structure.
                    sb.Append("\n   ");
                    sb.Append(m_AcceptMultipleXMLTags.GetBeginOLBDataTag());

                    sb.Append("\n      ");
                    sb.Append(m_AcceptMultipleXMLTags.GetBeginIDTag());
                    // A DBNull cell gives an empty string through ToString, which yields an empty
                    // ID element.
                    sb.Append(dataRow[UIData.GetDownloadedPayeeIDColumnName()].ToString());
                    sb.Append(m_AcceptMultipleXMLTags.GetEndIDTag());

                    sb.Append("\n   ");
                    sb.Append(m_AcceptMultipleXMLTags.GetEndOLBDataTag());
                }

                sb.Append("\n");

                //Add Footer Tag
                sb.Append(m_AcceptMultipleXMLTags.GetFooterTag());

                if (sb != null)
                {
                    txnString = sb.ToString();
                }
            }

            return txnString;
        }

        /// <summary>
        /// Returns "" when the pre-fill count is zero or no pre-filled row resolves a target
        /// account. With three pre-filled rows, one of which has no account association, two are
        /// added, nValidCount becomes 2 and the XML string is built.
        /// </summary>
        public string ProcessPrefilledTransactions(UIMasterContorller masterCtrl, UIDataProvider uiDataProvider, UIData uiData, string strQBAccountType)
        {
            string txnString = "";

            if (uiDataProvider.GetAutoFilledCount() > 0)
            {
                TransactionCreator txnCreator = new TransactionCreator();

                BindingSource bindingSourceOLBUnFiltered = uiDataProvider.GetOLBDataUnFilteredBinding();

                int nValidCount = 0;

                // One empty rules object is reused for every row and cleared after each row.
                RenamingRulesData renamingRulesData = new RenamingRulesData("", "", "");

                foreach (var row in bindingSourceOLBUnFiltered)
                {
                    DataRow dataRow = ((DataRowView)row).Row;

                    if (uiDataProvider.IsPreFill(dataRow) == true)
                    {
                        PreFilledTxn item = new PreFilledTxn(masterCtrl, uiDataProvider, dataRow, strQBAccountType);

                        // Get Over here data
                        string strPayeeName = dataRow[UIData.GetDownloadedPayeeNameColumnName()].ToString();
                        string strPayeeNameRenamed = dataRow[UIData.GetDownloadedPayeeNameRenamedColumnName()].ToString();
                        // The payee ID is passed to AddTransaction next to the item.
                        string strPayeeID = dataRow[UIData.GetDownloadedPayeeIDColumnName()].ToString();
                        string strMemo = dataRow[UIData.GetDownloadedMemoColumnName()].ToString();

                        // A row whose name has no associated account is skipped and not counted.
                        if (IsValidRenamedTransaction(item))
                        {
                            txnCreator.AddTransaction(item, strPayeeID, renamingRulesData);
                            nValidCount++;
                        }
                    }

                    // Runs for every row, pre-filled or not, so each AddTransaction call gets a
                    // cleared rules object.
                    renamingRulesData.Clear();
                }

                // CreateXMLTransactionString is called only when at least one transaction was
                // added.
                if (nValidCount > 0)
                {
                    txnString = txnCreator.CreateXMLTransactionString();
                }
            }

            return txnString;
        }


        /// <summary>
        /// Valid means GetTargetAccount returns a non-empty name; each call runs a new association
        /// lookup.
        /// </summary>
        bool IsValidRenamedTransaction(PreFilledTxn preFilledTxn)
        {
            if (string.IsNullOrEmpty(preFilledTxn.GetTargetAccount()))
                return false;
            else
                return true;
        }


        /// <summary>
        /// The checks run in order and the first one that matches wins, so the combined cases,
        /// which add the note about unmatched rows, come before the single ones. For example, 2
        /// matched, 0 pre-filled and 3 unmatched selects the second message. With no matched and no
        /// pre-filled rows, it returns an empty string even if unmatched rows exist.
        /// </summary>
        public string GetMessageToDisplay(UIDataProvider uiDataProvider)
        {
            int nTotalMatchedTxns = uiDataProvider.GetMatchedCount();
            int nTotalUnmatchedTxns = uiDataProvider.GetUnmatchedCount();
            int nTotalPrefillTxns = uiDataProvider.GetAutoFilledCount();

            string strWarningToDisplay = string.Empty;

            if (nTotalMatchedTxns > 0 && nTotalPrefillTxns > 0 && nTotalUnmatchedTxns > 0)
            {
                strWarningToDisplay = "Do you want FenriVex to confirm all matched and save all renamed transactions to your register? \n Any unmatched transactions will be left in the workflow to process later.";
                return strWarningToDisplay;
            }

            if (nTotalMatchedTxns > 0 && nTotalUnmatchedTxns > 0)
            {
                strWarningToDisplay = "Do you want FenriVex to confirm all matched transactions to your register? \n Any unmatched transactions will be left in the workflow to process later.";
                return strWarningToDisplay;
            }

            if (nTotalPrefillTxns > 0 && nTotalUnmatchedTxns > 0)
            {
                strWarningToDisplay = "Do you want FenriVex to save all renamed transactions to your register? \n Any unmatched transactions will be left in the workflow to process later.";
                return strWarningToDisplay;
            }

            if (nTotalMatchedTxns > 0)
            {
                strWarningToDisplay = "Do you want FenriVex to confirm all matched transactions to your register?";
                return strWarningToDisplay;
            }

            if (nTotalPrefillTxns > 0)
            {
                strWarningToDisplay = "Do you want FenriVex to save all renamed transactions to your register?";
                return strWarningToDisplay;
            }

            return strWarningToDisplay;
        }
    }



    /// <summary>
    /// Adapts one pre-filled DataRow to ITransaction. Most target fields are empty, and the target
    /// amount equals the row amount.
    /// </summary>
    public class PreFilledTxn : ITransaction
    {
        UIDataProvider m_UIDataProvider;
        DataRow m_DataRow;
        string m_strAccountType;
        UIMasterContorller m_masterCtrl;

        public PreFilledTxn(UIMasterContorller masterCtrl, UIDataProvider dataProvider, DataRow dataRow, string strAccountType)
        {
            m_UIDataProvider = dataProvider;
            m_DataRow = dataRow;
            m_strAccountType = strAccountType;
            m_masterCtrl = masterCtrl;
        }

        public string GetSpecialInstructions()
        {
            return "";
        }

        public TxnType GetTransactionType()
        {
            // The provider works out the type from the row and the account type passed to the
            // constructor.
            return m_UIDataProvider.GetTransactionType(m_DataRow,m_strAccountType);
        }

        public string GetTransactionTypeString()
        {
            TxnType eTransactionType = m_UIDataProvider.GetTransactionType(m_DataRow, m_strAccountType);
            return TxnTypeHelper.GetInstance().GetTranscationType(eTransactionType);
        }
        public string GetDate()
        {
            // The date is parsed by OLBUIUtility and written again as a two-digit month, two-digit
            // day and four-digit year, joined by dashes.
            return OLBUIUtility.GetDateTime(m_DataRow["Date"].ToString()).ToString("MM-dd-yyyy");
        }

        public string GetNumber()
        {
            return m_DataRow["Number"].ToString();
        }

        public string GetName()
        {
            // The Description column is both the transaction name and the key for the memo and
            // target-account lookups.
            return m_DataRow["Description"].ToString();
        }

        public string GetAmount()
        {
            // Money-in rows take the deposit column; all other rows take the payment column.
            if (m_UIDataProvider.IsMoneyIn(m_DataRow) == true)
                return m_DataRow[UIData.strLHSDataColumnNameDeposit].ToString();
            else
                return m_DataRow[UIData.strLHSDataColumnNamePayment].ToString();
        }
        public string GetAccount()
        {
            return "";
        }
        public string GetMemo()
        {
            // GetAccountNumberForQBName takes the name by ref and may replace it. When it returns
            // true with a non-empty value, the memo is the resource prefix plus that value;
            // otherwise the downloaded memo column is used.
            string qbName = GetName();

            // If an account number is known for this name, use it as the memo
            if (m_masterCtrl.GetAccountNumberForQBName(ref qbName) && !string.IsNullOrEmpty(qbName))
            {
                return Resource.StrPrependAccountNumber + qbName;
            }

            return m_DataRow[UIData.GetDownloadedMemoColumnName()].ToString();
        }
        /// <summary>
        /// Both target methods return TargetEnd, so a caller walking the targets finds no further
        /// target.
        /// </summary>
        public TargetStatus SetFirstTarget()
        {
            return TargetStatus.TargetEnd;
        }
        public TargetStatus SetNextTarget()
        {
            return TargetStatus.TargetEnd;
        }
        public string GetTargetAccount()
        {
            // Gets the association rows for this name; the first row's long account name is the
            // target. An empty result makes the transaction invalid in IsValidRenamedTransaction.
            DataView dv = m_masterCtrl.GetOLBAccountAssociationView(GetName());
            // The BindingSource wraps the view to supply a count and access to rows by index.
            BindingSource binding = new BindingSource { DataSource = dv };
            if (binding.Count == 0)
                return "";

            // get QB account name 
            return ((DataRowView)binding[0])[UIData.strQBLongAccountName].ToString();
        }

        public string GetTargetAmount()
        {
            return GetAmount();
        }
        public string GetTargetMemo()
        {
            return "";
        }
        public string GetTargetName()
        {
            return "";
        }
        public string GetTargetClass()
        {
            return "";
        }
        public string GetTargetBillable()
        {
            return "";
        }
        public string GetTargetCheckNumber()
        {
            return "";
        }

        public string GetTargetTransactionTypeString()
        {
            return "";
        }
        public string GetTargetType()
        {
            return "";
        }
        public string GetTargetRecNum()
        {
            return "";
        }
        /// <summary>
        /// Returns UIData.strZero rather than an empty string, unlike the other target getters.
        /// </summary>
        public string GetTargetPayment()
        {
            return UIData.strZero;
        }
    }
}
