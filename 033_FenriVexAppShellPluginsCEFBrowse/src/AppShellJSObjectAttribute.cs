using System;

namespace FenriVex.AppShell.Plugins.CEFBrowserPlugin
{
    /// <summary>
    /// Registers a class as a script object of an app shell plugin's browser: pages reach an instance of the class
    /// under ObjectName. The browser host finds the classes by this attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class AppShellJSObjectAttribute : Attribute
    {
        public AppShellJSObjectAttribute(string pluginName, string objectName)
        {
            PluginName = pluginName;
            ObjectName = objectName;
        }

        public string PluginName { get; }
        public string ObjectName { get; }
    }
}
