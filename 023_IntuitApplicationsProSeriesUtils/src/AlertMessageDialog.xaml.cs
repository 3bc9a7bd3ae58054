using System;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// An alert with a heading; shown modally by its constructor, OK closes it.
    /// </summary>
    public partial class AlertMessageDialog : MainWindowFrame
    {
        public AlertMessageDialog(string alertMessageHeading, string alertMessageContent, IntPtr parent)
        {
            InitializeComponent();
            ParentHwnd = parent;
            HeadingTextBlock.Text = alertMessageHeading;
            ContentTextBlock.Text = alertMessageContent;
            ShowDialog();
        }
    }
}
