using System.Windows.Controls;

namespace HomePageInsights.Controls
{
    /// <summary>
    /// Interaction logic for RightArrowUserControl.xaml
    /// </summary>
    public partial class RightArrowUserControl
    {
        /// <summary>
        /// Static gray chevron with no code-behind logic.
        /// </summary>
        public RightArrowUserControl()
        {
            InitializeComponent();
        }
    }
}
