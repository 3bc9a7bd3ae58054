using System.Windows;
using System.Windows.Controls;
using ROAHelper.Model;
using ROAHelper.View;

namespace QBPayments.PaymentsIdentity
{
    /// <summary>
    /// The payments identity window: the payments pages in a browser, whose script object is a
    /// PaymentsIdentityScriptBridge, and in their place at times the sign-in widget. The WPF window and its parts are
    /// held as WindowsBase DependencyObjects, so that this class, and the script bridge that holds it, load where WPF
    /// does not (Mono); only creating and showing the window needs WPF.
    /// </summary>
    public class PaymentsIdentityUI
    {
        private readonly DependencyObject m_window;
        private readonly DependencyObject m_browser;
        private readonly DependencyObject m_browserGrid;
        private readonly DependencyObject m_signInGrid;
        private readonly PaymentsIdentityScriptBridge m_bridge;

        public PaymentsIdentityUI(string url)
        {
            m_bridge = new PaymentsIdentityScriptBridge(this);
            var browser = new WebBrowser { ObjectForScripting = m_bridge };
            var browserGrid = new Grid();
            browserGrid.Children.Add(browser);
            var signInGrid = new Grid { Visibility = Visibility.Collapsed };
            var root = new Grid();
            root.Children.Add(browserGrid);
            root.Children.Add(signInGrid);
            m_window = new Window { Content = root, Width = 800, Height = 600, WindowStartupLocation = WindowStartupLocation.CenterScreen };
            m_browser = browser;
            m_browserGrid = browserGrid;
            m_signInGrid = signInGrid;
            browser.Navigate(url);
        }

        public WebBrowser Browser
        {
            get { return (WebBrowser)m_browser; }
        }

        public Grid WebBrowser_Grid
        {
            get { return (Grid)m_browserGrid; }
        }

        private Window Window
        {
            get { return (Window)m_window; }
        }

        public bool? ShowDialog()
        {
            return Window.ShowDialog();
        }

        public void Close()
        {
            Window.Close();
        }

        public void SetWindowSize(double width, double height)
        {
            Window.Width = width;
            Window.Height = height;
        }

        public void SetTitle(string title)
        {
            Window.Title = title;
        }

        public void ShowCloseButton()
        {
            Window.WindowStyle = WindowStyle.SingleBorderWindow;
        }

        public void HideCloseButton()
        {
            Window.WindowStyle = WindowStyle.None;
        }

        /// <summary>Shows one of the window's areas: the browser's grid or the sign-in widget's.</summary>
        public void SwitchToGrid(Grid grid)
        {
            WebBrowser_Grid.Visibility = grid == WebBrowser_Grid ? Visibility.Visible : Visibility.Collapsed;
            ((Grid)m_signInGrid).Visibility = grid == m_signInGrid ? Visibility.Visible : Visibility.Collapsed;
        }

        public void NavigateToURL(string url)
        {
            SwitchToGrid(WebBrowser_Grid);
            Browser.Navigate(url);
        }

        /// <summary>The e-mail change request pages.</summary>
        public void InitiateECRFlow(string url)
        {
            NavigateToURL(url);
        }

        /// <summary>The sign-in widget in place of the pages; when the user has signed in, the page is told.</summary>
        public void LoadDRATETIAControl(string email, bool emailReadOnly, bool openWithSignUpPage)
        {
            var control = new IUSWPFUserControl
            {
                DRATETIAOptions = new DRATETIAOptions(email) { OfferingId = OfferingID.PAYMENTS_QBW, UserEmailID = email, ShowSignupLink = openWithSignUpPage }
            };
            control._cb += (sender, creds) =>
            {
                m_bridge.AuthenticateUserResponse("success");
                SwitchToGrid(WebBrowser_Grid);
                return DRATETIAStatusCode.Success;
            };
            var signInGrid = (Grid)m_signInGrid;
            signInGrid.Children.Clear();
            signInGrid.Children.Add(control);
            SwitchToGrid(signInGrid);
            control.LoadDRATETIAWidget();
        }

        /// <summary>The sign-in widget for a user who has no payments account yet.</summary>
        public void ShowLoginWindowNonPaymentsAccount()
        {
            LoadDRATETIAControl(string.Empty, false, true);
        }
    }
}
