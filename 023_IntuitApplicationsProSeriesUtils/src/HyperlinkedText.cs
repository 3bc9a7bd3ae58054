/*
 * One run of message text, shown as a link when Link is set.
 */
using System;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    public class HyperlinkedText
    {
        public String Link { get; set; }
        public String Text { get; set; }
    }
}
