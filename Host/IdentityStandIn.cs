using System;
using Stubs.IdentityService;

namespace Host
{
    /// <summary>
    /// Starts the identity services' stand-in (stubs/IdentityService) where the code is pointed: the host and port of
    /// the environment's DRATETIA URL (the GrantURL, IDLM_URL and SIGNIN URLs name the same place). Its store is kept in
    /// ./identity-store.json, so one command sees what an earlier one sent.
    /// </summary>
    internal static class IdentityStandIn
    {
        public const string StoreFile = "identity-store.json";

        /// <summary>How long the stand-in's sign-in sessions last.</summary>
        public static readonly TimeSpan SessionLifetime = TimeSpan.FromDays(100);

        public static IdentityService Start()
        {
            var environment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
            string url = environment != null ? environment.ReadBaseURLForKey("DRATETIA") : null;
            if (string.IsNullOrEmpty(url))
                throw new InvalidOperationException("Set the host values QBEnvironment=<name> and <name>.DRATETIA, <name>.GrantURL, <name>.SIGNIN = http://127.0.0.1:<port>, <name>.IDLM_URL = http://127.0.0.1:<port>/v2/graphql first.");
            return new IdentityService(new Uri(url).GetLeftPart(UriPartial.Authority) + "/", StoreFile, SessionLifetime);
        }
    }
}
