/*
 * Maps a dynamic account response onto a User by walking data.myAccount, its accountProfile,
 * data.digitalIdentity, personInfo and contactInfo in that order. Each node is checked with
 * Helper.IsHealthy before it is read. A missing account, data or myAccount gives null, while a
 * missing deeper node returns the User filled so far.
 */
namespace IxroRel.IDLM.ResponseMapper
{
    using Helper = IxroRel.IDLM.Utils.Helper;
    using ManagedCommon.Utils.Tracing;
    using System;
    public partial class UserProfile
    {
        public static User UserProfileToUser(dynamic account)
        {
            // Created before the try so the catch path can still return it, which means an
            // exception yields a partly filled or empty User rather than null.
            User user = new User(); 
            try
            {
                if (!Helper.IsHealthy(account, "UserProfileToUser", "account")) return null;
                if (!Helper.IsHealthy(account.data, "UserProfileToUser", "account.data")) return null;
                if (!Helper.IsHealthy(account.data.myAccount, "UserProfileToUser", "account.data.myAccount")) return null;

                dynamic accountData = account.data.myAccount;
                // This userId is only a fallback, since a healthy accountProfile.accountId below
                // overwrites it.
                if (Helper.IsHealthy(accountData.id, "UserProfileToUser", "accountData.id"))
                {
                    user.userId = (string)accountData.id;
                }
                dynamic accountProfile = accountData.accountProfile;
                if (!Helper.IsHealthy(accountProfile, "UserProfileToUser", "UserProfile")) return user;

                if (Helper.IsHealthy(accountProfile.displayName, "UserProfileToUser", "DisplayName"))
                {
                    // displayName ends up as a one-element array holding the profile's display
                    // name.
                    user.displayName = new string[] { string.Empty };
                    user.displayName[0] = (string)accountProfile.displayName;
                }
                if (Helper.IsHealthy(accountProfile.accountId, "UserProfileToUser", "accountId"))
                {
                    user.userId = (string)accountProfile.accountId;
                }
                if (Helper.IsHealthy(accountProfile.pseudonymId, "UserProfileToUser", "pseudonymId"))
                {
                    user.pseudonymID = (string)accountProfile.pseudonymId;
                }
                // digitalIdentity is checked before its username is read, so a missing digitalIdentity
                // only leaves username unset.
                if (Helper.IsHealthy(account.data.digitalIdentity, "UserProfileToUser", "digitalIdentity")
                    && Helper.IsHealthy(account.data.digitalIdentity.username, "UserProfileToUser", "username"))
                {
                    user.username = (string)account.data.digitalIdentity.username;
                }
                dynamic personInfo = accountProfile.personInfo;
                if (!Helper.IsHealthy(personInfo, "UserProfileToUser", "PersonInfo")) return user;
                // Each Update helper takes user by ref together with the dynamic node it reads
                // from.
                UpdateFullName(ref user, personInfo);

                // contactInfo sits under personInfo, so it is reached only after personInfo passes
                // its check.
                dynamic contactInfo = accountProfile.personInfo.contactInfo;
                if (!Helper.IsHealthy(contactInfo, "UserProfileToUser", "contactInfo")) return user;
                UpdateAddress(ref user, contactInfo);
                UpdatePhoneNumer(ref user, contactInfo);
                UpdateEmailID(ref user, contactInfo);
            }
            catch(Exception ex)
            {
                // The exception is only logged, and control falls through to return the User as it
                // stood when the exception was thrown.
                TraceMessage.Error("ID20::Exception while parsing account exception for User:" + ex.Message);
            }

            return user;
        }
    }
}
