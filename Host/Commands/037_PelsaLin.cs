/*
 * Opens the bank-feeds review window. The data folder is published through an environment
 * variable, UIMasterContorller builds the control from downloaded.xml, and a form hosts it. A
 * delegate registered with the native library opens an Add Multiple dialog around the control that
 * RunAddMultiple returns.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using PelsaLin;

namespace Host.Commands
{
    internal static class PelsaLinCommands
    {
        private delegate int AddMultipleUIHandler();

        [DllImport("libqbhost.so", CallingConvention = CallingConvention.Cdecl)]
        private static extern void QBOLB_SetAddMultipleUIHandler(AddMultipleUIHandler handler);

        /// <summary>
        /// The static field keeps the delegate reachable while native code holds its function
        /// pointer. An unreferenced delegate could be collected, leaving that pointer dangling.
        /// </summary>
        private static AddMultipleUIHandler s_AddMultipleUIHandler;

        [HostCommand("bank-feeds", "bank-feeds <data folder>",
            "037 bank-feeds review window over the folder's downloaded.xml; the host's lists and answers come from the folder's other files")]
        private static int BankFeeds(string[] args)
        {
            string strFolder = Path.GetFullPath(args[0]);
            Application.ThreadException += (sender, e) => Console.Error.WriteLine(e.Exception);
            Environment.SetEnvironmentVariable("QBHOST_PelsaLinDataFolder", strFolder);
            UIMasterContorller controller = new UIMasterContorller();
            UICtrl_PelsaLin ctrl = controller.Initialize(File.ReadAllText(Path.Combine(strFolder, "downloaded.xml")));
            Form form = new Form { Text = "Bank Feeds", ClientSize = ctrl.Size, StartPosition = FormStartPosition.CenterScreen };
            form.Controls.Add(ctrl);
            ctrl.GetHandle();
            // The host opens its add-multiple window around the control the window hands it.
            s_AddMultipleUIHandler = () =>
            {
                using (Form dialog = new Form { Text = "Add Multiple", StartPosition = FormStartPosition.CenterParent })
                {
                    // The handle must belong to a control created in this process, or FromHandle
                    // returns null.
                    Control addMultiple = Control.FromHandle(ctrl.RunAddMultiple());
                    dialog.ClientSize = addMultiple.Size;
                    dialog.Controls.Add(addMultiple);
                    // The dialog is modal over the main form. Disposing it at the end of the using
                    // also disposes the control it hosts.
                    dialog.ShowDialog(form);
                }
                return 0;
            };
            QBOLB_SetAddMultipleUIHandler(s_AddMultipleUIHandler);
            // This blocks, running the message loop on this thread, until the form closes; the
            // registered handler runs inside that loop.
            Application.Run(form);
            return 0;
        }
    }
}
