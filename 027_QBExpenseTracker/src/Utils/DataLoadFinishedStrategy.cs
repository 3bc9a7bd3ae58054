using System.Linq;
using System.Windows.Data;
using QBExpenseTracker.Model;

namespace QBExpenseTracker.Utils
{
    /// <summary>Sets the batch e-mail window up once its groups are built.</summary>
    public abstract class EmailCDataLoadFinishedBase
    {
        public abstract void Process(CollectionView view);
    }

    /// <summary>Selects the first group for the editor and writes the footer (with the editor's attachments).</summary>
    public class DataLoadFinishedStrategy : EmailCDataLoadFinishedBase
    {
        private readonly EmailCModelXml _model;

        public DataLoadFinishedStrategy(EmailCModelXml model)
        {
            _model = model;
        }

        public override void Process(CollectionView view)
        {
            view.MoveCurrentToFirst();
            _model.EmailGroupItemSelected = _model.EmailGroupCollection.FirstOrDefault();
            _model.UpdateDisplayMessage(WpfQBMailEdit.QBMailEdit.msg.FileSize);
        }
    }
}
