// Stand-in for the CefSharp browser library's WPF control (renderer not rebuilt): it draws nothing and runs no script,
// but loads each address over HTTP with its request context's cookies, keeps the back history and raises the load
// events the real control raises (FrameLoadEnd with the HTTP status, LoadError with a code, LoadingStateChanged).
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace CefSharp.Wpf
{
    /// <summary>
    /// A DependencyObject (WindowsBase) rather than a WPF Control, and its layout values are kept as objects, so that
    /// the classes holding it load where WPF's presentation assemblies are missing (Mono).
    /// </summary>
    public class ChromiumWebBrowser : DependencyObject, IWebBrowser, IDisposable
    {
        public static readonly DependencyProperty IsBrowserInitializedProperty = DependencyProperty.Register(
            nameof(IsBrowserInitialized), typeof(bool), typeof(ChromiumWebBrowser), new PropertyMetadata(false));

        private readonly Dictionary<string, object> m_layout = new Dictionary<string, object>();
        private readonly List<string> m_history = new List<string>();
        private readonly object m_lock = new object();
        private bool m_disposed;

        /// <summary>
        /// The native browser is created once the control is loaded; the stand-in's is ready when the creating
        /// thread's dispatcher reaches the Loaded priority.
        /// </summary>
        public ChromiumWebBrowser()
        {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(CreateBrowser));
        }

        private void CreateBrowser()
        {
            if (m_disposed)
                return;
            SetValue(IsBrowserInitializedProperty, true);
            // Raised here rather than from the property's metadata, which Mono's WindowsBase does not call back.
            IsBrowserInitializedChanged?.Invoke(this, new DependencyPropertyChangedEventArgs(IsBrowserInitializedProperty, false, true));
        }

        public event DependencyPropertyChangedEventHandler IsBrowserInitializedChanged;
        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;
        public event EventHandler<LoadErrorEventArgs> LoadError;
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public bool IsBrowserInitialized => (bool)GetValue(IsBrowserInitializedProperty);

        public IContextMenuHandler MenuHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public RequestContext RequestContext { get; set; }
        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();
        public IWebBrowser WebBrowser => this;

        public Thickness Margin { set { m_layout[nameof(Margin)] = value; } }
        public double Width { set { m_layout[nameof(Width)] = value; } }
        public double Height { set { m_layout[nameof(Height)] = value; } }
        public VerticalAlignment VerticalAlignment { set { m_layout[nameof(VerticalAlignment)] = value; } }
        public HorizontalAlignment HorizontalAlignment { set { m_layout[nameof(HorizontalAlignment)] = value; } }

        /// <summary>Takes the keyboard focus; only a created browser can.</summary>
        public bool Focus()
        {
            return IsBrowserInitialized;
        }

        /// <summary>The address last asked for; setting it loads that address.</summary>
        public string Address
        {
            get { return m_address; }
            set { m_address = value; Load(value); }
        }

        private string m_address;

        /// <summary>Loads the address in the background; a loaded page becomes the newest history entry.</summary>
        public void Load(string url)
        {
            Task.Run(() => Fetch(url, true));
        }

        /// <summary>Loads the previous history entry again, dropping the current one.</summary>
        public void Back()
        {
            string previous = null;
            lock (m_lock)
            {
                if (m_history.Count > 1)
                {
                    m_history.RemoveAt(m_history.Count - 1);
                    previous = m_history[m_history.Count - 1];
                }
            }
            if (previous != null)
                Task.Run(() => Fetch(previous, false));
        }

        public void Reload(bool ignoreCache)
        {
            string current;
            lock (m_lock)
                current = m_history.Count > 0 ? m_history[m_history.Count - 1] : null;
            if (current != null)
                Task.Run(() => Fetch(current, false));
        }

        /// <summary>The stand-in has no developer tools to show.</summary>
        public void ShowDevTools()
        {
        }

        private bool CanGoBack
        {
            get { lock (m_lock) return m_history.Count > 1; }
        }

        private void Fetch(string url, bool addToHistory)
        {
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(CanGoBack));
            int status = 0;
            try
            {
                var request = WebRequest.Create(url);
                if (request is HttpWebRequest http && RequestContext != null)
                    http.CookieContainer = RequestContext.CookieManager.Container;
                using (var response = request.GetResponse())
                    status = response is HttpWebResponse httpResponse ? (int)httpResponse.StatusCode : 0;
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse errorResponse)
            {
                // An error page is still a loaded page: its status goes with FrameLoadEnd.
                status = (int)errorResponse.StatusCode;
                errorResponse.Dispose();
            }
            catch (Exception ex) when (ex is WebException || ex is UriFormatException || ex is NotSupportedException)
            {
                LoadError?.Invoke(this, new LoadErrorEventArgs(new MainFrame(), ErrorCodeOf(ex), ex.Message, url));
                LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(CanGoBack));
                return;
            }
            if (addToHistory)
                lock (m_lock)
                    m_history.Add(url);
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(new MainFrame(), url, status));
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(CanGoBack));
        }

        private static CefErrorCode ErrorCodeOf(Exception ex)
        {
            switch ((ex as WebException)?.Status)
            {
                case WebExceptionStatus.ConnectFailure: return CefErrorCode.ConnectionRefused;
                case WebExceptionStatus.NameResolutionFailure: return CefErrorCode.NameNotResolved;
                case WebExceptionStatus.Timeout: return CefErrorCode.TimedOut;
                case WebExceptionStatus.SecureChannelFailure:
                case WebExceptionStatus.TrustFailure: return CefErrorCode.SslProtocolError;
                default: return ex is WebException ? CefErrorCode.Failed : CefErrorCode.InvalidUrl;
            }
        }

        public void Dispose()
        {
            m_disposed = true;
        }
    }
}
