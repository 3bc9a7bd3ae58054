using System;
using System.Windows;
using Intuit.Applications.ProSeries.Utils.UI.Interfaces;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// Tells the user that the connected-services session has expired; shown modally by its constructor. Any way of
    /// closing it other than Sign In is Cancel.
    /// </summary>
    public partial class ExpiredSessionAlertMessageDialog : MainWindowFrame
    {
        public ConnectedServicesDialogButtonOptions ExpiredSessionAlertSelection { get; private set; }

        public ExpiredSessionAlertMessageDialog(IntPtr parent, bool inOpenReturn)
        {
            InitializeComponent();
            ParentHwnd = parent;
            if (inOpenReturn)
            {
                MessageTextBlock.Text = "Sign in again to use connected services in this return.";
            }
            ShowDialog();
        }

        private void SignInButton_Click(object sender, RoutedEventArgs e)
        {
            ExpiredSessionAlertSelection = ConnectedServicesDialogButtonOptions.SignIn;
            Close();
        }
    }
}
