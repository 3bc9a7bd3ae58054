using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace QfmModel
{
    /// <summary>
    /// The password vault, an XML file: the file manager's own login (its user name and the hash of user name and
    /// password, as FenriVexSecureContentEngine makes it with 28), and per client the shared login and each company
    /// file's login. Passwords are kept only as hashes. The file manager opens one vault at a time: Current.
    /// </summary>
    [XmlRoot("Vault")]
    public class Vault
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Vault));

        public static Vault Current { get; private set; }

        [XmlAttribute]
        public string UserName { get; set; }

        [XmlAttribute]
        public string Password { get; set; }

        [XmlElement("Client")]
        public List<ClientEntry> Clients { get; set; } = new List<ClientEntry>();

        [XmlIgnore]
        public string FilePath { get; private set; }

        public static Vault Open(string filePath)
        {
            Vault vault;
            using (var stream = File.OpenRead(filePath))
            {
                vault = (Vault)Serializer.Deserialize(stream);
            }
            vault.FilePath = filePath;
            Current = vault;
            return vault;
        }

        public void Save()
        {
            using (var stream = File.Create(FilePath))
            {
                Serializer.Serialize(stream, this);
            }
        }

        public ClientEntry FindClient(string clientName)
        {
            return Clients.Find(c => string.Equals(c.ClientName, clientName, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// A client's shared login (used for every file when IsDefaultLogin) and its files' own logins.
        /// </summary>
        public class ClientEntry
        {
            [XmlAttribute("Name")]
            public string ClientName { get; set; }

            [XmlAttribute]
            public string UserName { get; set; }

            [XmlAttribute]
            public string Password { get; set; }

            [XmlAttribute]
            public string PasswordSHA2 { get; set; }

            [XmlAttribute]
            public bool IsDefaultLogin { get; set; }

            [XmlAttribute]
            public bool HasNoLogin { get; set; }

            [XmlIgnore]
            public bool HasChanged { get; set; }

            [XmlElement("File")]
            public List<FileEntry> Files { get; set; } = new List<FileEntry>();
        }

        /// <summary>
        /// A company file of the client, the release it was last saved with, and its own login.
        /// </summary>
        public class FileEntry
        {
            [XmlAttribute]
            public string Name { get; set; }

            [XmlAttribute]
            public string Location { get; set; }

            [XmlAttribute]
            public string Version { get; set; }

            [XmlAttribute]
            public string UserName { get; set; }

            [XmlAttribute]
            public string Password { get; set; }

            [XmlAttribute]
            public string PasswordSHA2 { get; set; }

            [XmlAttribute]
            public bool OverridesClient { get; set; }

            [XmlAttribute]
            public bool HasNoLogin { get; set; }
        }
    }
}
