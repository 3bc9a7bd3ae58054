using System.Linq;
using System.Xml.Linq;
using QBExpenseTracker.Model;

namespace QBExpenseTracker.Utils
{
    /// <summary>Writes the e-mail of one customer as the host sends it.</summary>
    public abstract class XMLGeneratorForCustomerEmailBase
    {
        public abstract string Process(int customerRecordNumber);
    }

    /// <summary>
    /// The group of the customer as XML: the send method, address, subject, text and one Transaction element per
    /// attachment (record id, type, number, attachment name).
    /// </summary>
    public class XMLGeneratorForCustomerEmail : XMLGeneratorForCustomerEmailBase
    {
        private readonly EmailCModelXml _model;

        public XMLGeneratorForCustomerEmail(EmailCModelXml model)
        {
            _model = model;
        }

        public override string Process(int customerRecordNumber)
        {
            var group = _model.EmailGroupCollection.First(g => g.CustomerRecNum == customerRecordNumber);
            return new XElement("EmailCustomer",
                new XAttribute("RecNum", group.CustomerRecNum),
                new XAttribute("SendMethod", (int)_model.EmailTechnique),
                new XElement("Name", group.CustomerName),
                new XElement("To", group.To ?? string.Empty),
                new XElement("Subject", group.Subject),
                new XElement("Body", group.Body),
                group.Transactions.Select(t => new XElement("Transaction",
                    new XAttribute("DBRecordId", t.DBRecordId),
                    new XAttribute("Type", t.TransactionType),
                    new XAttribute("Num", t.DocNumber),
                    new XAttribute("Attachment", t.AttachmentName)))).ToString();
        }
    }
}
