using System.Collections.ObjectModel;

namespace QBExpenseTracker.Items
{
    /// <summary>
    /// The e-mail to one customer in a batch: address, subject, text, and the customer's transactions to attach.
    /// Only selected groups are sent; a group without an address starts unselected.
    /// </summary>
    public class EmailGroup : EmailBaseItem, EmailSubjectBase, EmailBodyBase
    {
        private bool _isSelected;

        public EmailGroup()
        {
            Transactions = new ObservableCollection<EmailCInfo>();
        }

        public int CustomerRecNum { get; set; }
        public string CustomerName { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public ObservableCollection<EmailCInfo> Transactions { get; private set; }

        public bool IsEmailMissing
        {
            get { return string.IsNullOrEmpty(To); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }
    }
}
