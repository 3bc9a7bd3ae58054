using System.Windows;

namespace ManagedCommon.Model
{
    /// <summary>
    /// The program's message box, owned by the active window.
    /// </summary>
    public static class CustomMessageBox
    {
        public static MessageBoxResult Show(string message)
        {
            return Show(message, string.Empty, MessageBoxButton.OK);
        }

        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button)
        {
            return MessageBox.Show(message, caption, button);
        }
    }
}
