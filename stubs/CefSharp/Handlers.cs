// Stand-in for the CefSharp browser library (renderer not rebuilt): handler interfaces, menu ids and load events.
using System;

namespace CefSharp
{
    public interface IWebBrowser
    {
        bool Focus();
    }

    public interface IBrowser
    {
    }

    public interface IFrame
    {
        bool IsMain { get; }
    }

    public interface IContextMenuParams
    {
    }

    public interface IRunContextMenuCallback
    {
    }

    public interface IMenuModel
    {
        void AddSeparator();
        void AddItem(CefMenuCommand commandId, string label);
        void Clear();
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    /// <summary>Handles a browser's requests; the stand-in browser asks it nothing.</summary>
    public interface IRequestHandler
    {
    }

    /// <summary>A context menu item's id; callers choose their own numbers.</summary>
    public enum CefMenuCommand
    {
    }

    /// <summary>Keys and mouse buttons held with a menu command.</summary>
    [Flags]
    public enum CefEventFlags
    {
    }

    /// <summary>The stand-in browser loads one document: its only frame is the main one.</summary>
    internal sealed class MainFrame : IFrame
    {
        public bool IsMain => true;
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame, string url, int httpStatusCode)
        {
            Frame = frame;
            Url = url;
            HttpStatusCode = httpStatusCode;
        }

        public IFrame Frame { get; }
        public string Url { get; }
        public int HttpStatusCode { get; }
    }

    public class LoadErrorEventArgs : EventArgs
    {
        public LoadErrorEventArgs(IFrame frame, CefErrorCode errorCode, string errorText, string failedUrl)
        {
            Frame = frame;
            ErrorCode = errorCode;
            ErrorText = errorText;
            FailedUrl = failedUrl;
        }

        public IFrame Frame { get; }
        public CefErrorCode ErrorCode { get; }
        public string ErrorText { get; }
        public string FailedUrl { get; }
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool canGoBack)
        {
            CanGoBack = canGoBack;
        }

        public bool CanGoBack { get; }
    }
}
