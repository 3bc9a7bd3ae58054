using System.Reflection;
using olbu;

namespace OnlineBackup
{
    /// <summary>What the online backup's pages ask of its main window: the application's name and the help pop-up.</summary>
    public static class OLBUMainWindow
    {
        /// <summary>The name of the application the online backup runs in.</summary>
        public static string ApplicationDisplayName
        {
            get { return Assembly.GetEntryAssembly()?.GetName().Name; }
        }

        public static void showGetHelpPopUp()
        {
            System.Windows.MessageBox.Show(OlbuMainWindow.GetInstance().GetStringResource("GetHelp"), ApplicationDisplayName);
        }
    }
}
