using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using ManagedCommon.BusienssObjects;
using ManagedCommon.Utils;
using QBExpenseTracker.Items;
using QBExpenseTracker.Utils;

namespace QBExpenseTracker.Model
{
    /// <summary>
    /// The batch e-mail window's model: the tracker rows picked for e-mail, one e-mail group per customer built from
    /// them, the group being edited and the footer text. The host reads what it sends as XML. One model at a time
    /// (Instance), until ReleaseModel.
    /// </summary>
    public class EmailCModelXml : BusinessBase
    {
        private static EmailCModelXml s_instance;
        private EmailGroup _emailGroupItemSelected;
        private string _displayMessage = string.Empty;

        private EmailCModelXml()
        {
            EmailGroupCollection = new ObservableCollection<EmailGroup>();
            StoredTransactions = new List<QBAllIncomeTransactionEntity>();
            EmailTechnique = (EMailSendMethod)new ProxyToQb().GetEmailSendMethod();
        }

        public static EmailCModelXml Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new EmailCModelXml();
                return s_instance;
            }
        }

        public ObservableCollection<EmailGroup> EmailGroupCollection { get; private set; }

        /// <summary>The tracker rows to e-mail, in the grid's order.</summary>
        public List<QBAllIncomeTransactionEntity> StoredTransactions { get; private set; }

        public EMailSendMethod EmailTechnique { get; private set; }

        public EmailGroup EmailGroupItemSelected
        {
            get { return _emailGroupItemSelected; }
            set
            {
                _emailGroupItemSelected = value;
                NotifyPropertyChanged("EmailGroupItemSelected");
            }
        }

        public string DisplayMessage
        {
            get { return _displayMessage; }
            set
            {
                _displayMessage = value;
                NotifyPropertyChanged("DisplayMessage");
            }
        }

        /// <summary>
        /// The footer for the selected groups: their transactions, and the size in MB of the attachments added in
        /// the mail editor.
        /// </summary>
        public void UpdateDisplayMessage(double attachmentSize)
        {
            int transactions = EmailGroupCollection.Where(g => g.IsSelected).Sum(g => g.Transactions.Count);
            new FooterMessageImpl(EmailTechnique).Process(transactions, attachmentSize);
        }

        /// <summary>
        /// What the host needs to open an attachment of the group being edited: the transaction it shows (when it is
        /// one of the group's) and its name.
        /// </summary>
        public string GenerateXMLForOpeningAttachment(int attachmentNum, string attachmentName)
        {
            var attachment = new XElement("OpenAttachment", new XAttribute("Number", attachmentNum), new XAttribute("Name", attachmentName ?? string.Empty));
            EmailCInfo transaction = EmailGroupItemSelected == null ? null :
                EmailGroupItemSelected.Transactions.FirstOrDefault(t => t.AttachmentName == attachmentName);
            if (transaction != null)
            {
                attachment.Add(new XAttribute("RecNum", EmailGroupItemSelected.CustomerRecNum),
                    new XAttribute("DBRecordId", transaction.DBRecordId),
                    new XAttribute("Type", transaction.TransactionType));
            }
            return attachment.ToString();
        }

        /// <summary>Drops the model; the next window starts with a new one.</summary>
        public void ReleaseModel()
        {
            EmailGroupCollection.Clear();
            StoredTransactions.Clear();
            EmailGroupItemSelected = null;
            s_instance = null;
        }
    }
}
