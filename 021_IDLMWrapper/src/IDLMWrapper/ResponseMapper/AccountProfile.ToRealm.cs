/*
 * Maps a dynamic account response onto a Realm by reading data.myAccount for its id, display name
 * and first email address. It returns null when the account or data.myAccount is missing. If
 * reading a member throws, the error is logged and the Realm built so far is returned.
 */
using IxroRel;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json.Linq;
using System;
using System.Web;

namespace IDLMWrapper.ResponseMapper
{
    public partial class AccountProfile
    {
        public static Realm AccountProfileToRealm(dynamic account)
        {
            Realm realm = new Realm();
            try
            {

                if (account != null)
                {
                    dynamic accountProfile = account.data;
                    if (accountProfile != null && accountProfile.myAccount != null)
                    {
                        dynamic info = accountProfile.myAccount;
                        realm.realmId = info.id;
                        if (info.accountProfile != null)
                        {
                            if (info.accountProfile.displayName != null)
                            {
                                // The single display name is wrapped in a one-element array.
                                realm.displayName = new string[] { info.accountProfile.displayName };
                            }
                            realm.email = new Email();
                            // Only the first email is taken; an empty or missing emails list
                            // throws, leaving email created but address unset.
                            realm.email.address = info.accountProfile.personInfo.contactInfo.emails[0].email;
                        }
                        return realm;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch(Exception ex)
            {
                TraceMessage.Error("Exception while parsing account exception=" + ex.Message);
            }
            // Reached only after an exception, since every path through the try returns.
            return realm;
        }
    }
}
