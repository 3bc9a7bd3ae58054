// Stand-in for the desktop native shell SDK (a browser host, not rebuilt): the options it is launched with and the
// provider through which the host hands the page its script objects.
using System.Collections.Generic;
using System.Windows;
using WindowsDesktopNativeShell.Utils.LogHelper;

namespace WindowsDesktopNativeShell.Model
{
    /// <summary>The shell's browser engine; the host asks for it by number (its use-IE flag: 1 is IE).</summary>
    public enum BrowserType
    {
        CEF,
        IE
    }

    public enum ENV
    {
        prd
    }

    public enum LogLevel
    {
        Debug,
        Info,
        Warning,
        Error
    }

    /// <summary>The host's side of the page: the objects the page's script reaches by name.</summary>
    public interface IPlatformNativeProvider
    {
        Dictionary<string, object> GetBizInterops();
    }

    public class WindowOptions
    {
        public ENV Environment { get; set; }
        public string Height { get; set; }
        public string Width { get; set; }
        public string PlatformVersion { get; set; }
        public bool ShowNavBar { get; set; }
        public string Title { get; set; }
        public bool UseCEF { get; set; }
        public bool ScrollBarDisable { get; set; }
        public ResizeMode Resize { get; set; }
        public bool ShutdownCEF { get; set; }
    }

    /// <summary>Where the shell's script bridge comes from and is kept; the stand-in downloads nothing.</summary>
    public class NativeConfigProvider
    {
        public NativeConfigProvider(string shellConfig, DelegateLogger logger, string jsBridgeUrl, string jsBridgeLocalPath, string experimentName)
        {
            ShellConfig = shellConfig;
            Logger = logger;
            JSBridgeUrl = jsBridgeUrl;
            JSBridgeLocalPath = jsBridgeLocalPath;
            ExperimentName = experimentName;
        }

        public string ShellConfig { get; }
        public DelegateLogger Logger { get; }
        public string JSBridgeUrl { get; }
        public string JSBridgeLocalPath { get; }
        public string ExperimentName { get; }
    }
}

namespace WindowsDesktopNativeShell.ViewModel
{
    using System;
    using WindowsDesktopNativeShell.Model;

    public class NativeShellOptions
    {
        public string PluginURL { get; set; }
        public WindowOptions WindowOptions { get; set; }
        public IPlatformNativeProvider NativeProvider { get; set; }
        public NativeConfigProvider ConfigProvider { get; set; }
        public bool setLocalPluginJS { get; set; }
        public string localPluginRegisterDetails { get; set; }
        public int PositionLeft { get; set; }
        public int PositionTop { get; set; }
        public IntPtr ParentHwnd { get; set; }
        public bool IsModalWindow { get; set; }
        public bool AllowMove { get; set; }
    }
}

namespace WindowsDesktopNativeShell.Utils.LogHelper
{
    using System;
    using WindowsDesktopNativeShell.Model;

    /// <summary>The shell's log, handed on to the host's delegate.</summary>
    public class DelegateLogger
    {
        private readonly Action<LogLevel, string> m_log;

        public DelegateLogger(Action<LogLevel, string> log)
        {
            m_log = log;
        }

        public void Log(LogLevel level, string message)
        {
            m_log(level, message);
        }
    }
}
