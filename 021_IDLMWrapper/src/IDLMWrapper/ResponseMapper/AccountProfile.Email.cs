/*
 * Copies the first e-mail of a dynamic contact record onto a realm, leaving the realm unchanged
 * when no e-mails exist and logging instead of throwing on failure.
 */
using ManagedCommon.Utils;
using System;
using IxroRel;


namespace IDLMWrapper.ResponseMapper
{
    public partial class AccountProfile
    {
        public static void UpdateRealmEmailInfo(dynamic contactInfo, ref Realm realm)
        {
            try {
                if (contactInfo.emails == null || contactInfo.emails.Count == 0)
                {
                    return;
                }
                realm.email = new Email();
                realm.email.address = contactInfo.emails[0].email;
                // If usage is missing, the exception is caught below, leaving realm.email with
                // only its address set.
                realm.email.type = contactInfo.emails[0].usage.variation;
            }
            catch (Exception ex)
            {
                Tracing.TraceMessage.Error("Exception while parsing UpdateRealmEmailInfo exception=" + ex.Message);
            }
        }
    }
}
