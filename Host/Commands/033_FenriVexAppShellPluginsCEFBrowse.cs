/*
 * Lists the script objects of the CEF browser plugin. ScriptObjects scans every type in the
 * assembly that defines AppShellJSObjectAttribute, keeps those carrying it and sorts them
 * ordinally by ObjectName. The command then creates each one and prints its plugin and object
 * names, the created instance's type and the declared base type.
 */
using System;
using System.Linq;
using System.Reflection;
using FenriVex.AppShell.Plugins.CEFBrowserPlugin;

namespace Host.Commands
{
    internal static class CEFBrowserPluginCommands
    {
        [HostCommand("cef-plugin-objects", "cef-plugin-objects",
            "033 CEF browser plugin: the script objects it registers (name -> class : base), each created as a browser host does")]
        private static int PluginObjects(string[] args)
        {
            foreach (var registered in ScriptObjects())
            {
                // Passing true lets non-public parameterless constructors be used. A type without
                // a parameterless constructor throws and ends the listing.
                object instance = Activator.CreateInstance(registered.Type, true);
                Console.WriteLine("{0}/{1} -> {2} : {3}", registered.Attribute.PluginName, registered.Attribute.ObjectName,
                    instance.GetType().FullName, registered.Type.BaseType.FullName);
            }
            return 0;
        }

        /// <summary>The plugin assembly's classes marked as script objects, as a browser host finds them.</summary>
        internal static (Type Type, AppShellJSObjectAttribute Attribute)[] ScriptObjects()
        {
            // Assembly.GetTypes throws ReflectionTypeLoadException if any type in the assembly
            // cannot be loaded.
            return typeof(AppShellJSObjectAttribute).Assembly.GetTypes()
                .Select(t => (Type: t, Attribute: t.GetCustomAttribute<AppShellJSObjectAttribute>()))
                .Where(r => r.Attribute != null).OrderBy(r => r.Attribute.ObjectName, StringComparer.Ordinal).ToArray();
        }
    }
}
