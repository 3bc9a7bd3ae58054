/*
 * WPF user control that shows the dashboard, built around a view model passed to its constructor.
 * The constructor loads the XAML, keeps the view model and makes it the DataContext, so bindings
 * resolve against it.
 */
using System.Windows;
using System.Windows.Controls;
using QBProActiveView.DashBoard.ViewModel;

namespace QBProActiveView.Dashboard.View
{
    /// <summary>
    /// Interaction logic for DashboardUserControl.xaml
    /// </summary>
    public partial class DashboardUserControl : UserControl
    {
        #region Fields
        private DashboardViewModel _dashboardViewModel;
        #endregion
        
        #region Properties
        public DashboardViewModel DashboardViewModel
        {
            get { return _dashboardViewModel; }
            // Assigning here does not update DataContext, so bindings keep using the instance
            // given to the constructor.
            set { _dashboardViewModel = value; }
        }
        #endregion
        
        #region CTors
        public DashboardUserControl(DashboardViewModel inDashboardViewModel)
        {
            InitializeComponent();
            _dashboardViewModel = inDashboardViewModel;
            this.DataContext = DashboardViewModel;
        }
        #endregion
    }
}
