/*
 * Declares a Windows Forms contract for a control list that can step to the next or previous
 * control. It also declares parameterless callback delegates and a delegate that returns a bool
 * for a string key.
 */
namespace OLBUICustomControlLibrary
{
    using System.Windows.Forms;

    public interface IListOfControls
    {
        void Add(Control ctrl, bool bTabStop);

        void Add(Control ctrl);

        Control GetNext(Control activeControl);

        Control GetPrevious(Control activeControl);
    }

    public delegate void PastableComponentEnterHandler();

    public delegate void PastableComponentLeaveHandler();

    public delegate void TextSelectedHandler();

    public delegate void TextUnSelectedHandler();

    public delegate bool D_GetPreference(string strKey);

    public delegate void D_MaintainGridRows();

    public delegate void D_UpdateRowData();
}
