using System;
using System.ComponentModel;
using System.Reflection;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Model;

namespace Host.Commands
{
    /// <summary>
    /// The help page's script object (QBHelpLogicAdpater over the shared QBHelpLogic), called as the page calls it.
    /// </summary>
    internal static class QBHelpNativeShellCommands
    {
        [HostCommand("help-page", "help-page <method>[=<argument>]...", "024 help page script calls: product data, bookmark (read once), environment, close event, community link (http/https only)")]
        private static int HelpPage(string[] args)
        {
            // The viewer listens for the page's close, as the program's help viewer does.
            QBHelpLogic.Instance.QBHelpCloseEvent += (s, e) => Console.WriteLine("  close event");
            QBHelpLogicAdpater page = new QBHelpLogicAdpater();
            foreach (string call in args)
            {
                string[] parts = call.Split(new[] { '=' }, 2);
                MethodInfo method = typeof(QBHelpLogicAdpater).GetMethod(parts[0]);
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = parameters.Length == 0 ? new object[0]
                    : new[] { TypeDescriptor.GetConverter(parameters[0].ParameterType).ConvertFromInvariantString(parts[1]) };
                try
                {
                    object result = method.Invoke(page, values);
                    Console.WriteLine(method.ReturnType == typeof(void) ? call : call + " -> " + result);
                }
                catch (TargetInvocationException ex)
                {
                    // A community link is opened with the system's handler for it, which may be missing.
                    Console.WriteLine(call + " failed: " + ex.InnerException.GetType().Name + ": " + ex.InnerException.Message);
                    return 2;
                }
            }
            return 0;
        }
    }
}
