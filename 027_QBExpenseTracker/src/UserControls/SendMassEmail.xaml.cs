using System.Windows.Controls;
using QBExpenseTracker.Items;
using QBExpenseTracker.ViewModel;

namespace QBExpenseTracker.UserControls
{
    /// <summary>
    /// The list of the batch e-mail's groups; picking one moves the mail editor to it.
    /// </summary>
    public partial class SendMassEmail : UserControl
    {
        public SendMassEmail()
        {
            InitializeComponent();
        }

        private void EmailGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var viewModel = DataContext as QBExpenseTrackerEmailCViewModelWrapper.QBExpenseTrackerEmailCViewModel;
            if (viewModel != null && e.AddedItems.Count > 0)
            {
                viewModel.HandleActiveItemSelectionChange(e.AddedItems[0] as EmailGroup);
            }
        }
    }
}
