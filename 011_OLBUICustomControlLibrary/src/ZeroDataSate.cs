using System.Windows.Forms;

namespace OLBUICustomControlLibrary
{
    /// <summary>
    /// Instantiate this class to get a user control for
    /// showing the Zero Data State
    /// </summary>
    public partial class ZeroDataSate : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ZeroDataSate()
        {
            // Builds the four fixed hint labels; the control has no other logic.
            InitializeComponent();
        }
    }
}
