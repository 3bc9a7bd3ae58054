using ManagedCommon.Utils;

namespace WPFQBSendForms
{
    /// <summary>
    /// Carries the send-forms list's commands to the host; the host's reply comes back in the args' _result.
    /// </summary>
    public static class SendFormDataMgr
    {
        public static void ExecuteQBSendFormCmd(object sender, QBSendFormCmdArgs args)
        {
            args._result = ProxyToQb.ExecuteSendFormCmd(args._ID, args._selectedItem, args._executeTotalListCopy);
        }
    }
}
