/*
 * Opens a vault file, finds one client entry and shows the edit-passwords dialog for that client
 * and its company files. When the user confirms with OK, it prints the client's login fields and
 * those of each of its files, read from the vault entry. Any other dialog result returns 1 after
 * printing only that result.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FenriVexFileManager.Forms;
using QfmModel;

namespace Host.Commands
{
    /// <summary>
    /// The file manager's edit-passwords dialog over a vault file (see README for its form).
    /// </summary>
    internal static class FenriVexFileManagerCommands
    {
        [HostCommand("passwords", "passwords <vault file> <client>", "020 edit passwords dialog: the client's shared or per-file logins, saved hashed to the vault")]
        private static int Passwords(string[] args)
        {
            Vault vault = Vault.Open(args[0]);
            // The client is looked up by name in the vault that was opened from the first
            // argument.
            Vault.ClientEntry entry = vault.FindClient(args[1]);
            // An unknown client name returns 1 before any window opens.
            if (entry == null)
            {
                Console.Error.WriteLine("No client " + args[1] + " in " + args[0]);
                return 1;
            }

            // The file manager hands the dialog the client and its company files.
            Client client = new Client(entry.ClientName, entry.Files.Select(f => new ClientFile(f.Name, f.Location, f.Version)));
            using (PasswordEditForm form = new PasswordEditForm { SelectedClient = client })
            {
                // ShowDialog blocks until the dialog closes, and its result decides whether
                // anything more is printed.
                DialogResult result = form.ShowDialog();
                Console.WriteLine(result);
                if (result != DialogResult.OK)
                {
                    return 1;
                }
            }

            // The fields are read from the entry found before the dialog opened, and the loop
            // below prints every one of its files.
            Console.WriteLine("client {0}: user {1}, shared login {2}, password {3}", entry.ClientName, entry.UserName, entry.IsDefaultLogin, entry.PasswordSHA2);
            foreach (Vault.FileEntry file in entry.Files)
            {
                Console.WriteLine("file {0}: user {1}, own login {2}, password {3}", file.Location, file.UserName, file.OverridesClient, file.PasswordSHA2);
            }
            return 0;
        }
    }
}
