// Stand-in for the desktop native shell SDK (a browser host, not rebuilt): the factories and the browser control.
// The control loads nothing and runs no script: it keeps the address it was given and each script call it receives.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using WindowsDesktopNativeShell.Model;
using WindowsDesktopNativeShell.Utils.LogHelper;
using WindowsDesktopNativeShell.View;
using WindowsDesktopNativeShell.ViewModel;

namespace WindowsDesktopNativeShell.Factory
{
    public enum LaunchStatus
    {
        Launched
    }

    public static class ConfigProviderFactory
    {
        public static NativeConfigProvider GetNativeConfigProvider(string shellConfig, DelegateLogger logger, string jsBridgeUrl, string jsBridgeLocalPath, string experimentName, string reserved1, string reserved2)
        {
            return new NativeConfigProvider(shellConfig, logger, jsBridgeUrl, jsBridgeLocalPath, experimentName);
        }
    }

    public static class NativeShellOptionFactory
    {
        public static NativeShellOptions GetUnAuthenticatedShellOptions(string pluginUrl, WindowOptions windowOptions, IPlatformNativeProvider nativeProvider, NativeConfigProvider configProvider)
        {
            return new NativeShellOptions { PluginURL = pluginUrl, WindowOptions = windowOptions, NativeProvider = nativeProvider, ConfigProvider = configProvider };
        }
    }

    public static class WindowsDesktopNativeShellFactory
    {
        /// <summary>Creates the shell's browser control on the plugin's address, with the host's script objects.</summary>
        public static LaunchStatus GetNativeShellControl(NativeShellOptions options, ref WebBrowserControl control)
        {
            control = new WebBrowserControl(options);
            control.ConfigProvider?.Logger?.Log(LogLevel.Info, "Launched " + options.PluginURL);
            return LaunchStatus.Launched;
        }
    }
}

namespace WindowsDesktopNativeShell.View
{
    public class WebBrowserControl : UserControl
    {
        public WebBrowserControl(NativeShellOptions options)
        {
            Options = options;
            Url = options.PluginURL;
            ScriptObjects = options.NativeProvider?.GetBizInterops() ?? new Dictionary<string, object>();
        }

        public NativeShellOptions Options { get; }

        public NativeConfigProvider ConfigProvider => Options.ConfigProvider;

        /// <summary>The address last loaded.</summary>
        public string Url { get; private set; }

        /// <summary>The objects the page's script reaches by name.</summary>
        public IDictionary<string, object> ScriptObjects { get; }

        /// <summary>Each script call received, as <c>Method(arg, ...)</c> (enums as numbers), and each reload, as <c>reload url</c>.</summary>
        public List<string> Calls { get; } = new List<string>();

        public void ExecuteJSMethod(string method, params object[] args)
        {
            Calls.Add(method + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a is System.Enum e ? e.ToString("D") : a.ToString())) + ")");
        }

        public void refreshWebBrowser(string url)
        {
            Url = url;
            Calls.Add("reload " + url);
        }
    }
}
