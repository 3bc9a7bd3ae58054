/*
 * Pairs each bill payment template style name with a record number and keeps them in a list that
 * starts empty, not null.
 */
using System.Collections.Generic;

namespace QBFormNavBar.Model
{
    public class BillPaymentTemplateStyle
    {
        public string StyleName { get; set; } = string.Empty;
        public BillPaymentTemplateStyle(string styleName, int recNum)
        {
            StyleName = styleName;
            RecNum = recNum;
        }

        public int RecNum { get; set; }
    }

    public class BillPaymentCustomStyleList
    {
        public List<BillPaymentTemplateStyle> TemplateCustomStyle { get; set; } = 
            new List<BillPaymentTemplateStyle>();
    }
}
