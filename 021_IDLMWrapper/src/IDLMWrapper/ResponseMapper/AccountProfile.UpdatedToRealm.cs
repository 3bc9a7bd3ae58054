/*
 * Maps a dynamic business-info update response onto a new IxroRel.Realm, copying the account id
 * and display name, then using helpers for tax, address, email and phone details.
 */
using ManagedCommon.Utils.Tracing;
using System;

namespace IDLMWrapper.ResponseMapper
{
    public partial class AccountProfile
    {
        public static IxroRel.Realm UpdatedAccountProfileToRealm(dynamic account)
        {
            IxroRel.Realm realm = new IxroRel.Realm();
            try
            {
                // A null at any of these levels returns null, not an empty realm.
                if (account == null || account.data == null || account.data.updateBusinessInfo == null)
                {
                    return null;
                }

                dynamic updateBusinessInfo = account.data.updateBusinessInfo;
                // The id is set before the businessInfo check, so an update without businessInfo
                // still returns a realm holding just its id.
                realm.realmId = (string)updateBusinessInfo.accountId;
                if (updateBusinessInfo.businessInfo == null)
                {
                    return realm;
                }

                dynamic businessInfo = updateBusinessInfo.businessInfo;
                if (businessInfo.displayName != null)
                {
                    realm.displayName = new string[] { businessInfo.displayName };
                }

                // Tax info is applied whenever businessInfo exists; the contact helpers run only
                // when contactInfo is present.
                UpdateRealmTaxIdentifierInfo(businessInfo, ref realm);

                if (businessInfo.contactInfo != null)
                {
                    UpdateRealmAddressInfo(businessInfo.contactInfo, ref realm);

                    UpdateRealmEmailInfo(businessInfo.contactInfo, ref realm);

                    UpdateRealmPhoneInfo(businessInfo.contactInfo, ref realm);
                }

                return realm;
            }
            catch (Exception e)
            {

                // Any failure, including dynamic binding errors, is logged, and the partly filled
                // realm is returned instead of null.
                TraceMessage.Error("Exception while parsing UpdatedAccountProfile exception=" + e.Message);
            }
            return realm;
        }
    }
}
