/*
 * Tests the realm, grant and persona client code against services reached through the test host.
 * SignedInUnit gets OAuth2 headers for a newly signed-in user and wraps them in an IxroRelUnit,
 * which creates and looks up realms, grants and personas. The account, profile and grant wrappers
 * are given no headers and still act for the user TestHost signed in. The last test checks that
 * qbw.ini overrides the configuration file on which identity version is enabled.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using IDLMWrapper.Account;
using IDLMWrapper.Profile;
using IxroRel;
using ManagedConfigEngine;
using ROAHelper.Model;
using ROAHelper.Utils;
using Xunit;

namespace Tests
{
    [Collection("host settings")]
    public class IDLMWrapperTests
    {
        /// <summary>
        /// The headers are handed back as well, so a test can later end or reuse the session they
        /// carry.
        /// </summary>
        private static IxroRelUnit SignedInUnit(string user, out WebHeaderCollection headers)
        {
            headers = DRATETIAHelper.GetOAuth2Header(new DRATETIAOptions(user, false));
            return new IxroRelUnit(headers);
        }

        [Fact]
        public void IxroRelUnitCreatesAndListsRealmsAndGrants()
        {
            WebHeaderCollection headers;
            IxroRelUnit unit = SignedInUnit(TestHost.SignInNewUser(), out headers);

            Realm realm = unit.CreateRealm(new Realm { displayName = new[] { "Acme Tools" }, email = new Email { address = "books@acme.example" } });
            // Filtering by the OWNER role finds the new realm, while EMPLOYEE finds none.
            Assert.Equal("Acme Tools", unit.GetRealmsList(null, "OWNER", null, null).realm.Single().displayName[0]);
            Assert.Null(unit.GetRealmsList(null, "EMPLOYEE", null, null).realm.SingleOrDefault());

            string grantId = unit.CreateGrant(new Grant { realmId = realm.realmId, offeringId = "Intuit.qbdt.wc", status = "ACTIVE" }).grantId;
            Assert.Equal(grantId, unit.LookUpGrants(null, realm.realmId).grant.Single().grantId);
            // The check is true only for the offering that was actually granted on the realm.
            Assert.True(unit.CheckForOfferingIdInListOfRealms("me", realm.realmId, "Intuit.qbdt.wc", "ACTIVE"));
            Assert.False(unit.CheckForOfferingIdInListOfRealms("me", realm.realmId, "Intuit.other", "ACTIVE"));
        }

        [Fact]
        public void PersonasAreFetchedAgainWithARefreshedSessionAfter401()
        {
            WebHeaderCollection headers;
            IxroRelUnit unit = SignedInUnit(TestHost.SignInNewUser(), out headers);
            Realm realm = unit.CreateRealm(new Realm { displayName = new[] { "Retry Co" } });

            // The service ends the session: the next call gets 401, the client refreshes the session and tries again.
            using (var client = new WebClient())
                client.UploadString(new ROAHelper.ConfigHelper.QBEnvironment().ReadBaseURLForKey("SIGNIN") + "/signin/v1/tickets/" + headers["Authorization"].Substring(7), "DELETE", string.Empty);
            // This call gets a 401, refreshes the session and retries, so it still returns the
            // persona.
            Assert.Equal("MMa", unit.GetPersonas(realm.realmId).persona.Single().qbnRole);

            // A new unit built on the old headers still gets a 401, so the refreshed session is
            // not written back into this header collection.
            var ex = Assert.Throws<IxroRelException>(() => new IxroRelUnit(headers).GetRealmsList(null, null, null, null));
            Assert.Equal(HttpStatusCode.Unauthorized, ex.StatusCode);
        }

        [Fact]
        public void IdlmWrapperCreatesUpdatesAndListsCompanyAccounts()
        {
            string user = TestHost.SignInNewUser();
            // Creating the account returns the new realm with an id, and its displayName comes
            // from companyName.
            Realm created = new Account(null) { companyName = "Beta Tools", email = "beta@x.example" }.CreateCompanyAccount();
            Assert.False(string.IsNullOrEmpty(created.realmId));
            Assert.Equal(new[] { "Beta Tools" }, created.displayName);
            Assert.Equal(created.realmId, new Profile().GetCompanyAccountList().realm.Single().realmId);

            Realm updated = new Account(null).UpdateCompanyAccount(new Realm
            {
                realmId = created.realmId,
                displayName = new[] { "Beta Corporation" },
                phone = new[] { new Phone { type = "FAX", phoneNumber = "+1 5551234567" } },
                address = new[] { new Address { address1 = "1 Main St", cityOrLocality = "Springfield", type = "WORK" } }
            });
            Assert.Equal("Beta Corporation", updated.displayName[0]);
            Assert.Equal("FAX", updated.phone.Single().type);
            // The service assigns an id to the new phone entry, which the update returns.
            Assert.False(string.IsNullOrEmpty(updated.phone[0].id));
            Assert.Equal("Springfield", updated.address.Single().cityOrLocality);

            // These wrapper calls return tasks, and Result waits for them here.
            Persona persona = new Profile().GetPersonaList(new ProfilesRelationShip(), created.realmId).Result.persona.Single();
            Assert.Equal(user, persona.email.address);
            Assert.Equal(user, new Account(null).GetCompanyAccountInfo(created.realmId).Result.email.address);

            WebHeaderCollection headers;
            SignedInUnit(user, out headers).CreateGrant(new Grant { realmId = created.realmId, offeringId = "Intuit.qbdt.wc", status = "ACTIVE" });
            // The grant is created through the unit, then read back through the wrapper's list,
            // filtered by offering id.
            Assert.Equal("Intuit.qbdt.wc", new IDLMWrapper.Grant.Grant().GetGrantList(new[] { created.realmId }, "Intuit.qbdt.wc").grant.Single().offeringId);
            Assert.Empty(new IDLMWrapper.Grant.Grant().GetGrantList(new[] { created.realmId }, "Intuit.other").grant);
        }

        [Fact]
        public void IdlmEnabledComesFromQbwIniBeforeTheConfiguration()
        {
            string folder = Path.Combine(Path.GetTempPath(), "qbw" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            TestHost.Set("QBDataFolder", folder + "/");
            File.WriteAllText(Path.Combine(folder, "config.json"), "{ \"Version\": \"1\", \"Identity2.0\": { \"EnableIDLMFeature\": \"1\" } }");
            // With no qbw.ini in the data folder, the configuration's EnableIDLMFeature of "1"
            // selects Identity2_0.
            ManagedConfigEngine.ConfigEngine.Instance.InitConfigFile(Path.Combine(folder, "config.json"), false);
            Assert.Equal(IDLMEnums.Utils.IDLMEnabled.Identity2_0, IDLMWrapper.Utils.Utils.GetIDLMEnabled());

            // A qbw.ini [IDENTITY2.0] section with EnableIDLMFeature=0 takes precedence and gives
            // Identity1_0, even though config.json still says "1".
            File.WriteAllText(Path.Combine(folder, "qbw.ini"), "[IDENTITY2.0]\r\nEnableIDLMFeature=0\r\n");
            Assert.Equal(IDLMEnums.Utils.IDLMEnabled.Identity1_0, IDLMWrapper.Utils.Utils.GetIDLMEnabled());
            Directory.Delete(folder, true);
        }
    }
}
