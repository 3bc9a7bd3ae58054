// Stand-in for the native host's FenriVexInfoLib COM server (ProfileInfo, ProfileInfo2): the open company's profile
// (company, installation, user and bank data as JSON), the user's permission and the company file's preferences.
// Everything comes from one JSON file named by the host value ProfileInfoFile, e.g.
// { "CompanyInfo": {...}, "InstallationInfo": {...}, "UserInfo": {...}, "BankAccountsInfo": { "BankAccounts": [] },
//   "UserPermission": true, "QBFlavor": "...", "RealmIDInfo": "", "RealmUsedForSetup": "", "DBPrefs": { "key": "value" } };
// preferences the program saves are written back into its "DBPrefs".
using System.IO;
using System.Runtime.InteropServices;
using Newtonsoft.Json.Linq;

namespace FenriVexInfoLib
{
    [ComImport, Guid("2E6F0C52-51D8-4C3A-9D7E-6A1F0B7C3D11"), CoClass(typeof(ProfileInfoClass))]
    public interface ProfileInfo
    {
        string CompanyInfo { get; }
        string InstallationInfo { get; }
        string UserInfo { get; }
        string BankAccountsInfo { get; }
    }

    [ComImport, Guid("7A1D4B93-0C2E-4F65-8B1A-3E9D5C7F2A44"), CoClass(typeof(ProfileInfo2Class))]
    public interface ProfileInfo2
    {
        bool UserPermission { get; }
        string QBFlavor { get; }
        string RealmIDInfo { get; }
        string RealmUsedForSetup { get; }

        /// <summary>A saved preference of the company file; empty when it was never saved.</summary>
        string this[string key] { get; }

        void set_SaveDBPrefsvalueforKey(string key, string value);
    }

    /// <summary>The profile file the host names.</summary>
    internal static class ProfileFile
    {
        private static string Path
        {
            get { return QBHostStandIn.HostSettings.Value("ProfileInfoFile"); }
        }

        public static JObject Read()
        {
            return JObject.Parse(File.ReadAllText(Path));
        }

        public static void Write(JObject profile)
        {
            File.WriteAllText(Path, profile.ToString());
        }

        /// <summary>A member as the COM server hands it over: objects as JSON text, values as text.</summary>
        public static string Text(string name)
        {
            JToken value = Read()[name];
            return value == null ? string.Empty : value.Type == JTokenType.String ? (string)value : value.ToString();
        }
    }

    [Guid("FB359C2A-6927-4AD7-8F1B-B6472CA7CDE7")]
    public class ProfileInfoClass : ProfileInfo
    {
        public string CompanyInfo { get { return ProfileFile.Text("CompanyInfo"); } }
        public string InstallationInfo { get { return ProfileFile.Text("InstallationInfo"); } }
        public string UserInfo { get { return ProfileFile.Text("UserInfo"); } }
        public string BankAccountsInfo { get { return ProfileFile.Text("BankAccountsInfo"); } }
    }

    [Guid("CBEF1FB5-78FF-4B14-9B0F-275493FB589C")]
    public class ProfileInfo2Class : ProfileInfo2
    {
        public bool UserPermission { get { return (bool?)ProfileFile.Read()["UserPermission"] ?? false; } }
        public string QBFlavor { get { return ProfileFile.Text("QBFlavor"); } }
        public string RealmIDInfo { get { return ProfileFile.Text("RealmIDInfo"); } }
        public string RealmUsedForSetup { get { return ProfileFile.Text("RealmUsedForSetup"); } }

        public string this[string key]
        {
            get { return (string)ProfileFile.Read().SelectToken("DBPrefs['" + key + "']") ?? string.Empty; }
        }

        public void set_SaveDBPrefsvalueforKey(string key, string value)
        {
            JObject profile = ProfileFile.Read();
            if (profile["DBPrefs"] == null)
                profile["DBPrefs"] = new JObject();
            profile["DBPrefs"][key] = value;
            ProfileFile.Write(profile);
        }
    }
}
