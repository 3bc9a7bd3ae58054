using System;

namespace QBExpenseTracker.Commands
{
    /// <summary>
    /// A request to the host for the tracker's transactions in a date range. By default it asks for the next portion
    /// of all kinds (partialLoad); _entityType names one kind ("Invoice", "Bill" ...) for a full load of that kind.
    /// The host answers in moreToLoad whether portions are left.
    /// </summary>
    public class QBExpenseTrackerAllTransactionLoadCmdArgs : EventArgs
    {
        public DateTime fromDate;
        public DateTime toDate;
        public string _entityType = string.Empty;
        public bool partialLoad = true;
        public bool moreToLoad;

        public QBExpenseTrackerAllTransactionLoadCmdArgs(DateTime fromDate, DateTime toDate)
        {
            this.fromDate = fromDate;
            this.toDate = toDate;
        }
    }
}
