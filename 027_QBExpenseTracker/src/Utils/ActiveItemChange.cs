using QBExpenseTracker.Items;
using QBExpenseTracker.Model;

namespace QBExpenseTracker.Utils
{
    /// <summary>Moves the mail editor from one e-mail group to another.</summary>
    public interface IEmailCActiveItemChangeBase
    {
        void Process(ref EmailGroup currentItem, EmailGroup newItem);
    }

    /// <summary>
    /// The editor is bound to the model's selected group, so its edits are already in that group: the change makes
    /// the new group the selected one, and the caller's current one.
    /// </summary>
    public class ActiveItemChange : IEmailCActiveItemChangeBase
    {
        private readonly EmailCModelXml _model;

        public ActiveItemChange(EmailCModelXml model)
        {
            _model = model;
        }

        public void Process(ref EmailGroup currentItem, EmailGroup newItem)
        {
            _model.EmailGroupItemSelected = newItem;
            currentItem = newItem;
        }
    }
}
