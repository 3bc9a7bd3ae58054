using System.ComponentModel;

namespace QfmModel
{
    /// <summary>
    /// One row of the passwords grid: a company file and its login. The Hidden* values are the real ones; UserName,
    /// Password and Confirm are what the grid shows (masked unless revealed).
    /// </summary>
    public class FileLoginInfo
    {
        public FileLoginInfo(string name, string location, string password, string userName, string passwordSHA2, string version)
        {
            Name = name;
            Location = location;
            Password = password;
            UserName = userName;
            PasswordSHA2 = passwordSHA2;
            Version = version;
        }

        public string Name { get; set; }

        public string Location { get; set; }

        public string Version { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Confirm { get; set; }

        public string PasswordSHA2 { get; set; }

        public string HiddenUserName { get; set; }

        public string HiddenPassword { get; set; }

        public string HiddenPasswordSHA2 { get; set; }

        public string HiddenConfirm { get; set; }

        public bool HasChanged { get; set; }

        public bool HasNoLogin { get; set; }

        public bool OverridesClient { get; set; }
    }

    /// <summary>
    /// The passwords grid's rows.
    /// </summary>
    public class FileLoginInfoBindingList : BindingList<FileLoginInfo>
    {
    }
}
