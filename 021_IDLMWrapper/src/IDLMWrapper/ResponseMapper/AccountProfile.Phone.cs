/*
 * Copies each entry of the dynamic contact object's phone list into a new Phone array on the
 * realm, and logs rather than rethrows any error.
 */
using Newtonsoft.Json;
using System;
using IxroRel;

using ManagedCommon.Utils.Tracing;


namespace IDLMWrapper.ResponseMapper
{
    public partial class AccountProfile
    {
        public static void UpdateRealmPhoneInfo(dynamic contactInfo, ref Realm realm)
        {
            try
            {
                // A null or empty list returns early and leaves any existing realm.phone as it
                // was.
                if ((contactInfo.phoneNumbers == null) || (contactInfo.phoneNumbers.Count == 0))
                    return;
                int phoneCount = contactInfo.phoneNumbers.Count;

                // Replaces any earlier array on the realm.
                realm.phone = new Phone[phoneCount];

                for (int i = 0; i < phoneCount; i++)
                {
                    realm.phone[i] = new Phone();
                    realm.phone[i].id = contactInfo.phoneNumbers[i].id;
                    realm.phone[i].type = contactInfo.phoneNumbers[i].kind;
                    realm.phone[i].phoneNumber = contactInfo.phoneNumbers[i].originalNumber;
                }
            }
            catch (Exception e)
            {
                // If an entry fails mid-loop, the array stays assigned with later slots null.
                TraceMessage.Error("Exception while parsing UpdateRealmPhoneInfo exception=" + e.Message);
            }
        }
    }
}
