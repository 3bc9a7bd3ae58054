/*
 * Ways to send email, numbered explicitly from 1, so a default value of 0 matches no named member
 * and the numbers stay fixed if members are reordered.
 */
using System.Diagnostics.CodeAnalysis ;

namespace QBExpenseTracker.Model
{
    public enum  EMailSendMethod 
    {
        [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName")]
        SEND_USING_MAPI = 1, 

        [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName")]
        SEND_USING_QBEMAIL = 2, 

        [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName")]
        SEND_USING_WEBMAIL = 3, 

        [SuppressMessage("Microsoft.Naming", "CA1712:DoNotPrefixEnumValuesWithTypeName")]
        SEND_OP_CANCEL =4
    }
}
