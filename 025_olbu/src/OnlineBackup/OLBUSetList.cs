using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace OnlineBackup
{
    /// <summary>
    /// The backup's path lists as they are kept for the account: a path below one of the user's or the machine's
    /// special folders is written as %Folder%\rest, so that another machine maps it back to its own folder.
    /// </summary>
    public class OLBUSetList
    {
        private static readonly Environment.SpecialFolder[] s_specialFolders =
        {
            Environment.SpecialFolder.MyDocuments,
            Environment.SpecialFolder.Desktop,
            Environment.SpecialFolder.CommonDocuments,
            Environment.SpecialFolder.ApplicationData,
            Environment.SpecialFolder.LocalApplicationData,
            Environment.SpecialFolder.CommonApplicationData,
            Environment.SpecialFolder.ProgramFiles,
            Environment.SpecialFolder.UserProfile
        };

        /// <summary>The path with its deepest special folder written as %Folder%; other paths as they are.</summary>
        public static string ToSpecialFolder(string path)
        {
            foreach (Environment.SpecialFolder folder in s_specialFolders.OrderByDescending(f => Environment.GetFolderPath(f).Length))
            {
                string root = Environment.GetFolderPath(folder).TrimEnd('\\', '/');
                if (root.Length > 0 && path != null && path.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                    && (path.Length == root.Length || path[root.Length] == '\\' || path[root.Length] == '/'))
                {
                    return "%" + folder + "%" + path.Substring(root.Length);
                }
            }
            return path;
        }

        /// <summary>A path written by ToSpecialFolder, with this machine's special folder.</summary>
        public static string ToLocalFolder(string path)
        {
            Match match = Regex.Match(path ?? string.Empty, @"^%(\w+)%");
            Environment.SpecialFolder folder;
            if (match.Success && Enum.TryParse(match.Groups[1].Value, out folder))
            {
                return Environment.GetFolderPath(folder).TrimEnd('\\', '/') + path.Substring(match.Length);
            }
            return path;
        }
    }
}
