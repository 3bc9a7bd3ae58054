using System.Linq;
using QBExpenseTracker.Model;

namespace QBExpenseTracker.Utils
{
    /// <summary>Orders the batch e-mail groups.</summary>
    public abstract class EmailCSortBase
    {
        public abstract void Process(bool? ascending);
    }

    /// <summary>Orders the groups by customer name, A to Z when ascending, Z to A when not; null leaves the order.</summary>
    public class SortOnName : EmailCSortBase
    {
        public override void Process(bool? ascending)
        {
            if (ascending == null)
                return;
            var groups = EmailCModelXml.Instance.EmailGroupCollection;
            var sorted = ascending.Value ? groups.OrderBy(g => g.CustomerName).ToList() : groups.OrderByDescending(g => g.CustomerName).ToList();
            for (int i = 0; i < sorted.Count; i++)
                groups.Move(groups.IndexOf(sorted[i]), i);
        }
    }
}
