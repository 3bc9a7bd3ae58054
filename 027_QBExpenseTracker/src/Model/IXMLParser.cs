/*
 * Contract that turns an XML string into a collection of EmailCInfo items.
 */
using System.Collections.ObjectModel;

namespace QBExpenseTracker.Model
{
    interface IXMLParser
    {
        Collection<QBExpenseTracker.Items.EmailCInfo> Parse(string XMLStream);
    }
}
