/*
 * Builds placeholder response shapes as anonymous objects whose every leaf value is the literal
 * "string", and nests some builders inside others: getAccountProfile embeds getProfile,
 * getCreatedRealmInfo embeds getbusinessAccountInfo, and getUpdatedAccountProfile embeds
 * getBusinessInfo, which embeds getContactInfo. Each builder also stores its result in a static
 * field, so the outer builders refresh the inner builders' fields as a side effect.
 * UpdateRealmTaxIdentifierInfo works apart from these; it copies the first government id from a
 * dynamic business object into the realm passed by ref.
 */
namespace IDLMWrapper.ResponseMapper
{
    using System;
    using static IxroRel.Realm;
    using ManagedCommon.Utils.Tracing;
    using Newtonsoft.Json;

    public partial class AccountProfile
    {
        /// <summary>
        /// Written by getAccountProfile, getCreatedRealmInfo and getUpdatedAccountProfile, so it
        /// holds the result of whichever of the three ran most recently.
        /// </summary>
        private static object account;
        /// <summary>
        /// Shares its name with the local in getProfile, which is why that method qualifies the
        /// assignment with the class name.
        /// </summary>
        private static object accountProfile;
        private static object businessInfo;
        private static object contactInfo;
        private static object businessAccountInfo;
        public static object getProfile()
        {
            // This local hides the static field of the same name for the rest of the method.
            var accountProfile = new
            {
                profileIdentifier = "string",
                defaultAddress = new { address = new { addressPurpose = new[] { new { purpose = "string" } } } },
                profileType = "string",
                defaultLanguage = "string"
            };
            // Without the AccountProfile prefix this would assign the local to itself and leave
            // the static field unchanged.
            AccountProfile.accountProfile= accountProfile;
            return accountProfile;
        }


        public static object getAccountProfile()
        {
            // Calling getProfile here also overwrites the static accountProfile field before
            // account is set.
            var namedAccountProfile = new
            {
                data = new
                {
                    accountIdentifier = new
                    {
                        accountLabel = "string",
                        accountProfile = getProfile()
                    }
                }
            };
            account = namedAccountProfile;
            return namedAccountProfile;
        }

        public static object getbusinessAccountInfo()
        {
            var bussinessInfo = new
            {
                businessAccount = new
                {
                    accountLabel = "string",
                    businessInfo = new {
                        realmIdentifiers = new[]{
                            new {
                                realm = new { realmIdentifier = "string"
                                }}}}
                }
            };
            businessAccountInfo = bussinessInfo;
            return bussinessInfo;
        }


        /// <summary>
        /// The nested getbusinessAccountInfo call also refreshes the businessAccountInfo field.
        /// </summary>
        public static object getCreatedRealmInfo()
        {
            var namedAccountProfile = new
            {
                data = new
                {
                    realm = new
                    {
                        _realm = getbusinessAccountInfo()
                    }
                }
            };
            account = namedAccountProfile;
            return namedAccountProfile;
        }

        public static object getContactInfo()
        {
            var newContactInfo =
           new
           {
               preferredContacts = new[]{
                new {
                    preferenceInfo = "string",
                    preferenceType = "string",
                    preferredAddress = new{
                        addressLine1 = "string",
                        postalCode = "string",
                        cityLocality = "string",
                        referenceID = "string",
                        countryId = "string",
                        addressLine4 = "string",
                        addressLine2 = "string",
                        addressLine3 = "string"
                    },
                    preferenceCategory = new{
                        categoryID = "string"
                    }
                } },
               email = new[]{
                    new{
                        emailAddress = "string",
                        emailKind = "string",
                        preferenceCategory = new{
                            categoryID = "string"
                        }
                    }
                },
               phone = new[]{
                    new{
                        // Both phone entries use the same member names and types in the same
                        // order, so the array can infer one element type; an entry with a
                        // different shape would not compile.
                        telephoneNatI0 = "string",
                        subscriberNB = "string",
                        phoneKind = "string"
                    },
                    new{
                        telephoneNatI0 = "string",
                        subscriberNB = "string",
                        phoneKind = "string"
                    }
                }
           };
            contactInfo = newContactInfo;
            return newContactInfo;
        }

        public static object getBusinessInfo()
        {
            // One call here sets both contactInfo, through the nested getContactInfo call, and
            // businessInfo.
            var newBusinessInfo = new
            {
                industrySector = "string",
                businessSize = new[]{
                    new{
                        sizeMeasure = "string",
                        sizeValue = "string",
                        sizeMeasureType = "string",
                        sizeUnit = "string"
                    }
                },
                descriptionOfBusinessDraft = getContactInfo()
            };
            businessInfo = newBusinessInfo;
            return newBusinessInfo;
        }



        /// <summary>
        /// The call chain sets contactInfo, then businessInfo, then account, in that order.
        /// </summary>
        public static object getUpdatedAccountProfile()
        {
            var namedAccountProfile = new
            {
                data = new
                {
                    account = new
                    {
                        accountIdentifier = "string",
                        accountLabel = "string",
                        referenceId = "string",
                        businessInfo = getBusinessInfo()
                    }
                }
            };
            account = namedAccountProfile;
            return namedAccountProfile;
        }

        /// <summary>
        /// businessInfo is dynamic, so member lookups are resolved at run time; a missing member
        /// throws inside the try and is only logged. Changes are written through realm, so they
        /// land on the caller's variable.
        /// </summary>
        public static void UpdateRealmTaxIdentifierInfo(dynamic businessInfo, ref IxroRel.Realm realm)
        {
            try
            {

                // With no ids, or an empty list, the method returns and realm keeps any
                // taxIdentifier it already had.
                if (businessInfo.governmentIds == null ||
                    businessInfo.governmentIds.Count == 0)
                {
                 return;
                }

                // Replaces any existing array with a single entry. Only the first government id is
                // copied, so with two ids the realm still gets exactly one taxIdentifier, built
                // from the first.
                realm.taxIdentifier = new _taxIdentifier[1];
                realm.taxIdentifier[0] = new _taxIdentifier();

                // Maps id, idType, governmentId and regionOfIssuingAuthority one to one onto the
                // tax identifier fields.
                realm.taxIdentifier[0].taxIdentifierId = businessInfo.governmentIds[0].id;
                realm.taxIdentifier[0].taxIdentifierType = businessInfo.governmentIds[0].idType;
                realm.taxIdentifier[0].taxIdentifierValue = businessInfo.governmentIds[0].governmentId;
                realm.taxIdentifier[0].taxRegion = businessInfo.governmentIds[0].regionOfIssuingAuthority;

            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so callers never see a failure here. A failure
                // after the taxIdentifier array is made can leave realm with a partly filled entry.
                TraceMessage.Error("Exception while parsing UpdateRealmTaxIdentifierInfo exception=" + ex.Message);
            }
        }

    }
}
