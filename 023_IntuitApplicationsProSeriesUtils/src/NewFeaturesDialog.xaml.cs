/*
 * Shows a modal new-features window whose close command shuts it and whose secondary button opens
 * a setup link taken from resources while the window stays open.
 */
using Intuit.Applications.ProSeries.Utils.MVVM.Abstract_Classes;
using Intuit.Applications.ProSeries.Utils.Resources;
using Intuit.Applications.ProSeries.Utils.UI;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;
using System;
using System.Windows;

namespace Intuit.Applications.ProSeries.Utils.UI
{

    public partial class NewFeaturesDialog : MainWindowFrame
    {
        #region Commands
        private RelayCommand _CloseWindowCommand;
        public RelayCommand CloseWindowCommand
        {
            get
            {
                // Built on first read and then cached, so bindings get the same command instance
                // every time.
                return _CloseWindowCommand ?? (_CloseWindowCommand = new RelayCommand(p =>
                    {
                        this.Close();
                    }));
            }

        }
        #endregion

        public NewFeaturesDialog(IntPtr parent)
        {
            InitializeComponent();
            ParentHwnd = parent;      //Required for modal sizing to parent window on restore.
            // Blocks here until the window closes, so constructing the dialog is the whole display
            // call.
            ShowDialog();
        }

        private void SecondaryButton_Click(object sender, RoutedEventArgs e)
        {
            UIUtilities.LaunchUrl(NewFeaturesResources.TrustedCustomerSetupFirmUrl, null);
        }
    }
}
