// Stand-in for the browser-core platform (a browser host, not rebuilt). Its controls load nothing and run no script:
// each keeps the address of its configuration and each script sent to its instance id.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Controls;
using BrowserCore.Interfaces;

namespace BrowserCore.Interfaces
{
    public interface IBrowserLogger
    {
        void Debug(string message);
        void Error(string message);
        void Info(string message);
        void Warning(string message);
    }

    public interface IBrowserControl
    {
        void Reload(bool ignoreCache);
    }
}

namespace BrowserCore
{
    public class BrowserPlatform
    {
        private readonly Dictionary<string, BrowserCoreControl> m_controls = new Dictionary<string, BrowserCoreControl>();
        private readonly Dictionary<string, Type> m_jsTypes = new Dictionary<string, Type>();
        private IBrowserLogger m_logger;

        public static BrowserPlatform Instance { get; } = new BrowserPlatform();

        public string CoreConfig { get; private set; }

        public string EngineConfig { get; private set; }

        public void Initialize(string coreConfig, string engineConfig, IBrowserLogger logger)
        {
            CoreConfig = coreConfig;
            EngineConfig = engineConfig;
            m_logger = logger;
            logger?.Info("BrowserPlatform initialized");
        }

        /// <summary>Registers a type whose objects pages may script; the answer is the name it is registered under.</summary>
        public string RegisterJSType(Type type)
        {
            m_jsTypes[type.FullName] = type;
            return type.FullName;
        }

        /// <summary>A control for a configuration (an ExpandoObject: url, BrowserInstanceId, JsObjects ...).</summary>
        public object createBrowserControlEx(object config, object parent)
        {
            var values = (IDictionary<string, object>)config;
            var control = new BrowserCoreControl((string)values["url"], values);
            lock (m_controls)
            {
                m_controls[(string)values["BrowserInstanceId"]] = control;
            }
            m_logger?.Info("Browser control created for " + control.Url);
            return control;
        }

        public void ExecuteJavaScript(string browserInstanceId, string script)
        {
            BrowserCoreControl control;
            lock (m_controls)
            {
                if (browserInstanceId == null || !m_controls.TryGetValue(browserInstanceId, out control))
                {
                    m_logger?.Error("No browser instance " + browserInstanceId);
                    return;
                }
            }
            control.Calls.Add(script);
        }
    }

    public class BrowserCoreControl : UserControl, IBrowserControl
    {
        public BrowserCoreControl(string url, IDictionary<string, object> config)
        {
            Url = url;
            Config = config;
        }

        public string Url { get; }

        public IDictionary<string, object> Config { get; }

        /// <summary>Each script received and each reload (<c>reload</c>), in order.</summary>
        public List<string> Calls { get; } = new List<string>();

        public IBrowserControl BrowserControl => this;

        public void Reload(bool ignoreCache)
        {
            Calls.Add(ignoreCache ? "reload (no cache)" : "reload");
        }
    }
}

namespace FenriVex.AppShell
{
    /// <summary>Ids of browser instances, unique in the process.</summary>
    public class AppshellIdGenerator
    {
        private int m_last;

        public static AppshellIdGenerator Instance { get; } = new AppshellIdGenerator();

        public string getID()
        {
            return "appshell-" + Interlocked.Increment(ref m_last);
        }
    }
}
