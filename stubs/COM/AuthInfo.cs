// Stand-in for the native core's COM server NAAUTHTOOLLib.AuthInfo (company, user and sign-in data of the open
// company file). Under Mono there is no COM: this plain class is created where the code creates the COM object, and
// is compiled into each assembly that uses it, as the interop types are embedded there. Each value comes from the
// host's settings (key "AuthInfo.<member>", stubs/native); a value written is kept by this instance and the write is
// recorded. Licence values stay in force: no licence, registration or serial number, and no entitlement.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using QBHostStandIn;

namespace NAAUTHTOOLLib
{
    public partial class AuthInfo
    {
        private readonly Dictionary<string, string> m_written = new Dictionary<string, string>();

        private string Read([CallerMemberName] string member = null)
        {
            string value;
            return m_written.TryGetValue(member, out value) ? value : HostSettings.Value("AuthInfo." + member) ?? string.Empty;
        }

        private int ReadInt([CallerMemberName] string member = null)
        {
            int value;
            return int.TryParse(Read(member), out value) ? value : 0;
        }

        private bool ReadFlag([CallerMemberName] string member = null)
        {
            string value = Read(member);
            return value == "1" || string.Equals(value, "true", System.StringComparison.OrdinalIgnoreCase);
        }

        private void Write(string value, [CallerMemberName] string member = null)
        {
            m_written[member] = value;
            HostSettings.Record("AuthInfo." + member + "=" + value);
        }

        public string ActualCompanyType => Read();
        public string AuthEnv { get => Read(); set => Write(value); }
        public string AuthID { get => Read(); set => Write(value); }
        public string CompanyFileGUID => Read();
        public string CompanyID { get => Read(); set => Write(value); }
        public string CompanyName => Read();
        public string CompanyRealmID => Read();
        public string CompanyType => Read();
        public string ContactAddressLine1 => Read();
        public string ContactAddressLine2 => Read();
        public string ContactAddressLine3 => Read();
        public string ContactAddressLine4 => Read();
        public string ContentCode { set => Write(value); }
        public string EmailAddress { get => Read(); set => Write(value); }
        public int EntitlementState => 0;
        public string FaxNumber => Read();
        public string FederalTaxID => Read();
        public short FormsCustApplyStatus => (short)ReadInt();
        public string GroupNumber => Read();
        public string IndustryName => Read();
        public string InstallId => Read();
        public bool IsAdmin => ReadFlag();
        public string LegalAddress1 => Read();
        public string LegalAddress2 => Read();
        public string LegalCity => Read();
        public string LegalCompanyName => Read();
        public string LegalCountry => Read();
        public string LegalState => Read();
        public string LegalZip => Read();
        public string LicenseNumber => string.Empty;
        public int LoginStatus { set => Write(value.ToString()); }
        public string NGCoreCompanyID { get => Read(); set => Write(value); }
        public string NGCorePassword { set => Write(value); }
        public string PaymentURL { get => Read(); set => Write(value); }
        public string PaymentURLMsg { get => Read(); set => Write(value); }
        public string PhoneNumber => Read();
        public string QBFlavor => Read();
        public short QBMajorVersion => (short)ReadInt();
        public int QBUserID => ReadInt();
        public short QBVersionRelease => (short)ReadInt();
        public string RegistrationNumber => string.Empty;
        public string RootID { get => Read(); set => Write(value); }
        public string SerialNumber => string.Empty;
        public string SiteDomainName { get => Read(); set => Write(value); }
        public string SiteEmail { get => Read(); set => Write(value); }
        public string SiteMerchantAccountFI { get => Read(); set => Write(value); }
        public string SitePIN { get => Read(); set => Write(value); }
        public string SiteUserID { get => Read(); set => Write(value); }
        public string SSNNumber => Read();
        public string Ticket { set => Write(value); }
        public string UniqueID => Read();
        public string UserAuthID { set => Write(value); }
        public bool UserHasPermission => ReadFlag();
        public string WebSiteAddress { get => Read(); set => Write(value); }
    }
}
