using System;
using System.Linq;
using ManagedCommon.Utils;
using QBExpenseTracker.Items;
using QBExpenseTracker.Model;
using QBExpenseTracker.Resources;

namespace QBExpenseTracker.Utils
{
    /// <summary>Builds the model's e-mail groups from its stored rows, a portion a call, until CreationCompleted.</summary>
    public abstract class EmailGroupCollectionFactoryBase
    {
        public bool CreationCompleted { get; protected set; }

        public abstract void Create(EmailCModelXml model);

        public abstract void CleanUp();
    }

    /// <summary>
    /// One group per customer, in the order of the customers' first rows. The address is the row's e-mail, else the
    /// customer list's; the record number comes from the customer list. Each row becomes an attachment of its group.
    /// </summary>
    public class EmailGroupCollectionFactory : EmailGroupCollectionFactoryBase
    {
        /// <summary>Rows handled by one call, so the window stays responsive while a large batch loads.</summary>
        private const int PortionSize = 100;
        private int _nextTransaction;

        public override void Create(EmailCModelXml model)
        {
            int end = Math.Min(_nextTransaction + PortionSize, model.StoredTransactions.Count);
            string companyName = new ProxyToQb().GetCompanyName();
            for (; _nextTransaction < end; _nextTransaction++)
            {
                QBAllIncomeTransactionEntity transaction = model.StoredTransactions[_nextTransaction];
                EmailGroup group = model.EmailGroupCollection.FirstOrDefault(g => g.CustomerName == transaction.Name);
                if (group == null)
                {
                    QBAllCustomerNameEntity customer = QBExpenseTrackerDataRepository.Instance.QBAllCustomerNameEntityList
                        .FirstOrDefault(c => c.CustomerFullName == transaction.Name);
                    group = new EmailGroup
                    {
                        CustomerRecNum = customer == null ? 0 : customer.RecNum,
                        CustomerName = transaction.Name,
                        To = string.IsNullOrEmpty(transaction.Email) && customer != null ? customer.EmailId : transaction.Email,
                        Subject = string.Format(StringResources.EmailSubject, companyName),
                        Body = string.Format(StringResources.EmailBody, transaction.Name, companyName)
                    };
                    group.IsSelected = !group.IsEmailMissing;
                    model.EmailGroupCollection.Add(group);
                }
                group.Transactions.Add(new EmailCInfo
                {
                    DBRecordId = transaction.TransId,
                    TransactionType = transaction.Type,
                    DocNumber = transaction.Num,
                    Amount = transaction.AmountDue,
                    AttachmentName = transaction.Type + "_" + transaction.Num + ".pdf"
                });
            }
            CreationCompleted = _nextTransaction >= model.StoredTransactions.Count;
        }

        public override void CleanUp()
        {
            _nextTransaction = 0;
            CreationCompleted = false;
        }
    }
}
