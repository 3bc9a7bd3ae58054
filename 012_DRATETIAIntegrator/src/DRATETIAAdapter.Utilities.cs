/*
 * Converts the local company record (IRealm) into the service's Realm shape, and turns a returned
 * Realm back into a flat dictionary of ids. GetRealmFromIRealm normalises phone numbers through
 * ConvertPhoneNumber and country names through getCountryCode, and lays entries out by position:
 * legal address first, company address second, phone before fax. ConvertRealmToDictionary reads
 * the service's answer back by those same positions and types, collecting the assigned ids under
 * IDLMConstants keys for ECONEDWrapper to store.
 */
using System;
using System.Collections.Generic;
using System.Runtime;
using System.Text.RegularExpressions;
using IxroRel;
using Realm = IxroRel.Realm;
using Phone = IxroRel.Phone;
using ManagedCommon.Utils.Tracing;

namespace DRATETIAIntegrator
{
    class IDLMUtils
    {
        /// <summary>
        /// Returns null for a null realm; otherwise the dictionary always holds RealmId, and every
        /// other id is added only when its entry is present.
        /// </summary>
        public static IDictionary<String, String> ConvertRealmToDictionary(Realm returnRm)
        {
            IDictionary<String, String> dict = null;

            if (returnRm == null)
                return null;

            dict = new Dictionary<String, String>()
            {
                {IDLMConstants.REALMID, returnRm.realmId}
            };

            // Only the first two phone entries are inspected, each classified by type: OTHER or
            // UNKNOWN becomes the phone id, FAX the fax id, and any other type is ignored.
            // Example: entries [OTHER id A, FAX id B] give PhoneID=A and FaxID=B.
            if(returnRm.phone != null && returnRm.phone.Length != 0)
            {
                String pid = returnRm.phone[0].id;
                /* START: Temporary fix due to migration service not supporting LandLine yet */
                if (returnRm.phone[0].type == IDLMConstants.OTHER ||
                    returnRm.phone[0].type == IDLMConstants.UNKNOWN)
                {
                    dict.Add(IDLMConstants.PHONE_ID, pid);
                }
                /* END: Temporary fix due to migration service not supporting LandLine yet */
                else if(returnRm.phone[0].type == IDLMConstants.FAX)
                {
                    dict.Add(IDLMConstants.FAX_ID, pid);
                }
            }

            if (returnRm.phone != null && returnRm.phone.Length > 1)
            {
                String pid = returnRm.phone[1].id;

                /* START: Temporary fix due to migration service not supporting LandLine yet */
                if (returnRm.phone[1].type == IDLMConstants.OTHER ||
                    returnRm.phone[1].type == IDLMConstants.UNKNOWN)
                {
                    dict.Add(IDLMConstants.PHONE_ID, pid);
                }
                /* END: Temporary fix due to migration service not supporting LandLine yet */
                else if (returnRm.phone[1].type == IDLMConstants.FAX)
                {
                    dict.Add(IDLMConstants.FAX_ID, pid);
                }
            }

            // Addresses are mapped by position, matching the order GetRealmFromIRealm writes:
            // index 0 is the legal address and index 1 the company address; their types are not
            // checked.
            if (returnRm.address != null && returnRm.address.Length != 0)
            {
                String pid = returnRm.address[0].id;
                dict.Add(IDLMConstants.LEGAL_ADD_ID, pid);
            }

            if (returnRm.address != null && returnRm.address.Length > 1)
            {
                String pid = returnRm.address[1].id;
                dict.Add(IDLMConstants.COMP_ADD_ID, pid);
            }

            // An empty taxIdentifier array is skipped.
            if (returnRm.taxIdentifier != null && returnRm.taxIdentifier.Length > 0 && !String.IsNullOrEmpty(returnRm.taxIdentifier[0].taxIdentifierId))
            {
                String taxId = returnRm.taxIdentifier[0].taxIdentifierId;
                dict.Add(IDLMConstants.TAX_IDENTIFIER_ID, taxId);
            }

            return dict;
        }

        /// <summary>
        /// Exact, case-sensitive lookup from the country names used in local addresses to
        /// three-letter codes; a name outside the table, such as "us" or "United States", yields an
        /// empty string. Example: "UK" gives "GBR".
        /// </summary>
        public static String getCountryCode(String country)
        {
            String countryCode = String.Empty;

            Dictionary<string, string> CountryCode = new Dictionary<string, string>
            {
                {"US", "USA"},
                {"Australia", "AUS"},
                {"Brazil", "BRA"},
                {"Canada", "CAN"},
                {"China", "CHN"},
                {"Japan", "JPN"},
                {"Malaysia", "MYS"},
                {"Mexico", "MEX"},
                {"Singapore", "SGP"},
                {"South Korea", "KOR"},
                {"Taiwan", "TWN"},
                {"UK", "GBR"},
                {"Venezuela", "VEN"},
                {"Other", "UNKNOWN"}
            };

            if (CountryCode.ContainsKey(country))
            {
                countryCode = CountryCode[country];
            }

            return countryCode;
        }

        /// <summary>
        /// The display name is sent as a one-element array, and email is attached as the primary
        /// BUSINESS address only when it is non-empty.
        /// </summary>
        public static Realm GetRealmFromIRealm(IRealm irm, Boolean create)
        {
            Realm returnRealm = new Realm();

            returnRealm.realmId = irm.realmId;
            returnRealm.displayName = new String[1];
            returnRealm.displayName[0] = irm.companyDisplayName;

            if (!String.IsNullOrEmpty(irm.email))
            {
                returnRealm.email = new Email();
                returnRealm.email.address = irm.email;
                returnRealm.email.primary = true;
                returnRealm.email.type = IDLMConstants.BUSINESS;
            }

            /* Address section */
            int addressCount = 0;
            if (irm.LegalAddress != null)
                addressCount++;
            if (irm.CompanyAddress != null)
                addressCount++;

            // The array has two slots whenever a company address exists, so it always lands at
            // index 1; without a legal address index 0 stays a blank Address. With only a legal
            // address the array has one slot.
            if (addressCount > 0)
            {
                returnRealm.address = new Address[irm.CompanyAddress != null ? 2 : addressCount];

                returnRealm.address[0] = new Address();
            }
            if (irm.LegalAddress != null)
            {
                returnRealm.address[0].type = IDLMConstants.BUSINESS;
                returnRealm.address[0].address1 = irm.LegalAddress.address1 == null ? null : irm.LegalAddress.address1.Trim();
                returnRealm.address[0].address2 = irm.LegalAddress.address2 == null ? null : irm.LegalAddress.address2.Trim();
                returnRealm.address[0].cityOrLocality = irm.LegalAddress.city;
                returnRealm.address[0].stateOrProvince = irm.LegalAddress.state;
                returnRealm.address[0].country = getCountryCode(irm.LegalAddress.country);
                returnRealm.address[0].postalCode = irm.LegalAddress.Zip;
                returnRealm.address[0].id = irm.LegalAddressID;
            }

            if (irm.CompanyAddress != null)
            {
                returnRealm.address[1] = new Address();

                returnRealm.address[1].type = IDLMConstants.BUSINESS;
                returnRealm.address[1].address1 = irm.CompanyAddress.AddressLine1 == null ? null : irm.CompanyAddress.AddressLine1.Trim();
                returnRealm.address[1].address2 = irm.CompanyAddress.AddressLine2 == null ? null : irm.CompanyAddress.AddressLine2.Trim();
                string address3 = irm.CompanyAddress.AddressLine3 + " " + irm.CompanyAddress.AddressLine4;
                returnRealm.address[1].address3 = address3.Trim();
                returnRealm.address[1].country = getCountryCode(irm.CompanyAddress.Country);
                // Only the lines and country come from CompanyAddress; city, state and postal code
                // are taken from LegalAddress when it is present.
                returnRealm.address[1].cityOrLocality = irm.LegalAddress == null ? null : irm.LegalAddress.city;
                returnRealm.address[1].stateOrProvince = irm.LegalAddress == null ? null : irm.LegalAddress.state;
                returnRealm.address[1].postalCode = irm.LegalAddress == null ? null : irm.LegalAddress.Zip;
                returnRealm.address[1].id = irm.CompanyAddressID;
            }

            /* Phone section */
            int phoneCount = 0;
            String convertedPhoneNumber = string.Empty;
            String convertedFaxPhoneNumber = string.Empty;

            // A number counts only if it is non-empty, not "0", and converts successfully; a
            // failed conversion leaves the converted string empty, which the checks below use to
            // skip it.
            if(!String.IsNullOrEmpty(irm.phoneNumber) && irm.phoneNumber!="0" && ConvertPhoneNumber(irm.phoneNumber, ref convertedPhoneNumber))
            {
                phoneCount++;
            }

            if(!String.IsNullOrEmpty(irm.faxNumber) && irm.faxNumber!="0" && ConvertPhoneNumber(irm.faxNumber, ref convertedFaxPhoneNumber))
            {
                phoneCount++;
            }

            // The array is sized to the numbers that converted and phonei keeps it packed: a fax
            // alone sits at index 0, otherwise the phone is at 0 and the fax at 1. The phone is
            // typed OTHER, one of the types ConvertRealmToDictionary reads back as the phone id.
            if(phoneCount > 0)
            {
                int phonei = 0;
                returnRealm.phone = new Phone[phoneCount];

                if (!String.IsNullOrEmpty(convertedPhoneNumber))
                {
                    returnRealm.phone[phonei] = new Phone();

                    returnRealm.phone[phonei].phoneNumber = convertedPhoneNumber;
                    returnRealm.phone[phonei].type = IDLMConstants.OTHER;
                    returnRealm.phone[phonei].id = irm.PhoneID;

                    phonei++;
                }

                if (!String.IsNullOrEmpty(convertedFaxPhoneNumber))
                {
                    returnRealm.phone[phonei] = new Phone();

                    returnRealm.phone[phonei].phoneNumber = convertedFaxPhoneNumber;
                    returnRealm.phone[phonei].type = IDLMConstants.FAX;
                    returnRealm.phone[phonei].id = irm.FaxID;
                }

                
            }
            /* Phone section end */


            if (irm.taxIdentifier != null && irm.taxIdentifier.Length > 0)
            {
                // Only the first local tax identifier is copied, with all four of its fields, into
                // a new one-element array.
                returnRealm.taxIdentifier = new Realm._taxIdentifier[1];
                returnRealm.taxIdentifier[0] = new Realm._taxIdentifier();

                returnRealm.taxIdentifier[0].taxIdentifierId = irm.taxIdentifier[0].taxIdentifierId;
                returnRealm.taxIdentifier[0].taxRegion = irm.taxIdentifier[0].taxRegion;
                returnRealm.taxIdentifier[0].taxIdentifierType = irm.taxIdentifier[0].taxIdentifierType;
                returnRealm.taxIdentifier[0].taxIdentifierValue = irm.taxIdentifier[0].taxIdentifierValue;
            }

            return returnRealm;
        }

        /// <summary>
        /// Normalises a phone string to "+1 " followed by ten digits and reports success; the
        /// output is reset to empty first, so it stays empty on failure. phoneNumber must not be
        /// null.
        /// </summary>
        public static bool ConvertPhoneNumber(string phoneNumber, ref string convertedPhoneNumber)
        {
            bool phoneNumberFound = false;

            // Only strings longer than ten characters are cleaned: spaces, hyphens and commas are
            // removed, the last ten characters become the number and anything before them is read
            // as a country prefix. A prefix of nothing, 1, +1, 01 or 001 is accepted; any other
            // prefix empties the number so the check below fails. Example: "+1 555-123-4567"
            // strips to "+15551234567", prefix "+1", number "5551234567".
            if(phoneNumber.Length > 10)
            {
                phoneNumber = phoneNumber.Replace(" ", "");
                phoneNumber = phoneNumber.Replace("-", "");
                phoneNumber = phoneNumber.Replace(",", "");

                if (phoneNumber.Length >= 10)
                {
                    String extractedNumber = phoneNumber.Substring(phoneNumber.Length - 10);
                    String extractedCountryCode = phoneNumber.Substring(0, phoneNumber.Length - 10);
                    if (String.IsNullOrEmpty(extractedCountryCode) ||
                        extractedCountryCode == "1" ||
                        extractedCountryCode == "+1" ||
                        extractedCountryCode == "001" ||
                        extractedCountryCode == "01")
                    {
                        // country code is for United States
                        phoneNumber = extractedNumber;
                    }
                    else
                    {
                        // country code is for other country
                        phoneNumber = string.Empty;
                    }
                }
            }

            // A ten-character input skips the cleaning above, so it passes only if it already
            // consists of ten digits: "5551234567" becomes "+1 5551234567".
            string allDigit = "^\\d{10}";
            convertedPhoneNumber = string.Empty;
            if (phoneNumber.Length == 10 && Regex.IsMatch(phoneNumber, allDigit))
            {
                convertedPhoneNumber = "+1 " + phoneNumber;
                phoneNumberFound = true;
            }

            return phoneNumberFound;
        }
    }
}
