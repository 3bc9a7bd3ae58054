namespace ManagedCommon.Utils
{
    /// <summary>
    /// The host calls of the income / expense tracker (027): the company's preferences it reads, and the forms,
    /// prints and changes it asks the host for. Each request is one line to the host; a yes/no answer is the host's
    /// value of the same name.
    /// </summary>
    public partial class ProxyToQb
    {
        /// <summary>Whether the company file is a UK one (host value IsCountryUK).</summary>
        public bool IsCountryUK()
        {
            return IsHostFlagSet("IsCountryUK", false);
        }

        /// <summary>Whether sales orders are turned on (host value IsSalesOrderEnabled).</summary>
        public bool IsSalesOrderEnabled()
        {
            return IsHostFlagSet("IsSalesOrderEnabled", false);
        }

        /// <summary>Whether estimates are turned on (host value IsEstimatingEnabled).</summary>
        public bool GetIsEstimatingEnabled()
        {
            return IsHostFlagSet("IsEstimatingEnabled", false);
        }

        /// <summary>The first month of the fiscal year, 1 to 12 (host value FiscalBegin; 1 when it gives none).</summary>
        public int GetFiscalBegin()
        {
            int month;
            return int.TryParse(GetHostValue("FiscalBegin"), out month) ? month : 1;
        }

        /// <summary>How the company sends e-mail: 1 the desktop mail program (MAPI), 2 the program's e-mail service, 3 web
        /// mail (host value EmailSendMethod; 2 when it gives none).</summary>
        public int GetEmailSendMethod()
        {
            int method;
            return int.TryParse(GetHostValue("EmailSendMethod"), out method) ? method : 2;
        }

        /// <summary>Asks the host to deliver the tracker's data events (transactions, customers, close) to the repository.</summary>
        public void SubscribeToQBExpenseTrackerRepositoryEvents()
        {
            SendToHost("SubscribeToQBExpenseTrackerRepositoryEvents");
        }

        /// <summary>Asks the host to take the batch e-mail window's send commands.</summary>
        public void AcceptQBMoneyBarEmailCSubscriptions()
        {
            SendToHost("AcceptQBMoneyBarEmailCSubscriptions");
        }

        public void TrackTimeSpentOnIncomeTracker(string log)
        {
            SendToHost("TrackTimeSpentOnIncomeTracker " + log);
        }

        /// <summary>Runs a form command ("qbw:invoice?MasterRecordNumber=57") for the tracker.</summary>
        public void OnExecuteQBCommandQBMoneyBar(string command)
        {
            SendToHost("OnExecuteQBCommandQBMoneyBar " + command);
        }

        /// <summary>Runs a menu command (TransHistory, TransJournal) on a transaction.</summary>
        public void OnExecuteAppCommandMoneybarBar(string menuCommand, string transactionType, int transactionId)
        {
            SendToHost(string.Format("OnExecuteAppCommandMoneybarBar {0}?Type={1}&TransId={2}", menuCommand, transactionType, transactionId));
        }

        public void EditCustomerDlg(int transactionId)
        {
            SendToHost("EditCustomerDlg " + transactionId);
        }

        /// <summary>Marks an estimate inactive; false when the host refuses (host value SetEstimateToInActiveResult=0).</summary>
        public bool SetEstimateToInActive(int transactionId)
        {
            SendToHost("SetEstimateToInActive " + transactionId);
            return IsHostFlagSet("SetEstimateToInActiveResult", true);
        }

        /// <summary>Runs an operation (ConvertPOToBill, Pay Bill, PrintPO, MarkPOAsClosed ...) on a transaction.</summary>
        public void ExecuteExpenseTrackerOperation(int transactionId, string operation)
        {
            SendToHost(string.Format("ExecuteExpenseTrackerOperation {0}?TransId={1}", operation, transactionId));
        }

        public void AddNewNotes(string name)
        {
            SendToHost("AddNewNotes " + name);
        }

        public void ConvertInvoicetoRecvPayment(int transactionId, string name)
        {
            SendToHost(string.Format("ConvertInvoicetoRecvPayment {0} {1}", transactionId, name));
        }

        public void EmailIndividualTransaction(int transactionId)
        {
            SendToHost("EmailIndividualTransaction " + transactionId);
        }

        /// <summary>Prints the transactions of a "%"-separated id list; printType 0 invoices, 1 credit memos, 2 sales orders, 3 sales receipts.</summary>
        public void BatchPrintTransaction(string transactionIds, short printType)
        {
            SendToHost(string.Format("BatchPrintTransaction {0} {1}", printType, transactionIds));
        }

        /// <summary>The host's yes/no value: 1/true/yes is yes, any other value no, and def when it gives none.</summary>
        private static bool IsHostFlagSet(string key, bool def)
        {
            string value = GetHostValue(key);
            if (value == null)
                return def;
            value = value.Trim().ToLowerInvariant();
            return value == "1" || value == "true" || value == "yes";
        }
    }
}
