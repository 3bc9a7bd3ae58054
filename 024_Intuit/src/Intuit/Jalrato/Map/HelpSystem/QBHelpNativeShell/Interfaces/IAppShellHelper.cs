/*
 * Declares what a host calls to get the help browser control for a parent window, to push product
 * data and bookmarks into the shared help state, to reach that state and to reload the control.
 */
using System.Windows.Controls;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Utils;

namespace Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Interfaces
{
    public interface IAppShellHelper
    {
        void GetHelpPluginControl(System.IntPtr parentWindow, out UserControl control);
        void NotifyContextChange(string productData);
        void SetQBProductData(string productData);
        void GoToBookMark(string topic, BookMarkType bookMarkType);
        void SetBookMarkData(string topic, BookMarkType bookMarkType);
        Model.QBHelpLogic GetQBHelpLogicInstance();
        void RefreshControl(System.Windows.Controls.UserControl control);
    }
}
