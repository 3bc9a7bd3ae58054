/*
 * Copies each entry of the dynamic contact's addresses list into a new Address array on the realm,
 * taking most fields from its displayAddress; failures are logged, not thrown.
 */
using IxroRel;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
using System;

namespace IDLMWrapper.ResponseMapper
{
    public partial class AccountProfile
    {
        public static void UpdateRealmAddressInfo(dynamic contactInfo, ref Realm realm)
        {
            try
            {

                // A null addresses member returns early and keeps any address array the realm
                // already had.
                if (contactInfo.addresses == null)
                    return;
                int iAddressCount = contactInfo.addresses.Count;
                // The array is replaced before filling, so an exception partway leaves later slots
                // null.
                realm.address = new Address[iAddressCount];
                for (int i = 0; i < iAddressCount; i++)
                {
                    realm.address[i] = new Address();
                    realm.address[i].id = contactInfo.addresses[i].id;
                    realm.address[i].address1 = contactInfo.addresses[i].displayAddress.address1;
                    realm.address[i].address2 = contactInfo.addresses[i].displayAddress.address2;
                    realm.address[i].address3 = contactInfo.addresses[i].displayAddress.address3;
                    // Names differ here: locality, region and addressee map to cityOrLocality,
                    // stateOrProvince and recipientName.
                    realm.address[i].cityOrLocality = contactInfo.addresses[i].displayAddress.locality;
                    realm.address[i].stateOrProvince = contactInfo.addresses[i].displayAddress.region;
                    realm.address[i].postalCode = contactInfo.addresses[i].displayAddress.postalCode;
                    realm.address[i].country = contactInfo.addresses[i].displayAddress.country;
                    realm.address[i].recipientName = contactInfo.addresses[i].displayAddress.addressee;
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed, so the caller gets no failure signal beyond this
                // log.
                TraceMessage.Error($"Exception while parsing UpdateRealmAddressInfo exception={ex.Message}");
            }
        }
    }
}
