/*
 * Sets a user's email from a dynamic contact-info object by scanning its emails list for an entry
 * whose variation ordinal is PRIMARY, then copying that address into a new Email marked primary
 * with type UNKNOWN.
 */
using IxroRel.IDLM.Utils;

namespace IxroRel.IDLM.ResponseMapper
{
    public partial class UserProfile
    {
        private static void UpdateEmailID(ref User usr, dynamic contactInfo)
        {
            if (Helper.IsHealthy(contactInfo.emails, "UserProfileToUser", "contactInfo.emails"))
            {
                if (contactInfo.emails.Count > 0)
                {
                    // Every matching entry overwrites usr.email, so with two PRIMARY entries the
                    // later one wins; if none match, usr.email is left as it was.
                    for (int i = 0; i < contactInfo.emails.Count; i++)
                    {
                        if (Helper.IsHealthy(contactInfo.emails[i].variation, "UserProfileToUser", "contactInfo.emails.variation"))
                        {
                            string ordinal = contactInfo.emails[i].variation.ordinal;
                            if (Helper.IsHealthy(ordinal, "UserProfileToUser", "contactInfo.emails.variation.ordinal") && ordinal.CompareTo("PRIMARY") == 0)
                            {
                                if (Helper.IsHealthy(contactInfo.emails[i].email, "UserProfileToUser", "contactInfo.emails.email"))
                                {
                                    Email tempEmail = new Email();
                                    // The explicit string cast turns the dynamic value into a
                                    // typed address.
                                    tempEmail.address = (string)contactInfo.emails[i].email;
                                    tempEmail.primary = true;
                                    tempEmail.type = "UNKNOWN";
                                    usr.email = tempEmail;
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
