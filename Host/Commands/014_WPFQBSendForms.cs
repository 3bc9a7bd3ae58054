using System;
using System.Linq;
using WPFQBSendForms;

namespace Host.Commands
{
    internal static class WPFQBSendFormsCommands
    {
        /// <summary>
        /// One send-forms row as the list holds it (uncheck starts from a checked row). The host's reply to the command
        /// is the stand-in's setting SendFormCmdResult (e.g. QBHOST_SendFormCmdResult=-1 refuses).
        /// </summary>
        [HostCommand("sendform-check", "sendform-check <row index> check|uncheck|checkall [copyall]", "014 send-form rows: check / uncheck through the host (commands 1, 2, 13)")]
        private static int SendFormCheck(string[] args)
        {
            var row = new SendFormInfo { Data_Index = int.Parse(args[0]) };
            SendFormInfo.CopyAllFlag = args.Contains("copyall");
            row.Active = args[1] == "uncheck";
            row.Data_CheckAll = args[1] == "checkall";
            Console.WriteLine("row {0}: {1}", row.Data_Index, row.Data_Check ? "checked" : "unchecked");
            row.Data_Check = args[1] != "uncheck";
            Console.WriteLine("row {0}: {1}", row.Data_Index, row.Data_Check ? "checked" : "unchecked");
            return 0;
        }
    }
}
