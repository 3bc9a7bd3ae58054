using System.Windows.Forms;

namespace Intuit.Jalrato.Map.HelpSystem.HelpUtilities
{
    /// <summary>
    /// Messages of the help system to the user.
    /// </summary>
    public static class UserMessage
    {
        public static void ShowWarningBox(string message)
        {
            MessageBox.Show(message, "FenriVex Help", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
