/*
 * Sets up a dialog from the caller's owner window, title, size and resize choice, then starts
 * loading the url in its browser control; the constructor does not show the window.
 */
using System;
using System.Windows;
using Intuit.Applications.ProSeries.Utils.UI.Windows.Abstract;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// A page shown in a dialog; Close ends it with true.
    /// </summary>
    public partial class WebBrowserWindow : MainWindowFrame
    {
        public WebBrowserWindow(IntPtr parent, string title, string url, int width, int height, bool resizable)
        {
            InitializeComponent();
            ParentHwnd = parent;
            Title = title;
            Width = width;
            Height = height;
            ResizeMode = resizable ? ResizeMode.CanResize : ResizeMode.NoResize;
            Browser.Navigate(url);
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog and makes that call
            // return true.
            DialogResult = true;
        }
    }
}
