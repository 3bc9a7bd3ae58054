// Plain stand-in for the sign-in library (the sign-in service is not rebuilt): the base of its embedded browsers, the
// object that page script reaches as "external", the request handler, and the events the browsers raise.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using CefSharp;
using Intuit.Jalrato.Authorization.UX;

namespace Intuit.Jalrato.Authorization.Internal.UX.Web
{
    /// <summary>
    /// An embedded browser as the sign-in window uses it: navigate, back, and the events it raises. The real base is
    /// a WPF panel; this one is a DependencyObject (WindowsBase) that keeps its children in a list, so that a browser
    /// class loads where WPF's presentation assemblies are missing (Mono).
    /// </summary>
    public abstract class WebBrowserBase : DependencyObject
    {
        protected IList<object> Children { get; } = new List<object>();

        public event EventHandler<WebBrowserNavigatedEventArgs> Navigated;
        public event EventHandler<WebBrowserNavigationFailureEventArgs> NavigationFailure;
        public event EventHandler<CanGoBackChangedEventArgs> CanGoBackChanged;
        public event EventHandler<PasswordRegisteredEventArgs> PasswordRegistered;
        public event EventHandler<NetworkProblemEventArgs> NetworkProblemOccurred;
        public event EventHandler<LearnMoreRequestedEventArgs> LearnMoreRequested;

        internal abstract bool CanGoBack();
        internal abstract void GoBack();
        internal abstract void Navigate(Uri source);

        /// <summary>The debug menu items (reload, version info, developer tools) are offered while a debugger is attached.</summary>
        protected bool ShouldEnableDebugOptions()
        {
            return Debugger.IsAttached;
        }

        protected void OnNavigated(WebBrowserNavigatedEventArgs e) { Navigated?.Invoke(this, e); }
        protected void OnNavigationFailure(WebBrowserNavigationFailureEventArgs e) { NavigationFailure?.Invoke(this, e); }
        protected void OnCanGoBackChanged(CanGoBackChangedEventArgs e) { CanGoBackChanged?.Invoke(this, e); }
        protected void OnPasswordRegistered(PasswordRegisteredEventArgs e) { PasswordRegistered?.Invoke(this, e); }
        protected void OnNetworkProblemOccurred(NetworkProblemEventArgs e) { NetworkProblemOccurred?.Invoke(this, e); }
        protected void OnLearnMoreRequested(LearnMoreRequestedEventArgs e) { LearnMoreRequested?.Invoke(this, e); }
    }

    /// <summary>The object page script calls as "external": each call becomes the event the browser passes on.</summary>
    public class ObjectForScripting
    {
        public event EventHandler<PasswordRegisteredEventArgs> PasswordRegistered;
        public event EventHandler<NetworkProblemEventArgs> NetworkProblemOccurred;
        public event EventHandler<LearnMoreRequestedEventArgs> LearnMoreRequested;

        public void RegisterPassword() { PasswordRegistered?.Invoke(this, new PasswordRegisteredEventArgs()); }
        public void ReportNetworkProblem() { NetworkProblemOccurred?.Invoke(this, new NetworkProblemEventArgs()); }
        public void RequestLearnMore() { LearnMoreRequested?.Invoke(this, new LearnMoreRequestedEventArgs()); }
    }

    /// <summary>The request handler the library gives its browsers; the stand-in handles no request itself.</summary>
    public class CustomRequestHandler : IRequestHandler
    {
        public CustomRequestHandler(WebBrowserBase browser)
        {
        }
    }
}

namespace Intuit.Jalrato.Authorization.UX
{
    public class WebBrowserNavigatedEventArgs : EventArgs
    {
        public WebBrowserNavigatedEventArgs(Uri uri) { Uri = uri; }
        public Uri Uri { get; }
    }

    public class WebBrowserNavigationFailureEventArgs : EventArgs
    {
        public WebBrowserNavigationFailureEventArgs(Uri uri, Exception exception) { Uri = uri; Exception = exception; }
        public Uri Uri { get; }
        public Exception Exception { get; }
    }

    public class CanGoBackChangedEventArgs : EventArgs
    {
        public CanGoBackChangedEventArgs(bool canGoBack) { CanGoBack = canGoBack; }
        public bool CanGoBack { get; }
    }

    public class PasswordRegisteredEventArgs : EventArgs { }

    public class NetworkProblemEventArgs : EventArgs { }

    public class LearnMoreRequestedEventArgs : EventArgs { }
}
