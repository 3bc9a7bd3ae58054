using System;
using System.Net;
using System.Net.Sockets;
using Stubs.IdentityService;
using Xunit;

namespace Tests
{
    /// <summary>Tests that set the host's values (process-wide) run one at a time.</summary>
    [CollectionDefinition("host settings")]
    public class HostSettingsCollection
    {
    }

    /// <summary>The host values the tests set (as the native host stand-in reads them) and the stand-in services they start.</summary>
    internal static class TestHost
    {
        public const string Environment = "test";

        private static readonly Lazy<string> s_identityUrl = new Lazy<string>(() =>
        {
            string url = FreeLocalUrl(string.Empty);
            Identity = new IdentityService(url + "/", null, TimeSpan.FromDays(30));
            return url;
        });

        public static IdentityService Identity { get; private set; }

        public static void Set(string key, string value)
        {
            System.Environment.SetEnvironmentVariable("QBHOST_" + key, value);
        }

        public static string FreeLocalUrl(string path)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + path;
        }

        /// <summary>Points the environment's identity URLs at the identity stand-in and signs a new user in; returns the user.</summary>
        public static string SignInNewUser()
        {
            string url = s_identityUrl.Value;
            Set("QBEnvironment", Environment);
            foreach (string key in new[] { "DRATETIA", "GrantURL", "SIGNIN", "AUTHZ" })
                Set(Environment + "." + key, url);
            Set(Environment + ".IDLM_URL", url + "/v2/graphql");
            Set("VersionString", "34.0");
            Set("QBLabel", "Enterprise");
            Set("ActiveSku", "ent");
            string user = Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
            Set("IAMUserId", user);
            return user;
        }
    }
}
