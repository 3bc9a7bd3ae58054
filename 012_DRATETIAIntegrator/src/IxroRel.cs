/*
 * Converts IRealm values into Realm requests, sends them through one IxroRelUnit, and reduces the
 * Realm that comes back to a dictionary of the IDs it carries. Either constructor builds that
 * unit, from copied credential fields or from web headers, and the public methods call into it.
 * GetRealmFromIRealm puts the legal address at index 0, the company address at index 1 and the
 * work phone before the fax, and CreateRealm and UpdateRealm read address IDs back by those
 * positions. Errors are handled per method: some wrap IxroRelException in
 * DRATETIAIntegratorException, some rethrow it, and UpdateUser, CreateAppGrant and
 * CheckForOfferingIdInRealms turn failures into return values.
 */
using IxroRel;
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;
using DRATETIAIntegrator;

namespace IxroRel
{
    public class IxroRel
    {
        /// <summary>
        /// Filled only by the credential constructor, then handed to IxroRelUnit; the header
        /// constructor leaves it null.
        /// </summary>
        private OAuthToken authToken;
        /// <summary>
        /// Set by both constructors and shared by every call that reaches the service.
        /// </summary>
        private IxroRelUnit ixroRelUnit;

        /// <summary>
        /// A null userOAuthTokens throws NullReferenceException at the first field read, before any
        /// unit exists.
        /// </summary>
        public IxroRel(OAuthCredential userOAuthTokens)
        {

            authToken = new OAuthToken();
            authToken.ConsumerKey = userOAuthTokens.ConsumerKey;
            authToken.ConsumerSecret = userOAuthTokens.ConsumerKeySecret;
            authToken.AccessSecret = userOAuthTokens.AccessKeySecret;
            authToken.AccessToken = userOAuthTokens.AccessKey;
            ixroRelUnit = new IxroRelUnit(authToken);
        }

        /// <summary>
        /// No OAuthToken is built on this path; the headers go straight to the unit.
        /// </summary>
        public IxroRel(System.Net.WebHeaderCollection oAuth2Headers)
        {

            ixroRelUnit = new IxroRelUnit(oAuth2Headers);
        }


        /// <summary>
        /// Builds the outgoing Realm from irm: always one display name, a WORK email only when
        /// irm.email is non-empty, up to two addresses and two phones, and only the first tax
        /// identifier. Sections with no input stay null. Example: a legal address only, phone
        /// "8005550100" and fax "0" give one address and one phone, "+1 8005550100" typed WORK.
        /// </summary>
        private Realm GetRealmFromIRealm(IRealm irm, bool create)
        {
            Realm rSave = new Realm();
            rSave.realmId = irm.realmId;
            // A one-element array even when companyDisplayName is null or empty.
            rSave.displayName = new string[1];
            rSave.displayName[0] = irm.companyDisplayName;
            if (!String.IsNullOrEmpty(irm.email))
            {
                rSave.email = new Email();
                rSave.email.address = irm.email;
                rSave.email.primary = true;
                rSave.email.type = "WORK";
            }

            int addressCount = 0;
            if (irm.LegalAddress != null)
                addressCount++;
            if (irm.CompanyAddress != null)
                addressCount++;

            // With no address the address array stays null; legal only gives length 1; company
            // only gives length 2 with slot 0 an Address whose fields all stay unset.
            if (addressCount > 0)
            {
                // Slot 0 is always allocated here, and with CompanyAddress set the array holds
                // two slots, so slot 1 below is in range.
                rSave.address = new Address[irm.CompanyAddress != null ? 2 : addressCount];
                rSave.address[0] = new Address();
            }

            // Fills the slot 0 Address created above; only address1 and address2 are trimmed, the
            // rest are copied as given.
            if (irm.LegalAddress != null)
            {
                rSave.address[0].type = "WORK";
                rSave.address[0].address1 = irm.LegalAddress.address1 == null ? null : irm.LegalAddress.address1.Trim();
                rSave.address[0].address2 = irm.LegalAddress.address2 == null ? null : irm.LegalAddress.address2.Trim();
                rSave.address[0].cityOrLocality = irm.LegalAddress.city;
                rSave.address[0].stateOrProvince = irm.LegalAddress.state;
                rSave.address[0].country = irm.LegalAddress.country;
                rSave.address[0].postalCode = irm.LegalAddress.Zip;
                rSave.address[0].id = irm.LegalAddressID;
            }

            if (irm.CompanyAddress != null)
            {
                rSave.address[1] = new Address();
                rSave.address[1].type = "WORK";
                rSave.address[1].address1 = irm.CompanyAddress.AddressLine1 == null ? null : irm.CompanyAddress.AddressLine1.Trim();
                rSave.address[1].address2 = irm.CompanyAddress.AddressLine2 == null ? null : irm.CompanyAddress.AddressLine2.Trim();
                string temp = irm.CompanyAddress.AddressLine3 + " " + irm.CompanyAddress.AddressLine4;
                rSave.address[1].address3 = temp.Trim();
                rSave.address[1].country = irm.CompanyAddress.Country;
                // The city, state and postal code of the second address come from LegalAddress
                // when it is present.
                rSave.address[1].cityOrLocality = irm.LegalAddress == null ? null : irm.LegalAddress.city;
                rSave.address[1].stateOrProvince = irm.LegalAddress == null ? null : irm.LegalAddress.state;
                rSave.address[1].postalCode = irm.LegalAddress == null ? null : irm.LegalAddress.Zip;
                rSave.address[1].id = irm.CompanyAddressID;
            }

            //Populate Phone Fax Secure Element

            int phoneCount = 0;
            // These stay empty unless ConvertPhoneNumber accepts the number, so emptiness below
            // tells whether a number was counted.
            string workNumber = string.Empty;
            string faxNumber = string.Empty;
            //Validate Phone Number
            if (!String.IsNullOrEmpty(irm.phoneNumber) && irm.phoneNumber != "0" && this.ConvertPhoneNumber(irm.phoneNumber, ref workNumber))

                phoneCount++;
            //Validate Fax Number
            if (!String.IsNullOrEmpty(irm.faxNumber) && irm.faxNumber != "0" && this.ConvertPhoneNumber(irm.faxNumber, ref faxNumber))
                phoneCount++;

            // phoneCount matches the number of non-empty results, so j stays in range; with only a
            // valid fax, the FAX entry lands at index 0.
            if (phoneCount > 0)
            {
                int j = 0;
                rSave.phone = new Phone[phoneCount];
                if (!string.IsNullOrEmpty(workNumber))
                {
                    rSave.phone[j] = new Phone();
                    rSave.phone[j].phoneNumber = workNumber;
                    rSave.phone[j].type = "WORK";
                    rSave.phone[j].id = irm.PhoneID;
                    j++;
                }
                if (!string.IsNullOrEmpty(faxNumber))
                {
                    rSave.phone[j] = new Phone();
                    rSave.phone[j].phoneNumber = faxNumber;
                    rSave.phone[j].type = "FAX";
                    rSave.phone[j].id = irm.FaxID;
                }

            }

            // A null or empty irm.taxIdentifier leaves the tax section null; elements after the
            // first are dropped.
            if (irm.taxIdentifier != null && irm.taxIdentifier.Length > 0)
            {
                rSave.taxIdentifier = new Realm._taxIdentifier[1];
                rSave.taxIdentifier[0] = new Realm._taxIdentifier();
                rSave.taxIdentifier[0].taxIdentifierId = irm.taxIdentifier[0].taxIdentifierId;
                rSave.taxIdentifier[0].taxRegion = irm.taxIdentifier[0].taxRegion;
                rSave.taxIdentifier[0].taxIdentifierType = irm.taxIdentifier[0].taxIdentifierType;
                rSave.taxIdentifier[0].taxIdentifierValue = irm.taxIdentifier[0].taxIdentifierValue;

            }


            return rSave;
        }

        /// <summary>
        /// Returns true with "+1 " and ten digits in the out value, otherwise false with an empty
        /// string. Longer input loses spaces, dashes and commas, then keeps its last ten characters
        /// only if the prefix is empty, 1, +1, 001 or 01. Example: "+1 555-123-4567" strips to
        /// "+15551234567", prefix "+1", result "+1 5551234567"; "(555) 123-4567" keeps its
        /// parentheses, gets prefix "(5" and is rejected. phoneNumber must not be null.
        /// </summary>
        private bool ConvertPhoneNumber(string phoneNumber, ref string convertedPhoneNumber)
        {
            bool blReturn = false;

            if (phoneNumber.Length > 10)
            {
                phoneNumber = phoneNumber.Replace(" ", "");
                phoneNumber = phoneNumber.Replace("-", "");
                phoneNumber = phoneNumber.Replace(",", "");
                // Math.Max covers input that stripping shortens to ten or fewer: "555 123 456"
                // becomes nine digits with an empty prefix, passes here and fails the length check
                // below.
                string phoneTrail = phoneNumber.Substring(Math.Max(0, phoneNumber.Length - 10));
                string countryCode = phoneNumber.Substring(0, Math.Max(0, phoneNumber.Length - 10));
                if (string.IsNullOrEmpty(countryCode) || countryCode == "1" || countryCode == "+1" || countryCode == "001" || countryCode == "01")
                {
                    phoneNumber = phoneTrail;
                }
                else
                {
                    phoneNumber = string.Empty;
                }
            }

            // The pattern is anchored only at the start, but the exact length of 10 makes the
            // match cover the whole string.
            string pattern = @"^\d{10}";
            convertedPhoneNumber = string.Empty;
            if (phoneNumber.Length == 10 && System.Text.RegularExpressions.Regex.IsMatch(phoneNumber, pattern))
            {
                convertedPhoneNumber = "+1 " + phoneNumber;
                blReturn = true;
            }

            return blReturn;
        }


        /// <summary>
        /// Returns null without a call when realmId is null, empty or "0", or when the unit returns
        /// null; otherwise returns the same keys as CreateRealm except RealmId.
        /// </summary>
        public IDictionary<string, string> UpdateRealm(IRealm irm)
        {
            Realm rSave = null;
            IDictionary<string, string> dicRealmInfo = null;
            try
            {
                if (!String.IsNullOrEmpty(irm.realmId) && irm.realmId != "0")
                {
                    Realm rUpdate = GetRealmFromIRealm(irm, false);
                    rSave = ixroRelUnit.UpdateRealm(rUpdate);
                    if (rSave != null)
                    {
                        dicRealmInfo = new Dictionary<string, string>();
                        // Phones are keyed by their returned type, not position, so a fax-only
                        // realm yields FaxID from index 0; other types add nothing, and two phones
                        // of one type make Add throw ArgumentException, which is not caught here.
                        if (rSave.phone != null && rSave.phone.Length > 0)
                        {
                            string phoneId = rSave.phone[0].id;
                            if (rSave.phone[0].type == "WORK")
                            {
                                dicRealmInfo.Add("PhoneID", phoneId);
                            }
                            else if (rSave.phone[0].type == "FAX")
                            {
                                dicRealmInfo.Add("FaxID", phoneId);
                            }
                        }
                        if (rSave.phone != null && rSave.phone.Length > 1)
                        {
                            string phoneId = rSave.phone[1].id;
                            if (rSave.phone[1].type == "WORK")
                            {
                                dicRealmInfo.Add("PhoneID", phoneId);
                            }
                            else if (rSave.phone[1].type == "FAX")
                            {
                                dicRealmInfo.Add("FaxID", phoneId);
                            }
                        }

                        // Addresses are keyed by position: index 0 as LegalAddressID and index 1
                        // as CompanyAddressID, the order GetRealmFromIRealm builds.
                        if (rSave.address != null && rSave.address.Length > 0)
                        {
                            string legalAddressId = rSave.address[0].id;
                            dicRealmInfo.Add("LegalAddressID", legalAddressId);
                        }

                        if (rSave.address != null && rSave.address.Length > 1)
                        {
                            string companyAddressId = rSave.address[1].id;
                            dicRealmInfo.Add("CompanyAddressID", companyAddressId);
                        }

                        // The tax ID is recorded only when it is longer than one character, and
                        // only element 0 is checked; an empty array is skipped.
                        if (rSave.taxIdentifier != null && rSave.taxIdentifier.Length > 0 && rSave.taxIdentifier[0].taxIdentifierId.Length > 1)
                        {
                            string taxIdentifierId = rSave.taxIdentifier[0].taxIdentifierId;
                            dicRealmInfo.Add("TaxIdentifierId", taxIdentifierId);
                        }
                    }
                }
            }
            catch (IxroRelException e)
            {
                // Keeps the status code and description; other exception types propagate
                // unchanged.
                throw new DRATETIAIntegratorException(e.StatusCode, e.StatusDescription);
            }

            return dicRealmInfo;
        }

        /// <summary>
        /// A null or empty realmId skips the service call and the IRealm is built from a null
        /// Realm; service errors are wrapped as in UpdateRealm.
        /// </summary>
        public IRealm ReadRealmInfo(string realmId)
        {
            IRealm irm = null;

            try
            {


                Realm r = null;
                if (!String.IsNullOrEmpty(realmId))
                    r = ixroRelUnit.GetRealmInfo(realmId);

                irm = new IRealm(r);
            }
            catch (IxroRelException e)
            {
                throw new DRATETIAIntegratorException(e.StatusCode, e.StatusDescription);
            }
            return irm;
        }

        /// <summary>
        /// Returns the response grantId, or an empty string when the unit returns null; exceptions
        /// are not caught here.
        /// </summary>
        public string CreateGrant(Grant gs)
        {
            string strGrantId = string.Empty;
            Grant grantResponse = ixroRelUnit.CreateGrant(gs);
            if (grantResponse != null)
            {
                strGrantId = grantResponse.grantId;
            }

            return strGrantId;
        }

        public GrantList LookUpGrants(string offeringId, string realmId)
        {
            return ixroRelUnit.LookUpGrants(offeringId, realmId);
        }

        public GrantListForGrant LookUpGrant(string offeringId, string realmId)
        {
            return ixroRelUnit.LookUpGrant(offeringId, realmId);
        }

        /// <summary>
        /// Discards the Grant the unit returns; UpdateGrantDetailsForOffering makes the same call
        /// and returns it.
        /// </summary>
        public void UpdateGrant(Grant gs)
        {
            ixroRelUnit.UpdateGrant(gs);
        }

        public Grant UpdateGrantDetailsForOffering(Grant gs)
        {
            return ixroRelUnit.UpdateGrant(gs);
        }

        /// <summary>
        /// Unlike UpdateRealm, calls the service without checking realmId and without catching
        /// IxroRelException, and returns null only when the unit returns null.
        /// </summary>
        public IDictionary<string, string> CreateRealm(IRealm irm)
        {

            Realm rSave = GetRealmFromIRealm(irm, true);

            Realm rRealm = null;

            rRealm = ixroRelUnit.CreateRealm(rSave);

            IDictionary<string, string> dicRealmInfo = null;
            if (rRealm != null)
            {
                dicRealmInfo = new Dictionary<string, string>();
                // RealmId is added first; the phone, address and tax keys that follow use the same
                // rules as UpdateRealm.
                dicRealmInfo.Add("RealmId", rRealm.realmId);
                if (rRealm.phone != null && rRealm.phone.Length > 0)
                {
                    string phoneId = rRealm.phone[0].id;
                    if (rRealm.phone[0].type == "WORK")
                    {
                        dicRealmInfo.Add("PhoneID", phoneId);
                    }
                    else if (rRealm.phone[0].type == "FAX")
                    {
                        dicRealmInfo.Add("FaxID", phoneId);
                    }
                }
                if (rRealm.phone != null && rRealm.phone.Length > 1)
                {
                    string phoneId = rRealm.phone[1].id;
                    if (rRealm.phone[1].type == "WORK")
                    {
                        dicRealmInfo.Add("PhoneID", phoneId);
                    }
                    else if (rRealm.phone[1].type == "FAX")
                    {
                        dicRealmInfo.Add("FaxID", phoneId);
                    }
                }

                if (rRealm.address != null && rRealm.address.Length > 0)
                {
                    string legalAddressId = rRealm.address[0].id;
                    dicRealmInfo.Add("LegalAddressID", legalAddressId);
                }

                if (rRealm.address != null && rRealm.address.Length > 1)
                {
                    string companyAddressId = rRealm.address[1].id;
                    dicRealmInfo.Add("CompanyAddressID", companyAddressId);
                }

                if (rRealm.taxIdentifier != null && rRealm.taxIdentifier.Length > 0 && rRealm.taxIdentifier[0].taxIdentifierId.Length > 1)
                {
                    string taxIdentifierId = rRealm.taxIdentifier[0].taxIdentifierId;
                    dicRealmInfo.Add("TaxIdentifierId", taxIdentifierId);
                }
            }
            return dicRealmInfo;
        }

        /// <summary>
        /// Service errors reach the caller as DRATETIAIntegratorException with the original status
        /// code and description.
        /// </summary>
        public User GetUserInfo()
        {
            User lUser = null;

            try
            {
                lUser = ixroRelUnit.GetUserInfo();


            }
            catch (IxroRelException e)
            {
                throw new DRATETIAIntegratorException(e.StatusCode, e.StatusDescription);
            }
            return lUser;
        }

        /// <summary>
        /// The four filters go to the unit unchanged; errors are wrapped as in GetUserInfo.
        /// </summary>
        public RealmsList GetRealmsList(string realm_type, string business_role, string product_id, string product_field_filter)
        {
            RealmsList lRealmsList = null;

            try
            {
                lRealmsList = ixroRelUnit.GetRealmsList(realm_type, business_role, product_id, product_field_filter);


            }
            catch (IxroRelException e)
            {
                throw new DRATETIAIntegratorException(e.StatusCode, e.StatusDescription);
            }
            return lRealmsList;
        }

        /// <summary>
        /// Returns an empty string on success and the IxroRelException status description on
        /// failure, so callers test the string instead of catching; other exceptions propagate.
        /// </summary>
        public string UpdateUser(User usr, string password)
        {
            string updateUserStatus = string.Empty;

            try
            {
                ixroRelUnit.UpdateUserInfo(usr, password);
            }
            catch (IxroRelException e)
            {
                updateUserStatus = e.StatusDescription;
            }

            return updateUserStatus;
        }

        /// <summary>
        /// Unlike GetUserInfo, IxroRelException reaches the caller as is, not as
        /// DRATETIAIntegratorException.
        /// </summary>
        public PersonaList GetPersonas(string realmId, string intuit_tid = null)
        {
            PersonaList pList = null;

            try
            {
                pList = ixroRelUnit.GetPersonas(realmId, intuit_tid);
            }
            catch (IxroRelException e)
            {
                throw e;
            }
            return pList;
        }

        public Realm GetOfferingRoleList(string realmId, string authId)
        {
            Realm list = null;
            try
            {

                // Passes a call depth of 0, as GetPersona does.
                list = ixroRelUnit.GetUserOfferingRoleList(realmId, authId, (short)0);
            }
            catch (IxroRelException e)
            {
                throw e;
            }
            return list;
        }

        public Persona GetPersona(string realmId, string authID, string intuit_tid = null)
        {
            Persona persona = null;

            try
            {
                short callDepth = 0;
                persona = ixroRelUnit.GetPersona(realmId, authID, callDepth, intuit_tid);
            }
            catch (IxroRelException e)
            {
                throw e;
            }
            return persona;
        }

        /// <summary>
        /// Any exception, not only IxroRelException, is swallowed, so an empty string is the only
        /// sign of failure.
        /// </summary>
        public string CreateAppGrant(string realmId, string offeringId, string versionNum, string relNum, string flavor, string featureSetCode, string appId, string appName)
        {
            string grantId = string.Empty;
            try
            {

                grantId = ixroRelUnit.CreateAppGrant(realmId, offeringId, versionNum, relNum, flavor, featureSetCode, appId, appName);
            }
            catch (Exception)
            {
            }

            return grantId;
        }

        /// <summary>
        /// Errors are traced and reported as false, so false means either no match or a failed
        /// lookup.
        /// </summary>
        public bool CheckForOfferingIdInRealms(string authId, string realmIdFilter, string offeringIdFilter, string grantStatusFilter)
        {
            bool match = false;
            try
            {
                match = ixroRelUnit.CheckForOfferingIdInListOfRealms(authId, realmIdFilter, offeringIdFilter, grantStatusFilter, (short)0);
            }
            catch (IxroRelException e)
            {
                TraceMessage.Error("IxroRel::CheckForOfferingIdInRealms IxroRel Exception with Status Code " + e.StatusCode.ToString() + " and Status Description" + e.StatusDescription);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("IxroRel::CheckForOfferingIdInRealms DRATETIA Exception occured and details are: " + ex.Message);
            }
            return match;
        }
    }
}
