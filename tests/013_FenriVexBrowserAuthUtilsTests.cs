/*
 * Builds the hydrated URL for a plugin address while a fresh user is signed in and a realm id is
 * set. It checks that the URL carries the realm id and redirects straight back to the plugin
 * address.
 */
using System.Net;
using Host.Commands;
using Xunit;

namespace Tests
{
    [Collection("host settings")]
    public class FenriVexBrowserAuthUtilsTests
    {
        [Fact]
        public void TheHydratedUrlSendsTheSignedInUserOnToThePlugin()
        {
            TestHost.SignInNewUser();
            TestHost.Set("RealmId", "9130350000000001");
            string url = FenriVexBrowserAuthUtilsCommands.CreateRoaProvider().GetHydratedURL("http://127.0.0.1:9/plugin");
            // The realm id is cleared once the URL is built, because host settings are shared by
            // the whole collection.
            TestHost.Set("RealmId", null);

            Assert.Contains("realmId=9130350000000001", url);
            var request = (HttpWebRequest)WebRequest.Create(url);
            // Redirects are not followed, so the Location header of the first response can be
            // read.
            request.AllowAutoRedirect = false;
            using (var response = (HttpWebResponse)request.GetResponse())
                Assert.Equal("http://127.0.0.1:9/plugin", response.Headers["Location"]);
        }
    }
}
