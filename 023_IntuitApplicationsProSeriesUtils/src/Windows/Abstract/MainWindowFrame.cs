using System;
using System.Windows;
using System.Windows.Interop;

namespace Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract
{
    /// <summary>
    /// A dialog window owned by a native window of the host.
    /// </summary>
    public class MainWindowFrame : Window
    {
        /// <summary>
        /// The host window that owns this one; set it before ShowDialog.
        /// </summary>
        public IntPtr ParentHwnd
        {
            get { return new WindowInteropHelper(this).Owner; }
            set { new WindowInteropHelper(this).Owner = value; }
        }
    }
}
