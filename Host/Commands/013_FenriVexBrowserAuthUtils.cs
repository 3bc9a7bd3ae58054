/*
 * Creates the program's non-public ROA provider by reflection and asks it to turn a plugin URL
 * into a hydrated URL. It then makes a single request to that URL without following redirects and
 * prints the status code and Location header of the first response.
 */
using System;
using System.Net;
using ROAHelper;

namespace Host.Commands
{
    public static class FenriVexBrowserAuthUtilsCommands
    {
        /// <summary>The program's sign-in provider, created by name as the host does (the class is internal).</summary>
        public static IRoaProvider CreateRoaProvider()
        {
            // With throwOnError set to true, a missing type name throws instead of returning null;
            // CreateInstance with nonPublic set to true can use a non-public constructor.
            Type type = typeof(LeftNavigationPane.MyApplications.Model.QIMWrapper).Assembly.GetType("FenriVex.Browser.AuthUtils.QBDTRoaProvider", true);
            return (IRoaProvider)Activator.CreateInstance(type, true);
        }

        [HostCommand("roa-hydrate", "roa-hydrate <plugin-url>",
            "013 hydrated URL for a plugin URL (signed-in user IAMUserId, realm RealmId), then where the sign-in service sends it")]
        private static int RoaHydrate(string[] args)
        {
            using (IdentityStandIn.Start())
            {
                string url = CreateRoaProvider().GetHydratedURL(args[0]);
                Console.WriteLine(url);
                // An empty or null hydrated URL returns 1 without sending any request.
                if (string.IsNullOrEmpty(url))
                    return 1;
                var request = (HttpWebRequest)WebRequest.Create(url);
                // Redirects are not followed, so the Location header printed is the one from the
                // first response itself.
                request.AllowAutoRedirect = false;
                using (var response = (HttpWebResponse)request.GetResponse())
                    Console.WriteLine((int)response.StatusCode + " -> " + response.Headers["Location"]);
            }
            return 0;
        }
    }
}
