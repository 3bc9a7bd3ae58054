// Stand-in for the CefSharp browser library (renderer not rebuilt): .NET objects bound for page script.
using System.Collections.Generic;

namespace CefSharp
{
    public interface IJavascriptNameConverter
    {
    }

    public class BindingOptions
    {
    }

    public class JavascriptBindingSettings
    {
        /// <summary>Bound objects are reachable from page script without the page binding them first.</summary>
        public bool LegacyBindingEnabled { get; set; }
    }

    /// <summary>The objects a browser exposes to page script, by name. The stand-in runs no script.</summary>
    public class JavascriptObjectRepository
    {
        private readonly Dictionary<string, object> m_objects = new Dictionary<string, object>();

        public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();

        /// <summary>Turns .NET member names into script names; null keeps them as declared.</summary>
        public IJavascriptNameConverter NameConverter { get; set; }

        public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null)
        {
            m_objects.Add(name, objectToBind);
        }
    }
}
