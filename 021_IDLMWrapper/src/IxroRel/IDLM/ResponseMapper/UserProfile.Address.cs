/*
 * Maps the contact addresses of a dynamic identity-service profile onto the User's address array,
 * one Address per entry and in the same order.
 */
namespace IxroRel.IDLM.ResponseMapper
{
    using Helper = IxroRel.IDLM.Utils.Helper;

    public partial class UserProfile
    {
        /// <summary>
        /// Copies each address of contactInfo onto usr; leaves usr.address untouched when the list is unhealthy or
        /// empty.
        /// </summary>
        private static void UpdateAddress(ref User usr, dynamic contactInfo)
        {
            // The || short-circuits, so Count is read only after IsHealthy has accepted the list.
            if (!Helper.IsHealthy(contactInfo.addresses, "UserProfileToUser", "addresses") || contactInfo.addresses.Count == 0)
                return;

            // A new array sized to the list replaces any earlier one, so index i here matches
            // entry i there.
            usr.address = new Address[contactInfo.addresses.Count];
            for (int i = 0; i < contactInfo.addresses.Count; i++)
            {
                dynamic display = contactInfo.addresses[i].displayAddress;
                Address address = new Address();
                address.id = contactInfo.addresses[i].id;
                // The id is copied even when displayAddress is rejected; the other fields then
                // stay at the Address defaults.
                if (Helper.IsHealthy(display, "UserProfileToUser", "addresses.displayAddress"))
                {
                    address.address1 = display.address1;
                    address.address2 = display.address2;
                    address.address3 = display.address3;
                    address.cityOrLocality = display.locality;
                    // The service's names differ from the model's: locality becomes
                    // cityOrLocality, region becomes stateOrProvince and addressee becomes
                    // recipientName.
                    address.stateOrProvince = display.region;
                    address.postalCode = display.postalCode;
                    address.country = display.country;
                    address.recipientName = display.addressee;
                }
                usr.address[i] = address;
            }
        }
    }
}
