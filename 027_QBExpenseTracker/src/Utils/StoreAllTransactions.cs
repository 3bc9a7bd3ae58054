using System.Linq;
using QBExpenseTracker.Model;

namespace QBExpenseTracker.Utils
{
    /// <summary>Puts the tracker rows to be e-mailed into the batch e-mail model.</summary>
    public interface IStoreTransactionBase
    {
        void Process();
    }

    /// <summary>
    /// Stores every row selected on the tracker's page, as the batch e-mail command found them.
    /// </summary>
    public class StoreAllTransactions : IStoreTransactionBase
    {
        public void Process()
        {
            var model = EmailCModelXml.Instance;
            model.StoredTransactions.Clear();
            model.StoredTransactions.AddRange(
                QBExpenseTrackerDataRepository.Instance.QBAllIncomeTransactionEntityCollectionCacheList.Where(x => x.Isselected));
        }
    }
}
