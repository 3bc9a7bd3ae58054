using System.Collections.Generic;
using System.Linq;

namespace QfmModel
{
    /// <summary>
    /// A client of the file manager and its company files.
    /// </summary>
    public class Client
    {
        public Client(string name, IEnumerable<ClientFile> clientFiles)
        {
            Name = name;
            ClientFiles = clientFiles.ToList();
        }

        public string Name { get; }

        public List<ClientFile> ClientFiles { get; }
    }

    /// <summary>
    /// A company file of a client. Version is the release the file was last saved with, e.g. "34.0 R5"; its major
    /// release is the number before the first '.' or space.
    /// </summary>
    public class ClientFile
    {
        public ClientFile(string name, string location, string version)
        {
            Name = name;
            Location = location;
            Version = version;
        }

        public string Name { get; }

        public string Location { get; }

        public string Version { get; }

        public string MajorRelease
        {
            get
            {
                return (Version ?? string.Empty).Split('.', ' ')[0];
            }
        }
    }
}
