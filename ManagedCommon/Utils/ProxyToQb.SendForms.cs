namespace ManagedCommon.Utils
{
    public partial class ProxyToQb
    {
        /// <summary>
        /// Sends a send-forms list command (check, uncheck, check all ...) for the row at selectedItem to the host and
        /// returns the host's reply, its value SendFormCmdResult (0 when it gives none).
        /// </summary>
        public static int ExecuteSendFormCmd(int nID, int selectedItem, int executeTotalListCopy)
        {
            SendToHost(string.Format("qbw:SendFormCmd?ID={0}&SelectedItem={1}&ExecuteTotalListCopy={2}", nID, selectedItem, executeTotalListCopy));
            int result;
            return int.TryParse(GetHostValue("SendFormCmdResult"), out result) ? result : 0;
        }
    }
}
