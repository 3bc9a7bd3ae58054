/*
 * Forwards the aliases component's pane-name strings to PelsaLin.Resource, so code written against
 * OLB_Aliases.Resource gets the bank-feeds window's values. Each getter reads the PelsaLin
 * property on every call and keeps no value of its own.
 */
namespace OLB_Aliases
{
    /// <summary>
    /// The pane names of the aliases component that the bank-feeds window reads; they are the same strings as the
    /// window's own pane names (they key the same focus lists).
    /// </summary>
    internal static class Resource
    {
        /// <summary>
        /// Because each getter only passes the value through, a change to the PelsaLin string
        /// changes this one as well, so focus-list keys built from either class stay equal.
        /// </summary>
        internal static string StrExpense { get { return PelsaLin.Resource.StrExpense; } }
        internal static string StrExpenseDetails { get { return PelsaLin.Resource.StrExpenseDetails; } }
        internal static string StrDeposit { get { return PelsaLin.Resource.StrDeposit; } }
        internal static string StrDepositWithLinkableTransactions { get { return PelsaLin.Resource.StrDepositWithLinkableTransactions; } }
        internal static string StrCreditCardCharge { get { return PelsaLin.Resource.StrCreditCardCharge; } }
        internal static string StrCreditCardChargeDetails { get { return PelsaLin.Resource.StrCreditCardChargeDetails; } }
        internal static string StrCreditCardCredit { get { return PelsaLin.Resource.StrCreditCardCredit; } }
        internal static string StrCreditCardCreditDetails { get { return PelsaLin.Resource.StrCreditCardCreditDetails; } }
        internal static string StrJournalMoneyIn { get { return PelsaLin.Resource.StrJournalMoneyIn; } }
        internal static string StrJournalMoneyOut { get { return PelsaLin.Resource.StrJournalMoneyOut; } }
        /// <summary>
        /// The recognized-transaction names are forwarded like the rest, with one getter per
        /// direction: card charge, card credit, money in and money out.
        /// </summary>
        internal static string StrRecognizedTransactionCCCharge { get { return PelsaLin.Resource.StrRecognizedTransactionCCCharge; } }
        internal static string StrRecognizedTransactionCCCredit { get { return PelsaLin.Resource.StrRecognizedTransactionCCCredit; } }
        internal static string StrRecognizedTransactionMoneyIn { get { return PelsaLin.Resource.StrRecognizedTransactionMoneyIn; } }
        internal static string StrRecognizedTransactionMoneyOut { get { return PelsaLin.Resource.StrRecognizedTransactionMoneyOut; } }
    }
}
