// Stand-in for the vendor's sign-in library (ROAHelper): the sign-in window and the migration of older (OAuth1)
// sessions, as the payments module calls them. No window is shown: the user named in the window (its e-mail, else the
// host's signed-in user) signs in with the sign-in service (stubs/IdentityService).
using ROAHelper.Model;
using ROAHelper.Utils;

namespace ROAHelper
{
    public static class IUSWPFWidgetAPI
    {
        /// <summary>
        /// Signs the user in, keeps the session where the options say and asks the caller to validate it; a session
        /// the caller refuses is a failed sign-in.
        /// </summary>
        public static DRATETIAStatusCode ExecuteDRATETIAWorkflowWindow(DRATETIAOptions options, DRATETIAHelper.DelegateLoginSuccessful postValidate)
        {
            string user = string.IsNullOrEmpty(options.UserEmailID) ? ProxyToQb.GetIAMUserId() : options.UserEmailID;
            var session = DRATETIAHelper.NewSession(user, options.OfferingId);
            DRATETIAHelper.Keep(options, session);
            var creds = new OAuthCredentials { Authorization = "Bearer " + session["ticket"] };
            return postValidate == null || postValidate(null, creds) == DRATETIAStatusCode.ValidationSuccess
                ? DRATETIAStatusCode.Success : DRATETIAStatusCode.Failure;
        }
    }

    public static class OAuthMigration
    {
        /// <summary>
        /// Exchanges OAuth1 keys for a session. The sign-in stand-in issued no OAuth1 keys, so it knows none of them
        /// and refuses every exchange.
        /// </summary>
        public static bool MigrateFromOAuth1ToOAuth2(OAuthCredentials creds, DRATETIAOptions options)
        {
            return false;
        }
    }
}
