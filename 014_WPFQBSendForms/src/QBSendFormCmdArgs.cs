/*
 * Carries one row command to SendFormDataMgr: the row index, a command ID and a copy flag go in,
 * and SendFormInfo reads _result back after the call.
 */
using System;

namespace WPFQBSendForms
{
    public class QBSendFormCmdArgs : EventArgs
    {
        public int _selectedItem;
        public int _ID;
        public int _result;
        public int _executeTotalListCopy;

        public QBSendFormCmdArgs(int value, int nID, int executeTotalListCopy = 1)
        {
            _selectedItem = value;
            _ID = nID;
            _executeTotalListCopy = executeTotalListCopy;
        }
    }
}
