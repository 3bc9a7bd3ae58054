/*
 * Holds the shared names as string constants and getters that return fixed literals, so the data
 * provider and the grids address the same DataTable columns and compare the same status and type
 * values. Nothing here is stored or computed. UIDataProvider compares several of these values with
 * exact, case-sensitive string equality against text read from host XML, so changing a literal
 * changes what that XML must contain to match. Several different constants share the same text
 * (for example the four "Date" column names), so they stay interchangeable only while their
 * literals agree.
 */
namespace PelsaLin
{
    /// <summary>
    /// Names shared by the data provider, the grids and the panes: the columns of the downloaded transactions, the
    /// host's lists and the right-hand grids, the status values, and the values of the add-new requests sent to the host.
    /// </summary>
    public class UIData
    {
        #region Downloaded transactions (left-hand list)
        /// <summary>
        /// Names the column whose text UIDataProvider compares with the three status values below;
        /// LoadOLBData adds this column when the host XML leaves it out.
        /// </summary>
        public const string strLHSDataColumnNameStatus = "Status";
        public const string strLHSDataColumnNamePayment = "Payment";
        /// <summary>
        /// UIDataProvider.IsMoneyIn treats any non-empty text in this column as money in, whatever
        /// the number, so the direction of a transaction rests on which of these two columns the
        /// host fills.
        /// </summary>
        public const string strLHSDataColumnNameDeposit = "Deposit";

        /// <summary>
        /// Used to build DataTable.Select expressions such as "ID = 'x'" when rows are looked up,
        /// retagged or removed, so it must match the element name the host writes for each
        /// transaction.
        /// </summary>
        public static string GetDownloadedPayeeIDColumnName() { return "ID"; }
        public static string GetDownloadedPayeeDateColumnName() { return "Date"; }
        public static string GetDownloadedPayeeNumberColumnName() { return "Number"; }
        public static string GetDownloadedPayeeDescriptionColumnName() { return "Description"; }
        public static string GetDownloadedPayeeNameColumnName() { return "Payee"; }
        /// <summary>
        /// A second payee column, kept next to the downloaded payee; LoadOLBData adds it empty when
        /// the host XML has none.
        /// </summary>
        public static string GetDownloadedPayeeNameRenamedColumnName() { return "RenamedPayee"; }
        public static string GetDownloadedMemoColumnName() { return "Memo"; }

        /// <summary>
        /// Compared exactly against the Status column: "UnMatched" has a capital M, so a host value
        /// of "Unmatched" would count under none of the three totals.
        /// </summary>
        public const string strStatusTypeMatched = "Matched";
        public const string strStatusTypeUnmatched = "UnMatched";
        /// <summary>
        /// GetAutoFilledCount and IsPreFill count a row as auto-filled by this value.
        /// </summary>
        public const string strStatusTypeRenamed = "Renamed";
        #endregion

        #region Host lists and right-hand grids
        public const string strQBLongAccountName = "QBLongAccountName";
        /// <summary>
        /// ReadQBOpenAPTransactions adds a boolean column of this name as the first column of the
        /// bills table when it is missing.
        /// </summary>
        public const string strFirstColumnNameBillPayments = "Pay";
        /// <summary>
        /// ReadQBOpenAPTransactions appends a text column of this name as the last column of the
        /// bills table when it is missing.
        /// </summary>
        public const string strLastColumnNameBillPayments = "AmountPaid";
        /// <summary>
        /// These four column names share one literal, so each right-hand grid finds its date under
        /// the same column name.
        /// </summary>
        public const string strDepositBillPaymentTableColumnNameDate = "Date";
        public const string strDepositManualMatchColumnNameDate = "Date";
        public const string strDepositOpenInvoicesColumnNameDate = "Date";
        public const string strDepositUndepositedFundsColumnNameDate = "Date";

        public const string strAccountSpecialTypeRetainedEarnings = "RetainedEarnings";
        public const string strAccountSpecialTypeSalesTax = "SalesTaxPayable";
        /// <summary>
        /// GetIndexOfFirstVendor looks for this text in the Type column of the names list.
        /// </summary>
        public const string strQBNameTypeVendor = "Vendor";
        #endregion

        #region Add multiple grid columns
        /// <summary>
        /// Column names for the add-multiple grid's unmatched half; each is distinct from its
        /// matched counterpart further down, so both halves can sit in one table without clashing.
        /// </summary>
        public const string strAddMultipleColumnNameUnmatchedStatus = "UnmatchedStatus";
        public const string strAddMultipleColumnNameUnmatchedDate = "UnmatchedDate";
        public const string strAddMultipleColumnNameUnmatchedType = "UnmatchedType";
        public const string strAddMultipleColumnNameUnmatchedNumber = "UnmatchedNumber";
        public const string strAddMultipleColumnNameUnmatchedDownloadedName = "UnmatchedDownloadedName";
        public const string strAddMultipleColumnNameUnmatchedPayee = "UnmatchedPayee";
        public const string strAddMultipleColumnNameUnmatchedAccount = "UnmatchedAccount";
        public const string strAddMultipleColumnNameUnmatchedPayment = "UnmatchedPayment";
        public const string strAddMultipleColumnNameUnmatchedDeposit = "UnmatchedDeposit";
        public const string strAddMultipleColumnNameUnmatchedClass = "UnmatchedClass";
        public const string strAddMultipleColumnNameUnmatchedDownloadedTxnID = "UnmatchedDownloadedTxnID";
        public const string strAddMultipleColumnNameUnmatchedMemo = "UnmatchedMemo";
        public const string strAddMultipleColumnNameUnmatchedAccountAssociation = "UnmatchedAccountAssociation";
        public const string strAddMultipleColumnNameUnmatchedDataPayee = "UnmatchedDataPayee";
        public const string strAddMultipleColumnNameUnmatchedDataMemo = "UnmatchedDataMemo";
        public const string strAddMultipleColumnNameUnmatchedDataRenamedName = "UnmatchedDataRenamedName";
        public const string strAddMultipleColumnNameRetainedEarningsAnswer = "RetainedEarningsAnswer";
        public const string strAddMultipleColumnNameRowAutoSelected = "RowAutoSelected";
        public const string strAddMultipleColumnNameRequiredAccountsAnswer = "RequiredAccountsAnswer";

        /// <summary>
        /// Column names for the add-multiple grid's matched half, paired one to one with the
        /// unmatched names above for the shared fields.
        /// </summary>
        public const string strAddMultipleColumnNameMatchedStatus = "MatchedStatus";
        public const string strAddMultipleColumnNameMatchedDate = "MatchedDate";
        public const string strAddMultipleColumnNameMatchedType = "MatchedType";
        public const string strAddMultipleColumnNameMatchedNumber = "MatchedNumber";
        public const string strAddMultipleColumnNameMatchedDownloadedName = "MatchedDownloadedName";
        public const string strAddMultipleColumnNameMatchedPayee = "MatchedPayee";
        public const string strAddMultipleColumnNameMatchedAccount = "MatchedAccount";
        public const string strAddMultipleColumnNameMatchedPayment = "MatchedPayment";
        public const string strAddMultipleColumnNameMatchedDeposit = "MatchedDeposit";
        public const string strAddMultipleColumnNameMatchedDownloadedTxnID = "MatchedDownloadedTxnID";
        public const string strAddMultipleColumnNameMatchedMemo = "MatchedMemo";
        #endregion

        #region Transaction types as the host names them
        /// <summary>
        /// Transaction type names as text; the literals carry spaces, so comparisons against them
        /// must use the exact spacing shown.
        /// </summary>
        public const string strTransactionTypeCheck = "Check";
        public const string strTransactionTypeDeposit = "Deposit";
        public const string strTransactionTypeCreditCard = "Credit Card";
        public const string strTransactionTypeCreditCardCredit = "Credit Card Credit";
        public const string strTransactionTypeTransfer = "Transfer";
        public const string strTransactionTypeGENJRNL = "General Journal";
        #endregion

        #region Add new requests
        /// <summary>
        /// Values for add-new requests sent to the host; the empty default selection means no radio
        /// button is chosen.
        /// </summary>
        public const string strQBNameTypeAny = "Any";
        public const string strQBNameTypeCustomerJob = "Customer:Job";
        public const string strQBNameViewTypeCustomer = "Customer";
        public const string strQBNameViewTypeVendor = "Vendor";
        public const string strAddNewRBDefaultSelectionEmpty = "";
        public const string strAddNewRBVendorSelection = "Vendor";
        /// <summary>
        /// Same text as the "Bank" case in UIDataProvider.GetTransactionType.
        /// </summary>
        public const string strQBAccountTypeBank = "Bank";
        public const string strQBAccountTypeAccountsPayable = "Accounts Payable";
        /// <summary>
        /// GetIndexOfFirstExpense looks for this text in the Type column of the accounts list.
        /// </summary>
        public const string strQBAccountTypeDefault = "Expense";
        #endregion

        #region Misc
        /// <summary>
        /// Label texts for the toggle that shows or hides the extra options.
        /// </summary>
        public const string strShowOptionsShowMsg = "Show other options";
        public const string strShowOptionsHideMsg = "Hide other options";
        public const string strAutoScrollNamesType = "Names";
        public const string strAutoScrollAccountsType = "Accounts";
        public const string strAutoScrollNameListTypeVendors = "Vendors";
        public const string strAutoScrollAccountListTypeExpense = "Expense";
        /// <summary>
        /// Text forms of 0 and 1, for comparing against or writing into columns that hold numbers
        /// as text.
        /// </summary>
        public const string strZero = "0";
        public const string strOne = "1";
        public const string strSplit = "Split";
        public const string strNo = "No";
        #endregion
    }
}
