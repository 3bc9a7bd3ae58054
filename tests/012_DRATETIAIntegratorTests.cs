/*
 * Exercises the DRATETIA integrator against a local identity service. Each test gets a fresh temp
 * folder holding a company profile JSON and a qbw.ini, with the host values pointing at them. The
 * user is signed in by the field initializer first, so the OAuth2 header built from that user
 * exists before IDLMFactory's shared IxroRel client is replaced with one carrying it. Tests read
 * the company into an IRealm, create a realm through IDLMFactory and feed the returned ids back
 * with UpdateIDsIfRequired. They then check roles, grants, the written-back ids and the local
 * change hash, and Dispose removes the folder after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using DRATETIAIntegrator;
using Newtonsoft.Json.Linq;
using ROAHelper.Model;
using ROAHelper.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Host values are process-wide environment variables, so this class joins the collection whose
    /// tests run one at a time; run in parallel, tests would overwrite each other's profile path
    /// and user.
    /// </summary>
    [Collection("host settings")]
    public class DRATETIAIntegratorTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so the GUID suffix keeps each test's profile
        /// folder apart.
        /// </summary>
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "profile" + Guid.NewGuid().ToString("N"));
        private readonly string m_profile;
        /// <summary>
        /// Field initializers run before the constructor body, so the environment and signed-in
        /// user are already set when GetOAuth2Header is called below.
        /// </summary>
        private readonly string m_user = TestHost.SignInNewUser();
        private readonly WebHeaderCollection m_headers;

        public DRATETIAIntegratorTests()
        {
            Directory.CreateDirectory(m_folder);
            m_profile = Path.Combine(m_folder, "profile.json");
            // The profile carries every section ReadCompanyInfo reads, with an empty bank account
            // list and a blank fax number. No DBPrefs section is written here; the second test
            // finds it only after ids are written back.
            File.WriteAllText(m_profile, new JObject
            {
                ["CompanyInfo"] = JObject.Parse("{ 'DisplayName': 'Acme Tools', 'LegalName': 'Acme Tools LLC', 'TaxId': '12-3456789', 'Email': 'books@acme.example'," +
                    " 'Address': { 'address1': '1 Main St', 'city': 'Springfield', 'state': 'IL', 'country': 'US', 'Zip': '62701' }," +
                    " 'CompanyAddress': { 'AddressLine1': '1 Main St', 'Country': 'US' }, 'Phone': { 'FullNumber': '217-555-0100' }, 'Fax': { 'FullNumber': '' } }"),
                ["InstallationInfo"] = JObject.Parse("{ 'VersionYear': '2024', 'Release': 'R5', 'EOC': '123-456', 'LicenseNumber': '1234-5678' }"),
                ["UserInfo"] = JObject.Parse("{ 'Email': 'ana@acme.example', 'FirstName': 'Ana', 'LastName': 'Lopez' }"),
                ["BankAccountsInfo"] = JObject.Parse("{ 'BankAccounts': [] }"),
                ["UserPermission"] = true
            }.ToString());
            TestHost.Set("ProfileInfoFile", m_profile);
            // qbw.ini keeps the identity 1.0 path (the REST client handed to IDLMFactory).
            File.WriteAllText(Path.Combine(m_folder, "qbw.ini"), "[Identity2.0]\nEnableIDLMFeature=0\n");
            TestHost.Set("QBDataFolder", m_folder + "/");
            m_headers = DRATETIAHelper.GetOAuth2Header(new DRATETIAOptions(m_user, false));
            // Replacing the static client sends every IDLMFactory call in the test to the local
            // identity service with this user's header. It stays set after the test until the next
            // test's constructor replaces it.
            IDLMFactory.m_ixroRel = new IxroRel.IxroRel(m_headers);
        }

        public void Dispose()
        {
            Directory.Delete(m_folder, true);
        }

        private DRATETIAIntegratorClass Integrator()
        {
            DRATETIAIntegratorClass integrator = DRATETIAIntegratorClass.CreateDRATETIAIntegrator(false);
            // The integrator is built separately from the factory client, so it needs the same
            // headers set on it too.
            integrator.setOAuth2Headers(m_headers);
            return integrator;
        }

        private string CreateRealm(DRATETIAIntegratorClass integrator, ref IRealm irm)
        {
            // CreateCompanyAccount returns the new server ids by name. UpdateIDsIfRequired copies
            // them into irm, hence the ref, and into the profile, as the second test checks, so
            // the returned realmId is the one just created.
            IDictionary<string, string> ids = IDLMFactory.getInstance().CreateCompanyAccount(irm);
            integrator.UpdateIDsIfRequired(ids, ref irm);
            return irm.realmId;
        }

        [Fact]
        public void ReadsCompanyInfoAndSyncIsRefusedOffline()
        {
            DRATETIAIntegratorClass integrator = Integrator();
            IRealm irm = integrator.ReadCompanyInfo(false);
            Assert.Equal("Acme Tools", irm.companyDisplayName);
            Assert.Equal("Springfield", irm.LegalAddress.city);
            // The single TaxId in the profile comes back as one tax identifier of type EIN.
            Assert.Equal("EIN", irm.taxIdentifier.Single().taxIdentifierType);
            Assert.Equal("1234-5678", irm.LicenseNumber);
            // The user kept in the company file: the last name is the family name.
            IxroRel.FullName name = new ECONEDWrapper.ECONEDWrapper().ReadUserInfo().fullName.Single();
            Assert.Equal("Ana", name.givenName);
            Assert.Equal("Lopez", name.surName);

            // The server check resolves a public host name, which fails offline: nothing is sent.
            Assert.False(integrator.CanWriteToDRATETIAServer());
            // When the server can't be written, SyncDataToCloud returns the very IRealm it was
            // given, and the realm list stays empty.
            Assert.Same(irm, integrator.SyncDataToCloud(null, irm));
            Assert.Empty(IDLMFactory.m_ixroRel.GetRealmsList(null, null, null, null).realm);
        }

        [Fact]
        public void CreatedRealmIdsAreWrittenBackAndTheLocalHashDetectsChanges()
        {
            var wrapper = new ECONEDWrapper.ECONEDWrapper();
            // Before any ids are written back the company counts as changed. Writing them after
            // creation records the hash, so the same wrapper then reports no change.
            Assert.True(wrapper.HasLocalCompanyHashChanged());
            DRATETIAIntegratorClass integrator = Integrator();
            IRealm irm = integrator.ReadCompanyInfo(false);
            string realmId = CreateRealm(integrator, ref irm);

            Assert.False(wrapper.HasLocalCompanyHashChanged());
            JObject profile = JObject.Parse(File.ReadAllText(m_profile));
            Assert.Equal(irm.PhoneID, (string)profile["DBPrefs"]["PhoneID"]);
            Assert.Equal(irm.PhoneID, IDLMFactory.m_ixroRel.ReadRealmInfo(realmId).PhoneID);
            Assert.Equal(irm.LegalAddressID, integrator.ReadCompanyInfo(false).LegalAddressID);

            // Worked example: the phone goes from 217-555-0100 to 217-555-0199, which flips the
            // hash to changed. After UpdateCompanyAccountInfo and the id write-back it is clear
            // again, and the server holds the number as "+1 2175550199".
            profile["CompanyInfo"]["Phone"]["FullNumber"] = "217-555-0199";
            File.WriteAllText(m_profile, profile.ToString());
            Assert.True(wrapper.HasLocalCompanyHashChanged());
            irm = integrator.ReadCompanyInfo(false);
            // The realm id from creation is set on the newly read IRealm so the update targets the
            // created realm.
            irm.realmId = realmId;
            IDictionary<string, string> ids = IDLMFactory.getInstance().UpdateCompanyAccountInfo(irm);
            integrator.UpdateIDsIfRequired(ids, ref irm);
            Assert.False(wrapper.HasLocalCompanyHashChanged());
            Assert.Equal("+1 2175550199", IDLMFactory.m_ixroRel.ReadRealmInfo(realmId).phoneNumber);
        }

        [Fact]
        public void RoleChecksFollowThePersonaRolesAndRejectNonNumericIds()
        {
            DRATETIAIntegratorClass integrator = Integrator();
            IRealm irm = integrator.ReadCompanyInfo(false);
            string realmId = CreateRealm(integrator, ref irm);
            // The user who created the realm is its master admin and not an employee.
            Assert.True(integrator.IsUserMasterAdminOfRealm(realmId));
            Assert.False(integrator.IsUserEmployeeOfRealm(realmId));

            string employee = Guid.NewGuid().ToString("N") + "@example.com";
            // An EMPLOYEE persona is added for another address and IAMUserId is switched to it.
            // The same integrator then answers for that user: employee and member, but neither
            // admin nor company admin.
            TestHost.Identity.AddPersona(realmId, employee, "EMPLOYEE");
            TestHost.Set("IAMUserId", employee);
            Assert.True(integrator.IsUserEmployeeOfRealm(realmId));
            Assert.True(integrator.IsUserPartOfRealm(realmId));
            Assert.False(integrator.IsUserAdminOfRealm(realmId));
            Assert.False(integrator.IsUserCompanyAdminOfRealm(realmId));

            TestHost.Set("IAMUserId", m_user);
            // Appending "a" makes the id non-numeric; that id and an empty one both come back
            // false rather than throwing.
            Assert.False(integrator.IsUserMasterAdminOfRealm(realmId + "a"));
            Assert.False(integrator.IsUserPartOfRealm(string.Empty));
        }

        [Fact]
        public void GrantsNeedARealmAdminAndThePartsClientPersonasAndRealmLists()
        {
            DRATETIAIntegratorClass integrator = Integrator();
            IRealm irm = integrator.ReadCompanyInfo(false);
            string realmId = CreateRealm(integrator, ref irm);

            // A user with no role in the realm is refused by the admin check, before any grant lookup or creation.
            string stranger = Guid.NewGuid().ToString("N") + "@example.com";
            TestHost.Set("IAMUserId", stranger);
            Assert.Equal(OfferingGrantIDStatus.ADMIN_ACCESS_NEEDED, integrator.CreateGrantforOffering(irm, DRATETIAHelper.GetAuthID(stranger), "Intuit.qbdt.wc"));
            // The admin passes it; the part's grant client is made only once CanWriteToDRATETIAServer has resolved a
            // public host name, so offline the creation fails.
            TestHost.Set("IAMUserId", m_user);
            Assert.Equal(OfferingGrantIDStatus.FAILURE, integrator.CreateGrantforOffering(irm, DRATETIAHelper.GetAuthID(m_user), "Intuit.qbdt.wc"));
            // The failed creation leaves no grant behind. The creator still has exactly one
            // persona, and the realm list holds only the realm just created.
            Assert.Empty(IDLMFactory.m_ixroRel.LookUpGrants("Intuit.qbdt.wc", realmId).grant);
            Assert.Equal("MMa", IDLMFactory.getInstance().GetPersonas(realmId).persona.Single().qbnRole);
            Assert.Equal("Acme Tools", IDLMFactory.m_ixroRel.GetRealmsList(null, null, null, null).realm.Single().displayName[0]);
        }

        [Fact]
        public void MailAddressValidation()
        {
            Assert.True(DRATETIAIntegratorClass.IsMailAddressValid("books@acme.example"));
            Assert.False(DRATETIAIntegratorClass.IsMailAddressValid("books@@acme"));
            // Null is reported as invalid rather than throwing, as is an address with a doubled @.
            Assert.False(DRATETIAIntegratorClass.IsMailAddressValid(null));
        }
    }
}
