/*
 * Code-behind for a WPF user control. Whenever an InteractiveColorBarViewModel becomes its
 * DataContext, the control stores it in the view model's static CurrentInstance, so code that
 * reaches the view model through that static works with the one bound to this control.
 */
using System.Windows;
using System.Windows.Controls;
using OLBUICustomControlLibrary.WPF.ViewModel;

namespace OLBUICustomControlLibrary.WPF
{
    /// <summary>
    /// Interaction logic for InteractiveColorBar.xaml
    /// </summary>
    public partial class InteractiveColorBar : UserControl
    {
        public InteractiveColorBar()
        {
            this.InitializeComponent();
            // Subscribed after InitializeComponent, so a DataContext assigned while the XAML loads
            // is not seen by this handler.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(InteractiveColorBar_DataContextChanged);

        }

        private void InteractiveColorBar_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            InteractiveColorBarViewModel _viewModel = e.NewValue as InteractiveColorBarViewModel;
            // A DataContext of another type, or null when it is cleared, leaves CurrentInstance
            // unchanged, so it keeps the last bound view model.
            if (null != _viewModel)
            {
                InteractiveColorBarViewModel.CurrentInstance = _viewModel;

            }          
        }
    }
}
