/*
 * Turns host XML into DataTables and hands them to the window through BindingSources. LoadOLBData
 * parses the downloaded transactions and keeps the first Account and Preferences rows; the Read
 * methods call a ProxyQBOLB method through the HostRead delegate, parse its XML with ReadDataSet
 * and put a fresh DataView into the binding, so bound controls keep the same BindingSource object
 * across reloads. ReadDataSet turns missing string values into empty text, and on their normal
 * read paths the transactions, the lists and the bills get any missing columns added before code
 * indexes them by name. LoadOLBData must run before the transaction queries, because only
 * CountStatus checks m_OLBData for null.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;

namespace PelsaLin
{
    /// <summary>
    /// The window's data: the downloaded transactions the host hands in (with the register account and the user's
    /// preferences), and the host's lists read through ProxyQBOLB (names, accounts, classes, the register, open
    /// invoices and bills), each behind its own binding.
    /// </summary>
    public class UIDataProvider
    {
        /// <summary>
        /// Column names looked up in the host's Preferences row; IsPreferenceOn counts a preference
        /// as on only when its column exists and its text is "true" in any case.
        /// </summary>
        public const string strPrefEnterMovesBetweenFields = "EnterMovesBetweenFields";
        public const string strPrefAutoOpenDropDowns = "AutoOpenDropDowns";
        public const string strPrefAutoFillAccountNumber = "AutoFillAccountNumber";
        public const string strPrefRetainedEarningsWarning = "RetainedEarningsWarning";
        public const string strPrefRequireAccounts = "RequireAccounts";
        public const string strPrefUseClassTracking = "UseClassTracking";

        private readonly UIMasterContorller m_MasterController;
        private readonly ProxyQBOLB m_ProxyQBOLB;

        /// <summary>
        /// Replaced by the text LoadOLBData was last given, and only after that text has parsed, so
        /// a parse error leaves the previous value in place.
        /// </summary>
        private string m_strOLBDataXML = "<OLBData/>";
        private DataTable m_OLBData;
        /// <summary>
        /// First row of the Account table, or null when the host sent none; GetAccountValue then
        /// returns empty text.
        /// </summary>
        private DataRow m_AccountRow;
        private DataRow m_PreferencesRow;
        /// <summary>
        /// The filtered and unfiltered bindings get separate DataViews over one table: a filter set
        /// through SetOLBDataFilter narrows only the first, while edits to rows show in both.
        /// </summary>
        private readonly BindingSource m_OLBDataBinding = new BindingSource();
        private readonly BindingSource m_OLBDataUnFilteredBinding = new BindingSource();

        private DataTable m_QBNames;
        private DataTable m_QBAccounts;
        private DataTable m_QBClasses;
        /// <summary>
        /// Each list gets one binding per grid that uses it, each over its own DataView, so a
        /// filter or position set in one grid does not move another.
        /// </summary>
        private readonly BindingSource m_QBPayeesBinding = new BindingSource();
        private readonly BindingSource m_QBPayeesSplitTableBinding = new BindingSource();
        private readonly BindingSource m_QBAccountsBinding = new BindingSource();
        private readonly BindingSource m_QBAccountsSplitTableBinding = new BindingSource();
        private readonly BindingSource m_QBAccountsAPBinding = new BindingSource();
        private readonly BindingSource m_QBClassesSplitTableBinding = new BindingSource();

        private readonly BindingSource m_QBRegisterBinding = new BindingSource();
        private readonly BindingSource m_QBOpenInvoicesBinding = new BindingSource();
        private readonly BindingSource m_QBUndepositedFundsBinding = new BindingSource();
        private readonly BindingSource m_QBOpenBillsBinding = new BindingSource();

        internal UIDataProvider(UIMasterContorller masterController, ProxyQBOLB proxyQBOLB)
        {
            m_MasterController = masterController;
            m_ProxyQBOLB = proxyQBOLB;
        }

        #region Downloaded transactions

        /// <summary>
        /// Loads the host's downloaded transactions: &lt;OLBData&gt; with an &lt;Account&gt; (Name, LongName, Type),
        /// &lt;Preferences&gt; and one &lt;Transaction&gt; per downloaded transaction.
        /// </summary>
        public void LoadOLBData(string strOLBDataXML)
        {
            // Parsing comes first; a malformed string throws here before any field changes, so the
            // previous transactions stay loaded.
            DataSet ds = ReadDataSet(strOLBDataXML);
            m_strOLBDataXML = strOLBDataXML;
            // A download with no Transaction elements still gives an empty table, so the column
            // setup and bindings below always have a table to work on.
            m_OLBData = ds.Tables["Transaction"] ?? new DataTable("Transaction");
            foreach (string strColumn in new[] { UIData.GetDownloadedPayeeIDColumnName(), UIData.strLHSDataColumnNameStatus, UIData.GetDownloadedPayeeDateColumnName(),
                UIData.GetDownloadedPayeeNumberColumnName(), UIData.GetDownloadedPayeeDescriptionColumnName(), UIData.strLHSDataColumnNamePayment,
                UIData.strLHSDataColumnNameDeposit, UIData.GetDownloadedPayeeNameColumnName(), UIData.GetDownloadedPayeeNameRenamedColumnName(),
                UIData.GetDownloadedMemoColumnName(), "TrnType" })
            {
                // Adds any expected column the host left out, so lookups by name in CountStatus,
                // IsMoneyIn and the Select expressions do not throw.
                if (!m_OLBData.Columns.Contains(strColumn))
                    m_OLBData.Columns.Add(strColumn);
            }
            // ReadDataSet already filled the parsed columns; this second pass fills the columns
            // just added, whose cells start as DBNull.
            FillEmpty(m_OLBData);
            DataTable account = ds.Tables["Account"];
            m_AccountRow = account != null && account.Rows.Count > 0 ? account.Rows[0] : null;
            DataTable preferences = ds.Tables["Preferences"];
            m_PreferencesRow = preferences != null && preferences.Rows.Count > 0 ? preferences.Rows[0] : null;
            // A new DataView is created on each load, so a filter set earlier through
            // SetOLBDataFilter is not carried over.
            m_OLBDataBinding.DataSource = new DataView(m_OLBData);
            m_OLBDataUnFilteredBinding.DataSource = new DataView(m_OLBData);
        }

        public string GetAccountValue(string strColumn)
        {
            // Empty text when no Account row was loaded or the row has no such column, so callers
            // get no null.
            return m_AccountRow != null && m_AccountRow.Table.Columns.Contains(strColumn) ? m_AccountRow[strColumn].ToString() : string.Empty;
        }

        public BindingSource GetOLBDataBinding() { return m_OLBDataBinding; }
        public BindingSource GetOLBDataUnFilteredBinding() { return m_OLBDataUnFilteredBinding; }

        public void SetOLBDataFilter(string strFilter)
        {
            // The text is used as a DataView filter expression; values put into it should go
            // through OLBUIUtility.EscapeSpecialCharacters.
            m_OLBDataBinding.Filter = strFilter;
        }

        public int GetMatchedCount() { return CountStatus(UIData.strStatusTypeMatched); }
        public int GetAutoFilledCount() { return CountStatus(UIData.strStatusTypeRenamed); }
        public int GetUnmatchedCount() { return CountStatus(UIData.strStatusTypeUnmatched); }

        /// <summary>
        /// Counts rows whose Status equals the value exactly. Rows marked Deleted are skipped,
        /// because reading a field of a deleted row throws; for example, three rows with "Matched",
        /// one of them deleted, give 2.
        /// </summary>
        private int CountStatus(string strStatus)
        {
            int nCount = 0;
            if (m_OLBData != null)
            {
                foreach (DataRow row in m_OLBData.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row[UIData.strLHSDataColumnNameStatus].ToString() == strStatus)
                        nCount++;
                }
            }
            return nCount;
        }

        public bool IsMatched(DataRow row) { return row[UIData.strLHSDataColumnNameStatus].ToString() == UIData.strStatusTypeMatched; }
        public bool IsPreFill(DataRow row) { return row[UIData.strLHSDataColumnNameStatus].ToString() == UIData.strStatusTypeRenamed; }
        /// <summary>
        /// Any non-empty Deposit text counts as money in, so "0.00" in Deposit still marks the row
        /// as a deposit.
        /// </summary>
        public bool IsMoneyIn(DataRow row) { return !string.IsNullOrEmpty(row[UIData.strLHSDataColumnNameDeposit].ToString()); }

        /// <summary>
        /// A row counts here when it is not Matched, so rows tagged Renamed count as well as
        /// UnMatched ones.
        /// </summary>
        public bool HasUnmatchedDeposits()
        {
            foreach (DataRow row in m_OLBData.Rows)
            {
                if (row.RowState != DataRowState.Deleted && !IsMatched(row) && IsMoneyIn(row))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The transaction's kind from its direction and the register account's type: a bank account gives checks and
        /// deposits; a credit card account charges, and for money in a payment to the card (host type PAYMENT) or a
        /// credit; other accounts (liabilities) journal entries.
        /// </summary>
        public TxnType GetTransactionType(DataRow row, string strQBAccountType)
        {
            // Example: Bank with Deposit "50" gives MIDeposit; CreditCard with Deposit "50" and
            // TrnType "PAYMENT" gives MICCPayment, with any other TrnType MOCCCredit; a type such
            // as "OtherCurrentLiability" with Payment only gives MOLiability. The match is exact
            // and case-sensitive.
            bool bMoneyIn = IsMoneyIn(row);
            switch (strQBAccountType)
            {
                case "Bank":
                    return bMoneyIn ? TxnType.MIDeposit : TxnType.MOPayment;
                case "CreditCard":
                    if (!bMoneyIn)
                        return TxnType.MOCCCharge;
                    // The column check allows rows from a table that has no TrnType column; such a
                    // row falls through to MOCCCredit.
                    return row.Table.Columns.Contains("TrnType") && row["TrnType"].ToString() == "PAYMENT" ? TxnType.MICCPayment : TxnType.MOCCCredit;
                // No register account type (empty or null) yields None whatever the direction.
                case "":
                case null:
                    return TxnType.None;
                default:
                    return bMoneyIn ? TxnType.MILiability : TxnType.MOLiability;
            }
        }

        /// <summary>Takes transactions the host has dealt with (created, deleted) off the list.</summary>
        public void RemoveOLBTransactions(System.Collections.Generic.IEnumerable<string> ids)
        {
            // Doubling single quotes keeps an ID such as "A'1" inside the quoted literal of the
            // Select expression. Every row with that ID is deleted, and an unknown ID deletes
            // nothing.
            foreach (string strID in ids)
            {
                foreach (DataRow row in m_OLBData.Select(UIData.GetDownloadedPayeeIDColumnName() + " = '" + strID.Replace("'", "''") + "'"))
                    row.Delete();
            }
            // Commits the deletions so the deleted rows leave the table and both DataViews, and
            // later counts no longer meet them in the Deleted state.
            m_OLBData.AcceptChanges();
        }

        /// <summary>
        /// Sets the status on every row carrying the ID; the change is not committed, so those rows
        /// stay Modified until something accepts changes.
        /// </summary>
        public void SetOLBTransactionStatus(string strID, string strStatus)
        {
            foreach (DataRow row in m_OLBData.Select(UIData.GetDownloadedPayeeIDColumnName() + " = '" + strID.Replace("'", "''") + "'"))
                row[UIData.strLHSDataColumnNameStatus] = strStatus;
        }

        public DataRow FindOLBTransaction(string strID)
        {
            // The first matching row, or null; a duplicate ID is ignored past the first.
            DataRow[] rows = m_OLBData.Select(UIData.GetDownloadedPayeeIDColumnName() + " = '" + strID.Replace("'", "''") + "'");
            return rows.Length > 0 ? rows[0] : null;
        }

        /// <summary>The downloaded transactions as XML, for the delete dialog: one Transaction element per row left.</summary>
        public XPathNavigator GetDownloadedTransactionsXPathNavigator()
        {
            // The table is copied because a DataTable can belong to only one DataSet; adding
            // m_OLBData itself would throw, since it already belongs to the set it was read into.
            DataSet ds = new DataSet("OLBData");
            ds.Tables.Add(m_OLBData.Copy());
            // GetXml names the root after the DataSet and writes one element per row named after
            // the table, so the navigator sees OLBData/Transaction.
            return new XPathDocument(new StringReader(ds.GetXml())).CreateNavigator();
        }

        /// <summary>The left-hand grid's column settings (UIPropertyDictionary.xml): one Column element per data column.</summary>
        public XPathNodeIterator GetXMLNodeIteratorDictionaryGridOLBData()
        {
            // XPathDocument reads the whole stream in its constructor, so the iterator stays
            // usable after the using block closes the stream.
            using (Stream stream = typeof(UIDataProvider).Assembly.GetManifestResourceStream("PelsaLin.UIPropertyDictionary.xml"))
            {
                return new XPathDocument(stream).CreateNavigator().Select("/UIPropertyDictionary/GridOLBData/Column");
            }
        }

        #endregion

        #region Preferences

        public bool IsPreferenceOn(string strKey)
        {
            // Missing row, missing column or any text other than "true" (case ignored) all read as
            // off; "True" and "TRUE" read as on.
            return m_PreferencesRow != null && m_PreferencesRow.Table.Columns.Contains(strKey)
                && string.Equals(m_PreferencesRow[strKey].ToString(), "true", StringComparison.OrdinalIgnoreCase);
        }

        public bool IsRetainedEarningsWarningPreferenceOn() { return IsPreferenceOn(strPrefRetainedEarningsWarning); }
        public bool IsRequireAccountsPreferenceOn() { return IsPreferenceOn(strPrefRequireAccounts); }
        public bool IsPressingEnterMovesBetweenFieldsPreferenceOn() { return IsPreferenceOn(strPrefEnterMovesBetweenFields); }
        public bool IsAutoFillAccountNumberPreferenceOn() { return IsPreferenceOn(strPrefAutoFillAccountNumber); }
        public bool IsAutoOpenDropDownsPreferenceOn() { return IsPreferenceOn(strPrefAutoOpenDropDowns); }
        public bool IsUseClassTrackingPreferenceOn() { return IsPreferenceOn(strPrefUseClassTracking); }

        #endregion

        #region Host lists

        public void ReadQBNames()
        {
            // Passes the current table as the fallback, so a list with characters XML cannot hold
            // keeps the names read last time.
            m_QBNames = ReadHostList("GetQBNames", m_ProxyQBOLB.GetQBNames, m_QBNames);
            m_QBPayeesBinding.DataSource = new DataView(m_QBNames);
            m_QBPayeesSplitTableBinding.DataSource = new DataView(m_QBNames);
        }

        public void RefreshQBAccountsDataBinding()
        {
            m_QBAccounts = ReadHostList("GetQBAccounts", m_ProxyQBOLB.GetQBAccounts, m_QBAccounts);
            m_QBAccountsBinding.DataSource = new DataView(m_QBAccounts);
            m_QBAccountsSplitTableBinding.DataSource = new DataView(m_QBAccounts);
            m_QBAccountsAPBinding.DataSource = new DataView(m_QBAccounts);
            // Narrows the third view to accounts-payable rows by exact Type text; it relies on the
            // Type column that ReadHostList adds on its normal paths.
            m_QBAccountsAPBinding.Filter = Resource.StrType + " = '" + Resource.StrAccountTypeAP + "'";
        }

        public void ReadQBClasses()
        {
            // Classes get only the split-table binding.
            m_QBClasses = ReadHostList("GetQBClasses", m_ProxyQBOLB.GetQBClasses, m_QBClasses);
            m_QBClassesSplitTableBinding.DataSource = new DataView(m_QBClasses);
        }

        public BindingSource GetQBPayeesDataBinding() { return m_QBPayeesBinding; }
        public BindingSource GetQBPayeesSplitTableDataBinding() { return m_QBPayeesSplitTableBinding; }
        public BindingSource GetQBAccountsDataBinding() { return m_QBAccountsBinding; }
        public BindingSource GetQBAccountsSplitTableDataBinding() { return m_QBAccountsSplitTableBinding; }
        public BindingSource GetQBAccountsAPDataBinding() { return m_QBAccountsAPBinding; }
        public BindingSource GetQBClassesSplitTableDataBinding() { return m_QBClassesSplitTableBinding; }

        public int GetIndexOfFirstVendor() { return IndexOfType(m_QBNames, UIData.strQBNameTypeVendor); }
        public int GetIndexOfFirstExpense() { return IndexOfType(m_QBAccounts, UIData.strQBAccountTypeDefault); }

        /// <summary>
        /// The index is a position in the table's rows in the host's order, not in any filtered or
        /// sorted view; -1 when the table is missing, has no Type column or has no row of that
        /// type.
        /// </summary>
        private static int IndexOfType(DataTable table, string strType)
        {
            if (table == null || !table.Columns.Contains(Resource.StrType))
                return -1;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                if (table.Rows[i][Resource.StrType].ToString() == strType)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Reads one of the host's lists (Item rows with Name, LongName, Type). A list holding characters XML cannot
        /// carry is reported to the host and flagged on the controller; the previous list is kept.
        /// </summary>
        private DataTable ReadHostList(string strCommand, HostRead read, DataTable previous)
        {
            // A one-element array is passed by ref, and the proxy call puts the list's XML in the
            // first element; a false return means the call failed.
            string[] strArray = new string[] { "" };
            DataTable table = null;
            if (read(ref strArray))
            {
                try
                {
                    table = FirstTable(ReadDataSet(strArray[0]));
                }
                catch (Exception ex)
                {
                    // Only the invalid-character case is handled here; any other parse error
                    // propagates to the caller.
                    if (!OLBUIUtility.IsXMLInvalidCharacterException(ex))
                        throw;
                    // Flags the controller and shows the message, then returns the previous table
                    // unchanged (or a new empty one) without the column setup below.
                    m_MasterController.SetNonPrintableCharactersDetected(true);
                    m_MasterController.ShowMessageBoxNonPrintableCharacters();
                    return previous ?? EmptyList();
                }
            }
            else
            {
                // A failed host call is only traced; the list then comes back empty below rather
                // than as an error.
                ManagedCommon.Utils.Tracing.TraceMessage.Error("PelsaLin: " + strCommand + " failed: " + m_ProxyQBOLB.GetLastError());
            }
            // Cleared both after a successful parse and after a failed call, so the flag reflects
            // only the latest read.
            m_MasterController.SetNonPrintableCharactersDetected(false);
            if (table == null)
                table = EmptyList();
            // Adds Name, LongName and Type when missing, so combo box building and the Type filter
            // and lookups work on an empty or partial list.
            foreach (string strColumn in new[] { OLBUIUtility.GetDataSourceColumnName(), OLBUIUtility.GetDataSourceColumnLongName(), Resource.StrType })
            {
                if (!table.Columns.Contains(strColumn))
                    table.Columns.Add(strColumn);
            }
            return table;
        }

        /// <summary>
        /// The proxy methods are passed as method groups of this shape, so ReadHostList and
        /// ReadHostDataSet can call any of them.
        /// </summary>
        private delegate bool HostRead(ref string[] strArray);

        private static DataTable EmptyList()
        {
            return new DataTable("Item");
        }

        #endregion

        #region Register, open invoices and bills

        public void ReadQBRegisterTransactions()
        {
            // With no table name, FirstTable picks the table; a failed read binds an empty "Item"
            // table.
            m_QBRegisterBinding.DataSource = new DataView(ReadHostTable(m_ProxyQBOLB.GetQBRegisterTransactions, null));
            // The filter is reset to unmatched rows on every read, discarding any filter set
            // through SetQBRegisterDataFilter.
            SetQBRegisterDataDefaultFilter();
        }

        public BindingSource GetQBRegisterDataBinding() { return m_QBRegisterBinding; }

        public void SetQBRegisterDataFilter(string strFilter)
        {
            m_QBRegisterBinding.Filter = strFilter;
        }

        /// <summary>Register transactions not matched yet.</summary>
        public void SetQBRegisterDataDefaultFilter()
        {
            m_QBRegisterBinding.Filter = "Matched = 'FALSE'";
        }

        public void ReadQBOpenARTransactions()
        {
            // One host call returns both invoices and payments; each table missing from the reply
            // becomes an empty one, so the two counts below read 0 rather than failing.
            DataSet ds = ReadHostDataSet(m_ProxyQBOLB.GetQBOpenARTransactions);
            m_QBOpenInvoicesBinding.DataSource = new DataView(ds.Tables["Invoice"] ?? new DataTable("Invoice"));
            m_QBUndepositedFundsBinding.DataSource = new DataView(ds.Tables["Payment"] ?? new DataTable("Payment"));
        }

        public BindingSource GetQBOpenInvoicesDataBinding() { return m_QBOpenInvoicesBinding; }
        public BindingSource GetQBUndepositedFundsDataBinding() { return m_QBUndepositedFundsBinding; }
        /// <summary>
        /// Counts go through the binding, so they count only the rows its filter lets through.
        /// </summary>
        public int GetQBOpenInvoicesCount() { return m_QBOpenInvoicesBinding.Count; }
        public int GetQBUndepositedFundsCount() { return m_QBUndepositedFundsBinding.Count; }

        public void ReadQBOpenAPTransactions()
        {
            DataTable bills = ReadHostTable(m_ProxyQBOLB.GetQBOpenAPTransactions, "Bill");
            // Pay is inserted at position 0 and AmountPaid appended at the end; both are added
            // after ReadDataSet filled empties, so existing rows hold DBNull in them.
            if (!bills.Columns.Contains(UIData.strFirstColumnNameBillPayments))
                bills.Columns.Add(UIData.strFirstColumnNameBillPayments, typeof(bool)).SetOrdinal(0);
            if (!bills.Columns.Contains(UIData.strLastColumnNameBillPayments))
                bills.Columns.Add(UIData.strLastColumnNameBillPayments);
            // The filter is saved and set again after the new DataView is assigned, so a bill
            // filter survives a reload.
            string strFilter = m_QBOpenBillsBinding.Filter;
            m_QBOpenBillsBinding.DataSource = new DataView(bills);
            m_QBOpenBillsBinding.Filter = strFilter;
        }

        public BindingSource GetQBOpenBillsDataBinding() { return m_QBOpenBillsBinding; }

        public void SetQBOpenBillsDataFilter(string strFilter)
        {
            m_QBOpenBillsBinding.Filter = strFilter;
        }

        /// <summary>Index of the first open bill whose column has the value, -1 when none.</summary>
        public int FindQBOpenBills(string strColumn, string strValue)
        {
            // Scans the underlying table, not the filtered view, so the index counts rows hidden
            // by the binding's filter too, and -1 also comes back before any bills are read.
            DataView view = m_QBOpenBillsBinding.DataSource as DataView;
            if (view == null || !view.Table.Columns.Contains(strColumn))
                return -1;
            for (int i = 0; i < view.Table.Rows.Count; i++)
            {
                if (view.Table.Rows[i][strColumn].ToString() == strValue)
                    return i;
            }
            return -1;
        }

        private DataTable ReadHostTable(HostRead read, string strTableName)
        {
            DataSet ds = ReadHostDataSet(read);
            // A named table is looked up by name; otherwise FirstTable picks one. Either way a
            // missing table becomes an empty one named after the request, or "Item".
            DataTable table = strTableName != null ? ds.Tables[strTableName] : FirstTable(ds);
            return table ?? new DataTable(strTableName ?? "Item");
        }

        private DataSet ReadHostDataSet(HostRead read)
        {
            string[] strArray = new string[] { "" };
            // A failed call is traced with the proxy's last error and gives an empty DataSet, so
            // callers fall back to empty tables.
            if (read(ref strArray))
                return ReadDataSet(strArray[0]);
            ManagedCommon.Utils.Tracing.TraceMessage.Error("PelsaLin: host read failed: " + m_ProxyQBOLB.GetLastError());
            return new DataSet();
        }

        #endregion

        private static DataTable FirstTable(DataSet ds)
        {
            // Returns the last table in the DataSet, not the first; null when the XML gave no
            // tables.
            return ds.Tables.Count > 0 ? ds.Tables[ds.Tables.Count - 1] : null;
        }

        /// <summary>Reads host XML into tables, every column as text (an element left out reads as empty text).</summary>
        internal static DataSet ReadDataSet(string strXML)
        {
            DataSet ds = new DataSet();
            // Null, empty or whitespace-only text gives an empty DataSet instead of a parse error;
            // malformed XML throws from ReadXml.
            if (!string.IsNullOrWhiteSpace(strXML))
                ds.ReadXml(new StringReader(strXML), XmlReadMode.InferSchema);
            // Inferred columns come out as strings, so after this pass an element absent from a
            // row reads as "" rather than DBNull.
            foreach (DataTable table in ds.Tables)
                FillEmpty(table);
            return ds;
        }

        private static void FillEmpty(DataTable table)
        {
            foreach (DataRow row in table.Rows)
            {
                foreach (DataColumn column in table.Columns)
                {
                    // Only string columns are filled; columns of other types, such as the boolean
                    // Pay column, keep DBNull.
                    if (column.DataType == typeof(string) && row.IsNull(column))
                        row[column] = string.Empty;
                }
            }
        }
    }
}
