using System.Linq;
using QBExpenseTracker.Commands;
using QBExpenseTracker.Model;
using QBExpenseTracker.ViewModel;

namespace QBExpenseTracker.Utils
{
    /// <summary>Sends the batch e-mails.</summary>
    public abstract class EmailCSendBase
    {
        public abstract void Process();
    }

    /// <summary>
    /// Hands each selected group that has an address to the host as a command; the host takes the group's e-mail
    /// from XmlForTransactionsToBeEmailed and sends it.
    /// </summary>
    public class EmailSendingStrategy : EmailCSendBase
    {
        public override void Process()
        {
            var viewModel = QBExpenseTrackerEmailCViewModelWrapper.Instance.ViewModel;
            foreach (var group in EmailCModelXml.Instance.EmailGroupCollection.Where(g => g.IsSelected && !g.IsEmailMissing).ToList())
            {
                viewModel.RaiseQBCommand(group, CommandKind.ExecuteQBCommand);
            }
        }
    }
}
