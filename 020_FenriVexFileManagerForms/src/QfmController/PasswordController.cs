using System;
using QfmController.ControllerInterface;
using QfmModel;

namespace QfmController
{
    /// <summary>
    /// Logins of a client's company files, read from and saved to the open vault (Vault.Current).
    /// </summary>
    public class PasswordController : IPasswordController
    {
        /// <summary>
        /// One mask whatever the length, so a masked value tells nothing of the real one.
        /// </summary>
        private const string Mask = "********";

        public Vault.ClientEntry CurrentClient { get; private set; }

        /// <summary>
        /// Makes the client's entry current (a new one in the vault when it has none) and one row per company file,
        /// with the file's stored login hidden and masked.
        /// </summary>
        public FileLoginInfoBindingList CreateFilesBindingInfo(Client client)
        {
            CurrentClient = Vault.Current.FindClient(client.Name);
            if (CurrentClient == null)
            {
                CurrentClient = new Vault.ClientEntry { ClientName = client.Name };
                Vault.Current.Clients.Add(CurrentClient);
            }

            var files = new FileLoginInfoBindingList();
            foreach (var file in client.ClientFiles)
            {
                var entry = FindFile(CurrentClient, file.Location) ?? new Vault.FileEntry();
                var info = new FileLoginInfo(file.Name, file.Location, MaskString(entry.Password), MaskString(entry.UserName), entry.PasswordSHA2, file.Version);
                info.Confirm = info.Password;
                info.HiddenUserName = entry.UserName;
                info.HiddenPassword = info.HiddenConfirm = entry.Password;
                info.HiddenPasswordSHA2 = entry.PasswordSHA2;
                info.OverridesClient = entry.OverridesClient;
                info.HasNoLogin = entry.HasNoLogin;
                files.Add(info);
            }

            return files;
        }

        public string MaskString(string text)
        {
            return string.IsNullOrEmpty(text) ? text : Mask;
        }

        public bool IsMaskedString(string text)
        {
            return text == Mask;
        }

        /// <summary>
        /// Copies the changed rows' logins into the client's file entries, then writes the vault.
        /// </summary>
        public void SaveChangedInfo(Vault.ClientEntry clientEntry, FileLoginInfoBindingList files)
        {
            foreach (var info in files)
            {
                if (info.HasChanged)
                {
                    var entry = FindFile(clientEntry, info.Location);
                    if (entry == null)
                    {
                        entry = new Vault.FileEntry { Name = info.Name, Location = info.Location, Version = info.Version };
                        clientEntry.Files.Add(entry);
                    }
                    entry.UserName = info.HiddenUserName;
                    entry.Password = info.HiddenPassword;
                    entry.PasswordSHA2 = info.HiddenPasswordSHA2;
                    entry.OverridesClient = info.OverridesClient;
                    entry.HasNoLogin = info.HasNoLogin;
                    info.HasChanged = false;
                }
            }

            clientEntry.HasChanged = false;
            Vault.Current.Save();
        }

        private static Vault.FileEntry FindFile(Vault.ClientEntry clientEntry, string location)
        {
            return clientEntry.Files.Find(f => string.Equals(f.Location, location, StringComparison.CurrentCultureIgnoreCase));
        }
    }
}
