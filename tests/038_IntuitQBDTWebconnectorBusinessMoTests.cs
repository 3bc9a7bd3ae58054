/*
 * Checks that a sample configuration file on disk reads into the expected machine identifier, a
 * single enabled realm group and a single app entry. It also checks that deserializing
 * configurations that lack certain keys fails with JsonSerializationException. The simple auth
 * provider, once initialized, must report a valid token, no headers and zero days, and two
 * response status codes must keep fixed numbers.
 */
using System.IO;
using Host.Commands;
using Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using Intuit.QBDT.Webconnector.BusinessModel.Core.DataModel;
using Newtonsoft.Json;
using Xunit;

namespace Tests
{
    public class WebconnectorBusinessModelTests
    {
        [Fact]
        public void ConfigurationFileIsReadIntoItsRealmsAndApps()
        {
            // The path is relative, so it resolves against the test process's working directory,
            // where the sample file must sit under this folder.
            var config = WebconnectorBusinessModelCommands.ReadConfiguration(Path.Combine("038_IntuitQBDTWebconnectorBusinessMo", "QBConfiguration.sample.json"));

            Assert.Equal("6f1c2a9e-3b7d-4c55-9a10-2d4e8b7f0c31", config.MachineIdentifier);
            var realm = Assert.Single(config.RealmGroups);
            Assert.Equal("g1", realm.GroupId);
            Assert.True(realm.Enabled);
            // The nested Assert.Single requires both the files configuration list and its app
            // group to hold exactly one element.
            var app = Assert.Single(Assert.Single(config.QBFilesConfiguration).QBAppGroup);
            Assert.Equal("S-1-5-21-1004", app.UserSID);
            Assert.Equal(1717171717L, app.ConfigTime);
        }

        /// <summary>
        /// The first case lacks MachineIdentifier, the second sets RealmGroups to null, and the
        /// third has a files entry with only RealmId; the test expects each one to be refused.
        /// </summary>
        [Theory]
        [InlineData("{\"RealmGroups\":[]}")]
        [InlineData("{\"MachineIdentifier\":\"m\",\"RealmGroups\":null}")]
        [InlineData("{\"MachineIdentifier\":\"m\",\"RealmGroups\":[],\"QBFilesConfiguration\":[{\"RealmId\":\"r\"}]}")]
        public void MissingRequiredKeyIsRefused(string json)
        {
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<QBConfiguration>(json));
        }

        [Fact]
        public void SimpleAuthProviderAnswersValidTokenNoHeadersAndNoDays()
        {
            IAuthProvider provider = new SimpleAuthProvider(new BaseAuthData());
            provider.Initialize();

            Assert.True(provider.IsTokenValid());
            Assert.Null(provider.GetAuthHeaders());
            Assert.Equal(0, provider.GetDaysUntilAutomaticSignOut());
        }

        [Fact]
        public void SuccessStatusIsZero()
        {
            // Casting to int pins the underlying numbers, so changing them fails this test.
            Assert.Equal(0, (int)ResponseStatusCodes.StatusSuccess);
            Assert.Equal(2, (int)ResponseStatusCodes.StatusTimeout);
        }
    }
}
