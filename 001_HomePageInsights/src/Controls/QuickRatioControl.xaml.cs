using System.Windows.Controls;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for QuickRatioControl.xaml
    /// </summary>
    public partial class QuickRatioControl : UserControl
    {
        /// <summary>
        /// InitializeComponent is never called, so nothing declared in the XAML is created.
        /// </summary>
        public QuickRatioControl()
        {
        }
    }
}
