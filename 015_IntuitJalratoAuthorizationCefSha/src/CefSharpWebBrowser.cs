using CefSharp;
using CefSharp.Wpf;
using Intuit.Jalrato.Authorization.Internal.Tracing;
using Intuit.Jalrato.Authorization.Internal.UX.Web;
using Intuit.Jalrato.Authorization.Internal.Utilities;
using Intuit.Jalrato.Authorization.UX;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Intuit.Jalrato.Authorization.CefSharp
{
    /// <summary>
    /// Serves both as the WebBrowserBase implementation and as the context-menu handler of the
    /// control it owns, because the constructor assigns itself as MenuHandler.
    /// </summary>
    internal class CefSharpWebBrowser : WebBrowserBase, IContextMenuHandler, IDisposable
    {
        /// <summary>
        /// The hosted Chromium control, created in the constructor and set to null by
        /// Dispose(true); this is why the timer tick and the initialization handler test it for
        /// null before use.
        /// </summary>
        private ChromiumWebBrowser mWebBrowser;
        /// <summary>
        /// Object registered with page JavaScript under the name external; its three events are
        /// forwarded to the base class by the ObjectForScripting_ handlers.
        /// </summary>
        private ObjectForScripting mObjectForScripting;

        /// <summary>
        /// Command ids for the three debug menu items added in OnBeforeContextMenu.
        /// OnContextMenuCommand matches on these same values, so each must stay distinct from the
        /// others and from the ids of the menu's built-in commands.
        /// </summary>
        private const CefMenuCommand RELOAD_COMMAND = (CefMenuCommand)26500;
        private const CefMenuCommand SHOW_VERSION_INFO_COMMAND = (CefMenuCommand)26501;
        private const CefMenuCommand SHOW_DEV_TOOLS_COMMAND = (CefMenuCommand)26502;

        /// <summary>
        /// Last CanGoBack value reported by CEF. WebBrowser_LoadingStateChanged updates it and
        /// CanGoBack() returns it, so callers get the cached value without querying the browser.
        /// </summary>
        private bool mCanGoBack;

        /// <summary>
        /// Ticks once per second on the dispatcher until the browser accepts focus; its own tick
        /// handler then stops it.
        /// </summary>
        private readonly DispatcherTimer mWebBrowserFocusTimer;
        /// <summary>
        /// Set once focus succeeds; after that, any tick that still arrives returns at once.
        /// </summary>
        private bool mWebBrowserFocused;

        /// <summary>
        /// Shared by all instances. InitializeCefSharp sets it when the cache folder is missing,
        /// and the first HandleMigrationIfNecessaryAsync call that sees it clears it, so the
        /// migration step runs at most once per process.
        /// </summary>
        private static bool sMigrationRequired = false;

        #region Constructors and destructors

        /// <summary>
        /// Read by the static constructor when deciding whether to register the resolver, and by
        /// the handler on every call. The auto-property initializer runs before the static
        /// constructor body, so at registration time the flag holds its default of true.
        /// </summary>
        internal static bool UseCefSharpAssemblyResolver { get; set; } = true;

        static CefSharpWebBrowser()
        {
            // The handler checks this flag each time it is called, so the flag takes effect when it
            // is set before the runtime assembly is resolved.
            if (UseCefSharpAssemblyResolver)
            {
                // Registering during type initialization puts the hook in place before any static
                // or instance member of this class runs, including InitializeCefSharp.
                AppDomain.CurrentDomain.AssemblyResolve += CefSharpResolveEventHandler;
            }
        }

        /// <summary>
        /// Returns null for every request it does not handle, which leaves resolution to other
        /// handlers or to the normal load failure.
        /// </summary>
        private static Assembly CefSharpResolveEventHandler(object sender, ResolveEventArgs args)
        {
            if (!UseCefSharpAssemblyResolver)
                return null;

            // The application domain's base directory is the root under which the x64 and x86
            // subfolders are looked up.
            string currentDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            // Only assembly names beginning with CefSharp.Core.Runtime are handled; every other
            // name falls through to the final return of null.
            if (args.Name.StartsWith("CefSharp.Core.Runtime"))
            {
                // The display name carries version, culture and key token after the first comma,
                // and splitting at most once keeps only the simple name. For example,
                // "CefSharp.Core.Runtime, Version=..., Culture=neutral" becomes
                // CefSharp.Core.Runtime.dll.
                string assemblyName = args.Name.Split(new[] { ',' }, 2)[0] + ".dll";
                // The subfolder follows the bitness of the running process, not of the operating
                // system, so a 32-bit process on a 64-bit machine loads from x86.
                string subDir = Environment.Is64BitProcess ? "x64" : "x86";
                string archSpecificPath = Path.Combine(currentDirectory, subDir, assemblyName);

                // LoadFile loads from exactly this path. When the file is absent the handler
                // returns null instead of throwing, so resolution fails the usual way.
                return File.Exists(archSpecificPath)
                    ? Assembly.LoadFile(archSpecificPath)
                    : null;
            }

            return null;
        }

        /// <summary>
        /// Order matters here. CEF must be initialized before the control is created, and the
        /// scripting object, request handler and request context are attached in the constructor,
        /// before the control is ever shown.
        /// </summary>
        public CefSharpWebBrowser()
        {
            // One-time static initialization of CEF Sharp
            InitializeCefSharp();

            // Create our browser object and add it into the WPF visual tree
            mWebBrowser = new ChromiumWebBrowser();
            Children.Add(mWebBrowser);
            mWebBrowser.Margin = new Thickness(0.0);
            // A Width and Height of NaN are WPF's Auto sizing; together with Stretch alignment and
            // a zero margin, the control fills whatever space this element gives it.
            mWebBrowser.Width = Double.NaN;
            mWebBrowser.Height = Double.NaN;
            mWebBrowser.VerticalAlignment = VerticalAlignment.Stretch;
            mWebBrowser.HorizontalAlignment = HorizontalAlignment.Stretch;
            // Drives the one-time cookie migration once the browser reports it is ready. Navigate
            // adds its own handler to this same event when it is called too early.
            mWebBrowser.IsBrowserInitializedChanged += WebBrowser_IsBrowserInitializedChanged;

            // CefSharp calls these three handlers on its own threads, which is why each one
            // dispatches to the UI thread before raising base-class events.
            mWebBrowser.FrameLoadEnd += WebBrowser_FrameLoadEnd;
            mWebBrowser.LoadError += WebBrowser_LoadError;
            mWebBrowser.LoadingStateChanged += WebBrowser_LoadingStateChanged;

            // Routes context-menu callbacks to this class's IContextMenuHandler members.
            mWebBrowser.MenuHandler = this;

            RegisterObjectForScripting();
            ConfigureCustomRequestHandler();

            // Gives the control a request context whose cache path equals the one passed to
            // Cef.Initialize; BuildCachePath builds both from the process name.
            ConfigureRequestContextSettings();

            // Setup our focusing timer; periodically we need to focus the CefSharp
            // browser or else it may not get loaded and rendered into the window
            mWebBrowserFocusTimer = new DispatcherTimer();
            // With a one-second interval, a browser that becomes ready at 2.4 seconds gets its
            // first focus attempt at the tick near 3 seconds.
            mWebBrowserFocusTimer.Interval = TimeSpan.FromSeconds(1.0);
            mWebBrowserFocusTimer.Tick += WebBrowserFocusTimer_Tick;

            // Started unconditionally; only WebBrowserFocusTimer_Tick stops it, once focus
            // succeeds.
            mWebBrowserFocusTimer.Start();
        }

        // NoInlining flag tells compiler not to inline this function which would cause the priming of
        // the CefSharp libraries before we can detect the target architecture and adjust our environment.
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeCefSharp()
        {
            // Initialize CefSharp; if already initialized, bypass this step

            if (!Cef.IsInitialized.GetValueOrDefault(false))
            {
                // IsInitialized is nullable, and GetValueOrDefault(false) treats an unknown state
                // as not initialized. The settings are built only on the first call in the
                // process, because CEF can be initialized just once per process.
                var settings = new global::CefSharp.Wpf.CefSettings();
                // The absence of the per-process cache folder at this point is taken as the first
                // run with this path, and it flags the cookie migration for the first browser that
                // finishes initializing.
                settings.CachePath = BuildCachePath();
                if (!Directory.Exists(settings.CachePath))
                    sMigrationRequired = true;

                // Prevent UDP listeners from being opened while we're in authentication,
                // which causes problems for us with our 30-second timeline.
                //
                settings.CefCommandLineArgs.Add("disable-features", "WebRtcHideLocalIpsWithMdns");

                // performDependencyCheck makes CefSharp check for its required files before
                // starting. A false result is traced and thrown as an AuthorizationException, so
                // the constructor that called this fails before creating a control.
                if (!Cef.Initialize(settings, performDependencyCheck: true))
                {
                    var ex = new AuthorizationException("Unable to initialize embedded browser (CefSharp)");
                    CustomTraceSource.Instance.Error(ex);
                    throw ex;
                }
            }
        }

        /// <summary>
        /// This is async void because it is an event handler. It acts only on the transition to
        /// initialized, and it ignores a disposed instance, where the field is null.
        /// </summary>
        private async void WebBrowser_IsBrowserInitializedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Nothing to do if the browser is not ready

            if (mWebBrowser == null)
                return;

            if (!mWebBrowser.IsBrowserInitialized)
                return;

            // Check for migration requirement -- we moved the cache path to a new location because of a SDCH
            // bug in the QBO servers that was causing "Bad Request" responses in the embedded browser environment.

            await HandleMigrationIfNecessaryAsync();
        }

        /// <summary>
        /// Runs on the UI thread from the initialization handler. The flag is cleared before the
        /// first await, so a second browser that initializes while the username lookup is pending
        /// finds it false and skips the step.
        /// </summary>
        private async Task HandleMigrationIfNecessaryAsync()
        {
            if (!sMigrationRequired)
                return;
            sMigrationRequired = false;

            var username = await AuthorizationClient.GetUsernameAsync();
            // A blank or missing username ends the step. Because the flag is already cleared, no
            // later browser in this process retries it.
            if (string.IsNullOrWhiteSpace(username))
                return;

            // This part depends on our cookie set by the server containing the username used most recently
            //
            var cookieManager = WebBrowserExtensions.GetCookieManager(mWebBrowser);
            // Builds a secure cookie on path / that carries the username and expires 30 days after
            // the current local time; its name is filled in below according to the identity
            // environment.
            var cookie = new Cookie {
                Path = "/",
                Secure = true,
                Domain = "signin.example",
                Value = username,
                Expires = DateTime.Now.AddDays(30.0)
            };

            // RealmQA and RealmProduction share one cookie name; every other environment value
            // gets the other name.
            if (   AuthorizationClient.IdentityEnvironment == IdentityEnvironment.RealmQA
                || AuthorizationClient.IdentityEnvironment == IdentityEnvironment.RealmProduction)
                cookie.Name = "qbn.glogin";
            else
                cookie.Name = "qbn.ptc.glogin";

            // The cookie is set against the accounts web server base URL for the same environment
            // that chose the cookie name, so the name and the URL always agree.
            var cookieProviderUrl = ConfigurationUtilities.GetAccountsWebServerBaseUrl(AuthorizationClient.IdentityEnvironment).AbsoluteUri;
                
            // Awaited, so the handler completes only after the cookie manager reports that the
            // write has finished.
            await cookieManager.SetCookieAsync(cookieProviderUrl, cookie);
        }

        #endregion

        #region Context menu handling

        /// <summary>
        /// Opened from the debug context menu; it runs on the UI thread because
        /// OnContextMenuCommand invokes it through the Dispatcher.
        /// </summary>
        private void ShowVersionInfo()
        {
            // Version? yields an empty string when the assembly has no version. The four entries
            // are separated by blank lines, and the architecture reported follows the bitness of
            // the process.
            string infoText = "Auth Client: " + Assembly.GetExecutingAssembly().GetName().Version?.ToString() +
                              "\r\n\r\n" +
                              "CEFSharp: " + Cef.CefSharpVersion +
                              "\r\n\r\n" +
                              "Chromium: " + Cef.ChromiumVersion +
                              "\r\n\r\n" +
                              "Processor architecture: " + (Environment.Is64BitProcess ? "x64" : "x86");

            // Window.GetWindow(this) makes the window that contains this element the owner of the
            // message box.
            MessageBox.Show(Window.GetWindow(this), infoText, "Version Info");
        }

        #endregion
        #region "Private" methods

        /// <summary>
        /// Called once for the global CefSettings and once per instance for the request context.
        /// Both calls return the same string, because the process name does not change while the
        /// process runs.
        /// </summary>
        private static string BuildCachePath()
        { 
            string processCacheFolderName = BuildCurrentProcessCacheFolderName();

            // Joins LocalApplicationData, a fixed relative folder and the process name; for a
            // process named Sample the last segment is Sample.
            var result = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    @"Intuit\Common\CefSharpBrowserCaches\" + processCacheFolderName);

            return result;
        }

        /// <summary>
        /// Named after the program's process, so the name stays from one run to the next and two programs never
        /// share a cache.
        /// </summary>
        private static string BuildCurrentProcessCacheFolderName()
        {
            // ProcessName has no .exe extension, so Sample.exe yields Sample, and two running
            // copies of the same program get the same folder name.
            return System.Diagnostics.Process.GetCurrentProcess().ProcessName;
        }

        /// <summary>
        /// Builds a RequestContext on the same cache path as the global settings, so this control's
        /// storage uses that folder.
        /// </summary>
        private void ConfigureRequestContextSettings()
        {
            string cachePath = BuildCachePath();

            var settings = new RequestContextSettings();
            settings.CachePath = cachePath;

            mWebBrowser.RequestContext = new RequestContext(settings);
        }

        private void ConfigureCustomRequestHandler()
        {
            // Every request from the control passes through CustomRequestHandler, which is
            // constructed with a reference to this browser.
            mWebBrowser.RequestHandler = new CustomRequestHandler(this);
        }

        private void RegisterObjectForScripting()
        {
            //object referring to an application service exposed to in-page javascript calls

            mObjectForScripting = new ObjectForScripting();

            // Legacy binding exposes registered objects to pages without the page binding them
            // itself, so the object has to be registered before any page loads, as it is here in
            // the constructor.
            mWebBrowser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            // A null NameConverter leaves .NET member names as they are in JavaScript, instead of
            // converting them to camel case.
            mWebBrowser.JavascriptObjectRepository.NameConverter = null;

            // Registered as external with isAsync true, so page calls to its methods return
            // promises instead of blocking the renderer.
            mWebBrowser.JavascriptObjectRepository.Register(
                                                "external",
                                                mObjectForScripting,
                                                isAsync: true,
                                                options: null);

            // Hook events from our "scripting" object so we can respond to certain notifications

            mObjectForScripting.PasswordRegistered += ObjectForScripting_PasswordRegistered;
            // These two events are marshalled to the dispatcher in their handlers;
            // PasswordRegistered is forwarded on the thread that raised it.
            mObjectForScripting.NetworkProblemOccurred += ObjectForScripting_NetworkProblemOccurred;
            mObjectForScripting.LearnMoreRequested += ObjectForScripting_LearnMoreRequested;
        }

        /// <summary>
        /// Each tick returns early when the control has been disposed or is already focused;
        /// otherwise it tries to focus the browser once the browser is ready.
        /// </summary>
        private void WebBrowserFocusTimer_Tick(object sender, EventArgs e)
        {
            if (mWebBrowser == null)
                return;

            if (mWebBrowserFocused)
                return;

            if (mWebBrowser.IsBrowserInitialized)
            {
                // We call the browser's Focus on each tick until it returns true
            
                mWebBrowser.Focus();

                // WPF focus is requested first, and the inner browser's Focus result then decides
                // success. Only a true result stops the timer, so a browser that keeps refusing
                // focus is retried every second.
                if (mWebBrowser.WebBrowser.Focus())
                {
                    CustomTraceSource.Instance.Info("CEFSharp browser focused");

                    mWebBrowserFocused = true;
                    // Stopping the timer ends the repeating work, and mWebBrowserFocused makes any
                    // tick that was already queued return without retrying.
                    mWebBrowserFocusTimer.Stop();
                }
            }
        }

        #endregion
        #region EventHandlers

        /// <summary>
        /// Reports a finished main-frame load as navigated when the status is 200, and as a
        /// navigation failure for any other non-zero status. Loads with no URL, no status code, or
        /// in a subframe raise nothing.
        /// </summary>
        private void WebBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs e)
        {
            if (e.Url == null)
                return;

            // A status of 0 means no HTTP status was recorded, so such loads raise neither event.
            if (e.HttpStatusCode == 0)
                return; // ignore HTTP status unless present

            // Subframe loads are skipped, so only the top-level page decides success or failure.
            if (!e.Frame.IsMain)
                return;

            // For example, a 404 or a 204 both go to the failure branch carrying that code; only
            // exactly 200 counts as success.
            if (e.HttpStatusCode != 200)
            {
                // We'll treat any HTTP status other than 200 the same as a network error

                Dispatcher.Invoke(
                    () =>
                    {
                        // The exception carries the numeric status code. Invoke runs this
                        // synchronously, so the CEF thread waits until the failure handlers
                        // return.
                        var ex = new NetworkCommunicationException(e.HttpStatusCode);
                        var args = new WebBrowserNavigationFailureEventArgs(
                            e.Url != null ? new Uri(e.Url) : null,
                            ex);

                        OnNavigationFailure(args);
                    });
            }
            else
            {
                // Dispatcher.Invoke blocks the calling CEF thread until OnNavigated has run on the
                // UI thread.
                Dispatcher.Invoke(
                    () =>
                    {
                        // The reported URL string is parsed into a Uri for the event arguments.
                        var args = new WebBrowserNavigatedEventArgs(new Uri(e.Url));
                        OnNavigated(args);
                    });
            }
        }

        /// <summary>
        /// Turns a main-frame load error into a navigation failure with a readable message; errors
        /// in subframes and aborted loads are dropped.
        /// </summary>
        private void WebBrowser_LoadError(object sender, LoadErrorEventArgs e)
        {
            if (!e.Frame.IsMain)
                return;

            // If the error code == -3 (ABORT), then ignore it because we probably told the browser to abort the navigation to handle the auth callback

            if (e.ErrorCode == CefErrorCode.Aborted)
                return;

            // The trace gets the raw error code and CEF's own text, while listeners receive the
            // sentence from ConvertCefErrorCodeToMessage.
            CustomTraceSource.Instance.Error("CEFSharp browser load error. Code: '" + e.ErrorCode + "', error text: '" + e.ErrorText + "'.");

            Dispatcher.Invoke(
                () =>
                {
                    // For example, NameNotResolved becomes "The host name could not be resolved.";
                    // Aborted never gets here because the handler returned earlier.
                    var ex = new NetworkCommunicationException(ConvertCefErrorCodeToMessage(e.ErrorCode));
                    // FailedUrl may be null, in which case the event arguments carry a null Uri.
                    var args = new WebBrowserNavigationFailureEventArgs(
                        e.FailedUrl != null ? new Uri(e.FailedUrl) : null,
                        ex);

                    OnNavigationFailure(args);
                });
        }

        /// <summary>
        /// Looks up a fixed English sentence for a CEF error code; codes without a case get the
        /// generic default message.
        /// </summary>
        private static string ConvertCefErrorCodeToMessage(CefErrorCode errorCode)
        {
            switch (errorCode)
            {
                // Cache errors. Each case returns its sentence directly, so no case falls through
                // to the next.
                case CefErrorCode.CacheLockTimeout: return "Internal error code for the HTTP cache.";
                case CefErrorCode.CacheChecksumMismatch: return "The cache found an entry with an invalid checksum.";
                case CefErrorCode.CacheChecksumReadFailure: return "The cache was unable to read a checksum record on an entry.";
                case CefErrorCode.CacheRace: return "Multiple transactions are racing to create disk cache entries.";
                case CefErrorCode.CacheCreateFailure: return "The disk cache is unable to create this entry.";
                case CefErrorCode.CacheOpenFailure: return "The disk cache is unable to open this entry.";
                case CefErrorCode.CacheOperationNotSupported: return "The operation is not supported for this entry.";
                case CefErrorCode.CacheWriteFailure: return "Unable to write to the disk cache.";
                case CefErrorCode.CacheReadFailure: return "Unable to read from the disk cache.";
                case CefErrorCode.CacheMiss: return "The cache does not have the requested entry.";

                // Protocol, proxy, authentication and response-format errors.
                case CefErrorCode.ProxyAuthRequestedWithNoConnection: return "Proxy Auth Requested without a valid Client Socket Handle.";
                case CefErrorCode.Http2CompressionError: return "Decoding or encoding of compressed HTTP/2 headers failed.";
                case CefErrorCode.Http2FrameSizeError: return "The peer sent an improperly sized HTTP/2 frame.";
                case CefErrorCode.Http2FlowControlError: return "The peer violated HTTP/2 flow control.";
                case CefErrorCode.Http2InadequateTransportSecurity: return "Transport security is inadequate for the HTTP/2 version.";
                case CefErrorCode.QuicHandshakeFailed: return "The QUIC crytpo handshake failed. This means that the server was unable to read any requests sent, so they may be resent.";
                case CefErrorCode.ResponseHeadersTruncated: return "The HTTP headers were truncated by an EOF.";
                case CefErrorCode.QuicProtocolError: return "There is a QUIC protocol error.";
                case CefErrorCode.IncompleteChunkedEncoding: return "The HTTP response body is transferred with Chunked-Encoding, but the terminating zero-length chunk was never sent when the connection is closed.";
                case CefErrorCode.ContentLengthMismatch: return "The HTTP response body transferred fewer bytes than were advertised by the Content-Length header when the connection is closed.";
                case CefErrorCode.Http2PingFailed: return "HTTP/2 server didn't respond to the PING message.";
                case CefErrorCode.Http2ServerRefusedStream: return "HTTP/2 server refused the request without processing, and sent either a GOAWAY frame with error code NO_ERROR and Last-Stream-ID lower than the stream id corresponding to the request indicating that this request has not been processed yet, or a RST_STREAM frame with error code REFUSED_STREAM. Client MAY retry (on a different connection). See RFC7540 Section 8.1.4.";
                case CefErrorCode.ResponseHeadersMultipleLocation: return "The HTTP response contained multiple Location headers.";
                case CefErrorCode.ResponseHeadersMultipleContentDisposition: return "The HTTP response contained multiple Content-Disposition headers.";
                case CefErrorCode.PacNotInDhcp: return "No PAC URL configuration could be retrieved from DHCP.";
                case CefErrorCode.IncompleteHttp2Headers: return "HTTP/2 headers have been received, but not all of them - status or version headers are missing, so we're expecting additional frames to complete them.";
                case CefErrorCode.ResponseHeadersMultipleContentLength: return "The HTTP response contained multiple distinct Content-Length headers.";
                case CefErrorCode.ResponseBodyTooBigToDrain: return "The HTTP response was too big to drain.";
                case CefErrorCode.UndocumentedSecurityLibraryStatus: return "An undocumented SSPI or GSSAPI status code was returned.";
                case CefErrorCode.MisconfiguredAuthEnvironment: return "The environment was not set up correctly for authentication.";
                case CefErrorCode.UnexpectedSecurityLibraryStatus: return "An unexpected, but documented, SSPI or GSSAPI status code was returned.";
                case CefErrorCode.MissingAuthCredentials: return "No Kerberos credentials were available during HTTP Authentication.";
                case CefErrorCode.EncodingDetectionFailed: return "Detecting the encoding of the response failed.";
                case CefErrorCode.UnsupportedAuthScheme: return "An HTTP Authentication scheme was tried which is not supported on this machine.";
                case CefErrorCode.InvalidAuthCredentials: return "Credentials could not be established during HTTP Authentication.";
                case CefErrorCode.Http2ProtocolError: return "There is an HTTP/2 protocol error.";
                case CefErrorCode.NoSupportedProxies: return "There are no supported proxies in the provided list.";
                case CefErrorCode.UnrecognizedFtpDirectoryListingFormat: return "The server sent an FTP directory listing in a format we do not understand.";
                case CefErrorCode.EncodingConversionFailed: return "Converting the response to target encoding failed.";
                case CefErrorCode.SynReplyNotReceived: return "FLIP data received without receiving a SYN_REPLY on the stream.";
                case CefErrorCode.NetworkIoSuspended: return "An operation could not be completed because all network IO is suspended.";
                case CefErrorCode.ContentDecodingFailed: return "Content decoding of the response body failed.";
                case CefErrorCode.MalformedIdentity: return "The identity used for authentication is invalid.";
                case CefErrorCode.RequestRangeNotSatisfiable: return "The response was 416 (Requested range not satisfiable) and the server cannot satisfy the range requested.";
                case CefErrorCode.PacScriptFailed: return "The evaluation of the PAC script failed.";
                case CefErrorCode.ResponseHeadersTooBig: return "The headers section of the response is too large.";
                case CefErrorCode.EmptyResponse: return "The server closed the connection without sending any data.";
                case CefErrorCode.UnexpectedProxyAuth: return "Proxy authentication is required.";
                case CefErrorCode.MethodNotSupported: return "The server did not support the request method.";
                case CefErrorCode.InvalidChunkedEncoding: return "Error in chunked transfer encoding.";
                case CefErrorCode.InvalidResponse: return "The server's response was invalid.";

                // URL and redirect errors.
                case CefErrorCode.UnsafePort: return "Attempting to load a URL with an unsafe port number.";
                case CefErrorCode.UnsafeRedirect: return "Attempting to load a URL resulted in an unsafe redirect (e.g., a redirect to file:// is considered unsafe).";
                case CefErrorCode.TooManyRedirects: return "Attempting to load a URL resulted in too many redirects.";
                case CefErrorCode.UnknownUrlScheme: return "The scheme of the URL is unknown.";
                case CefErrorCode.DisallowedUrlScheme: return "The scheme of the URL is disallowed.";
                case CefErrorCode.InvalidUrl: return "The URL is invalid.";

                // Server certificate errors.
                case CefErrorCode.CertEnd: return "An unexpected certificate error occurred.";
                case CefErrorCode.CertNameConstraintViolation: return "The certificate claimed DNS names that are in violation of name constraints.";
                case CefErrorCode.CertWeakKey: return "The server responded with a certificate that contains a weak key.";
                case CefErrorCode.CertNonUniqueName: return "The host name specified in the certificate is not unique.";
                case CefErrorCode.CertWeakSignatureAlgorithm: return "The server responded with a certificate that is signed using a weak signature algorithm.";
                case CefErrorCode.CertInvalid: return "The server responded with a certificate that is invalid.";
                case CefErrorCode.CertRevoked: return "The server responded with a certificate that has been revoked.";
                case CefErrorCode.CertUnableToCheckRevocation: return "Revocation information for the security certificate for this site is not available. ";
                case CefErrorCode.CertNoRevocationMechanism: return "The certificate has no mechanism for determining if it is revoked. In effect, this certificate cannot be revoked.";
                case CefErrorCode.CertContainsErrors: return "The server responded with a certificate that contains errors. This error is not recoverable.";
                case CefErrorCode.CertAuthorityInvalid: return "The server responded with a certificate that is signed by an authority we don't trust.";
                case CefErrorCode.CertDateInvalid: return "The server responded with a certificate that appears to either not yet be valid or to have expired. Please confirm that your computer's system time is correct.";
                case CefErrorCode.CertCommonNameInvalid: return "The server responded with a certificate whose common name did not match the host name.";

                // SSL, socket, proxy and connection errors.
                case CefErrorCode.SslClientAuthCertBadFormat: return "Failed to import a client certificate from the platform store into the SSL library.";
                case CefErrorCode.SocketSendBufferSizeUnchangeable: return "Failed to set the socket's send buffer size as requested, despite success return code from setsockopt.";
                case CefErrorCode.SocketReceiveBufferSizeUnchangeable: return "Failed to set the socket's receive buffer size as requested, despite success return code from setsockopt.";
                case CefErrorCode.SocketSetSendBufferSizeError: return "Failed to set the socket's send buffer size as requested.";
                case CefErrorCode.SocketSetReceiveBufferSizeError: return "Failed to set the socket's receive buffer size as requested.";
                case CefErrorCode.SslUnrecognizedNameAlert: return "The SSL server sent us a fatal unrecognized_name alert.";
                case CefErrorCode.SslServerCertChanged: return "The SSL server certificate changed in a renegotiation.";
                case CefErrorCode.WsThrottleQueueTooLarge: return "There are too many pending WebSocketJob instances, so the new job was not pushed to the queue.";
                case CefErrorCode.SslDecryptErrorAlert: return "An SSL peer sent us a fatal decrypt_error alert.";
                case CefErrorCode.ClientAuthCertTypeUnsupported: return "Server request for client certificate did not contain any types we support";
                case CefErrorCode.SslPinnedKeyNotInCertChain: return "The certificate didn't match the built-in public key pins for the host name.";
                case CefErrorCode.SslBadPeerPublicKey: return "SSL peer's public key is invalid.";
                case CefErrorCode.SslHandshakeNotCompleted: return "An operation failed because the SSL handshake has not completed.";
                case CefErrorCode.AddressInUse: return "Returned when attempting to bind an address that is already in use.";
                case CefErrorCode.WsProtocolError: return "Websocket protocol error. Indicates that we are terminating the connection due to a malformed frame or other protocol violation.";
                case CefErrorCode.MsgTooBig: return "The message was too large for the transport.";
                case CefErrorCode.SslClientAuthSignatureFailed: return "Unable to sign the CertificateVerify data of an SSL client auth handshake with the client certificate's private key.";
                case CefErrorCode.HttpsProxyTunnelResponseRedirect: return "A request to create an SSL tunnel connection through the HTTPS proxy received a 302 (temporary redirect) response. The response body might include a description of why the request failed.";
                case CefErrorCode.TemporarilyThrottled: return "The request throttler module canceled this request.";
                case CefErrorCode.NetworkAccessDenied: return "Permission to access the network was denied.";
                case CefErrorCode.NameResolutionFailed: return "An error occurred when trying to do a name resolution (DNS).";
                case CefErrorCode.ProxyCertificateInvalid: return "The certificate presented by the HTTPS Proxy was invalid.";
                case CefErrorCode.SslClientAuthCertNoPrivateKey: return "The SSL client certificate has no private key.";
                case CefErrorCode.SslClientAuthPrivateKeyAccessDenied: return "The permission to use the SSL client certificate's private key was denied.";
                case CefErrorCode.PreconnectMaxSocketLimit: return "We've hit the max socket limit for the socket pool while preconnecting.";
                case CefErrorCode.MandatoryProxyConfigurationFailed: return "A mandatory proxy configuration could not be used.";
                case CefErrorCode.ProxyConnectionFailed: return "Could not create a connection to the proxy server. An error occurred either in resolving its name, or in connecting a socket to it.";
                case CefErrorCode.ProxyAuthRequested: return "The proxy requested authentication.";
                case CefErrorCode.SslBadRecordMacAlert: return "An SSL peer sent us a fatal bad_record_mac alert.";
                case CefErrorCode.SslDecompressionFailureAlert: return "An SSL peer sent a fatal decompression_failure alert.";
                case CefErrorCode.WinsockUnexpectedWrittenBytes: return "Winsock sometimes reports more data written than passed. This is probably due to a broken LSP.";
                case CefErrorCode.SslNoRenegotiation: return "The peer sent an SSL no_renegotiation alert message.";
                case CefErrorCode.AlpnNegotiationFailed: return "The request to negotiate an alternate protocol failed.";
                case CefErrorCode.SocksConnectionHostUnreachable: return "The SOCKS proxy server failed establishing connection to the target host because that host is unreachable.";
                case CefErrorCode.SocksConnectionFailed: return "Failed establishing a connection to the SOCKS proxy server for a target host.";
                case CefErrorCode.HostResolverQueueTooLarge: return "There are too many pending DNS resolves, so a request in the queue was aborted.";
                case CefErrorCode.ConnectionTimedOut: return "A connection attempt timed out.";
                case CefErrorCode.BadSslClientAuthCert: return "The SSL handshake failed because of a bad or missing client certificate.";
                case CefErrorCode.ProxyAuthUnsupported: return "The proxy requested authentication (for tunnel establishment) with an unsupported method.";
                case CefErrorCode.SslRenegotiationRequested: return "The server requested a renegotiation (re-handshake).";
                case CefErrorCode.SslVersionOrCipherMismatch: return "The client and server don't support a common SSL protocol version or cipher suite.";
                case CefErrorCode.NoSslVersionsEnabled: return "No SSL protocol versions are enabled.";
                case CefErrorCode.TunnelConnectionFailed: return "A tunnel connection through the proxy could not be established.";
                case CefErrorCode.SslClientAuthCertNeeded: return "The server requested a client certificate for SSL client authentication.";
                case CefErrorCode.AddressUnreachable: return "The IP address is unreachable. This usually means that there is no route to the specified host or network.";
                case CefErrorCode.AddressInvalid: return "The IP address or port number is invalid.";
                case CefErrorCode.SslProtocolError: return "An SSL protocol error occurred.";
                case CefErrorCode.InternetDisconnected: return "The Internet connection has been lost.";
                case CefErrorCode.NameNotResolved: return "The host name could not be resolved.";
                case CefErrorCode.ConnectionFailed: return "A connection attempt failed.";
                case CefErrorCode.ConnectionAborted: return "A connection timed out.";
                case CefErrorCode.ConnectionRefused: return "A connection attempt was refused.";
                case CefErrorCode.ConnectionReset: return "A connection was reset.";
                case CefErrorCode.ConnectionClosed: return "A connection was closed.";

                // Generic and file-system errors, ending with the None code.
                case CefErrorCode.SocketIsConnected: return "The socket is already connected.";
                case CefErrorCode.BlockedByAdministrator: return "The request was blocked by the URL allow-list configured by the domain administrator.";
                case CefErrorCode.NetworkChanged: return "The network changed.";
                case CefErrorCode.BlockedByClient: return "The client chose to block the request.";
                case CefErrorCode.FileVirusInfected: return "The file has a virus.";
                case CefErrorCode.FileNoSpace: return "Not enough room left on the disk.";
                case CefErrorCode.FilePathTooLong: return "The path or file name is too long.";
                case CefErrorCode.FileExists: return "The file already exists.";
                case CefErrorCode.SocketNotConnected: return "The socket is not connected.";
                case CefErrorCode.UploadFileChanged: return "The file upload failed because the file's modification time was different from the expectation.";
                case CefErrorCode.OutOfMemory: return "Memory allocation failed.";
                case CefErrorCode.InsufficientResources: return "There were not enough resources to complete the operation.";
                case CefErrorCode.NotImplemented: return "The operation failed because of unimplemented functionality.";
                case CefErrorCode.AccessDenied: return "Permission to access a resource, other than the network, was denied.";
                case CefErrorCode.Unexpected: return "An unexpected error occurred.";
                case CefErrorCode.FileTooBig: return "The file is too large.";
                case CefErrorCode.TimedOut: return "An operation timed out.";
                case CefErrorCode.FileNotFound: return "The file or directory cannot be found.";
                case CefErrorCode.InvalidHandle: return "The handle or file descriptor is invalid.";
                case CefErrorCode.InvalidArgument: return "A request was aborted, possibly by the user.";
                case CefErrorCode.Aborted: return "A request was aborted, possibly by the user.";
                case CefErrorCode.Failed: return "A generic failure occurred.";
                case CefErrorCode.IoPending: return "An asynchronous IO operation is not yet complete.";
                case CefErrorCode.None: return "No error occurred.";

                // Certificate database, key import and DNS errors.
                case CefErrorCode.InsecureResponse: return "The server's response was insecure.";
                case CefErrorCode.NoPrivateKeyForCert: return "The server responded to a <keygen> with a generated client cert that we don't have the matching private key for.";
                case CefErrorCode.AddUserCertFailed: return "An error adding to the OS certificate database.";
                case CefErrorCode.Pkcs12ImportBadPassword: return "PKCS #12 import failed due to incorrect password.";
                case CefErrorCode.Pkcs12ImportFailed: return "PKCS #12 import failed due to other error.";
                case CefErrorCode.ImportCaCertNotCa: return "CA import failed - not a CA cert.";
                case CefErrorCode.ImportCertAlreadyExists: return "Import failed - certificate already exists in database.";
                case CefErrorCode.ImportCaCertFailed: return "CA import failed due to some other error.";
                case CefErrorCode.ImportServerCertFailed: return "Server certificate import failed due to some internal error.";
                case CefErrorCode.Pkcs12ImportInvalidMac: return "PKCS #12 import failed due to invalid MAC.";
                case CefErrorCode.Pkcs12ImportInvalidFile: return "PKCS #12 import failed due to invalid/corrupt file.";
                case CefErrorCode.Pkcs12ImportUnsupported: return "PKCS #12 import failed due to unsupported features.";
                case CefErrorCode.KeyGenerationFailed: return "Key generation failed.";
                case CefErrorCode.PrivateKeyExportFailed: return "Failure to export private key.";
                case CefErrorCode.SelfSignedCertGenerationFailed: return "Self-signed certificate generation failed.";
                case CefErrorCode.CertDatabaseChanged: return "The certificate database changed in some way.";
                case CefErrorCode.DnsMalformedResponse: return "DNS resolver received a malformed response.";
                case CefErrorCode.DnsServerRequiresTcp: return "DNS server requires TCP";
                case CefErrorCode.DnsServerFailed: return "DNS server failed.";
                case CefErrorCode.DnsTimedOut: return "DNS transaction timed out.";
                case CefErrorCode.DnsCacheMiss: return "The entry was not found in cache.";
                case CefErrorCode.DnsSearchEmpty: return "Suffix search list rules prevent resolution of the given host name.";
                case CefErrorCode.DnsSortError: return "Failed to sort addresses according to RFC3484.";
                case CefErrorCode.DnsSecureResolverHostnameResolutionFailed: return "Failed to resolve the hostname of a DNS-over-HTTPS server.";
                case CefErrorCode.DnsNameHttpsOnly: return "DNS identified the request as disallowed for insecure connection (http/ws). Error should be handled as if an HTTP redirect was received to redirect to https or wss.";
                case CefErrorCode.DnsRequestCancelled: return "All DNS requests associated with this job have been cancelled.";
                case CefErrorCode.DnsNoMatchingSupportedAlpn: return "The hostname resolution of HTTPS record was expected to be resolved with alpn values of supported protocols, but did not.";
                case CefErrorCode.DnsSecureProbeRecordInvalid: return "When checking whether secure DNS can be used, the response returned for the requested\r\n    //     probe record either had no answer or was invalid.";

                // Any code not matched above gets this generic sentence.
                default: return "An unexpected Internet connection error occurred.";
            }
        }

        /// <summary>
        /// Raises CanGoBackChanged only when the value changes: a change from false to true raises
        /// it once, and later loading-state events with the same value raise nothing.
        /// </summary>
        private void WebBrowser_LoadingStateChanged(object sender, LoadingStateChangedEventArgs e)
        {
            if (mCanGoBack != e.CanGoBack)
            {
                // The cache is updated on the CEF thread before the dispatch, so CanGoBack()
                // already returns the new value when the listeners run.
                mCanGoBack = e.CanGoBack;

                Dispatcher.Invoke(
                    () =>
                    {
                        var args = new CanGoBackChangedEventArgs(e.CanGoBack);
                        OnCanGoBackChanged(args);
                    });
            }
        }

        #endregion

        #region Implementation of IContextMenuHandler

        /// <summary>
        /// Called before each context menu opens. ShouldEnableDebugOptions decides whether the
        /// debug items are appended to the default entries or the menu is emptied.
        /// </summary>
        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model)
        {
            if (ShouldEnableDebugOptions())
            { 
                model.AddSeparator();
                model.AddItem(RELOAD_COMMAND, "Reload this page");

                model.AddSeparator();
                model.AddItem(SHOW_VERSION_INFO_COMMAND, "Show version info...");
                model.AddItem(SHOW_DEV_TOOLS_COMMAND, "Show DevTools...");
            }
            else
            {
                // With an empty model, no context menu is shown.
                model.Clear();
            }
        }

        /// <summary>
        /// Handles only the three custom ids, running each one on the UI thread and returning true
        /// to mark it handled; any other id returns false so CEF carries out its own command.
        /// </summary>
        public bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            switch (commandId)
            {
                case RELOAD_COMMAND:
                    // Reload(true) ignores the cache when reloading the page.
                    Dispatcher.Invoke(() => { mWebBrowser.Reload(true); });
                    return true;

                case SHOW_VERSION_INFO_COMMAND:
                    Dispatcher.Invoke(() => { ShowVersionInfo(); });
                    return true;

                case SHOW_DEV_TOOLS_COMMAND:
                    Dispatcher.Invoke(() => { mWebBrowser.ShowDevTools(); });
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// There is nothing to release when the menu closes.
        /// </summary>
        public void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame)
        { 
            // no op
        }

        /// <summary>
        /// Returning false lets CefSharp display the menu itself, using the model prepared in
        /// OnBeforeContextMenu.
        /// </summary>
        public bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            return false;
        }

        #endregion
        #region Implementation of WebBrowserBase

        /// <summary>
        /// Raised without marshalling, so it reaches the base class on the thread that the
        /// scripting object raised it on.
        /// </summary>
        private void ObjectForScripting_PasswordRegistered(object sender, PasswordRegisteredEventArgs e)
        {
            OnPasswordRegistered(e);
        }

        /// <summary>
        /// Forwarded synchronously through the dispatcher, so the base event fires on the UI
        /// thread.
        /// </summary>
        private void ObjectForScripting_NetworkProblemOccurred(object sender, NetworkProblemEventArgs e)
        {
            Dispatcher.Invoke(() => { OnNetworkProblemOccurred(e); });
        }

        private void ObjectForScripting_LearnMoreRequested(object sender, LearnMoreRequestedEventArgs e)
        {
            Dispatcher.Invoke(() => { OnLearnMoreRequested(e); });
        }

        /// <summary>
        /// Returns the value cached from the last loading-state change, which stays false until CEF
        /// first reports otherwise.
        /// </summary>
        internal override bool CanGoBack()
        {
            return mCanGoBack;
        }

        internal override void GoBack()
        {
            // Delegates directly to the control's own history navigation.
            mWebBrowser.Back();
        }

        /// <summary>
        /// Loads the absolute URI right away if the browser is ready; otherwise it defers the load
        /// until the control reports that it is initialized.
        /// </summary>
        internal override void Navigate(Uri source)
        {
            if (mWebBrowser.IsBrowserInitialized)
            {
                mWebBrowser.Load(source.AbsoluteUri);
            }
            else
            {
                // we can't command the browser until it's been initialized; hook the event and do it later

                mWebBrowser.IsBrowserInitializedChanged +=
                    (e, args) =>
                    {
                        // Each early call attaches its own handler that captures its own source.
                        // The check ignores any change of the property back to false.
                        if (mWebBrowser.IsBrowserInitialized)
                            mWebBrowser.Load(source.AbsoluteUri);
                    };
            }
        }

        #endregion
        #region IDisposable Support

        // To detect redundant calls
        private bool disposedValue = false;

        /// <summary>
        /// Follows the standard dispose pattern: only the first call does any work. With disposing
        /// set to true, it disposes the control and clears the field, so the timer tick and the
        /// initialization handler return early afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Not strictly necessary since we're being disposed, but eliminates a FxCop warning

                    mWebBrowser.Dispose();
                    mWebBrowser = null;
                }

                // Set even when disposing is false, so every later call does nothing.
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // The only caller of Dispose(bool) in this class, and it always passes true.
            Dispose(true);
        }

        #endregion
    }
}
