/*
 * Creates and updates company accounts over HTTP by posting JSON bodies that pair a query text
 * from Resources with a variables object. CreateCompanyAccount sets an auth header, posts the body
 * from buildRequest and puts the returned account id into a new Realm. UpdateCompanyAccount uses a
 * realm-specific header and a body from BuildDynamicUpdateAccountQuery, whose helpers split the
 * realm's tax ids, addresses and phones into entries to add (no id) and entries to update (with
 * id). Both public methods block on the HTTP call, log failures and return null rather than
 * letting exceptions escape.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Net;
using System.Net.Http;
using IxroRel.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ManagedCommon.Utils.Tracing;

namespace IxroRel.IDLM.Account
{
    /// <summary>
    /// Uses httpClient, userId and the header initializers, none of which are declared in this
    /// class; only the two public methods send requests, and the private methods only shape request
    /// bodies.
    /// </summary>
    public class AccountMutation : RequestStrategy
    {
        /// <summary>
        /// Static, so every instance shares it; AddEmail overwrites it on each call with the same
        /// array it returns.
        /// </summary>
        public static dynamic emailsToAdd;

        /// <summary>
        /// Overwritten by each AddGovernmentId call, so it only holds the last tax identifier
        /// built; callers use the return value instead.
        /// </summary>
        public static dynamic governmentId;

        /// <summary>
        /// Overwritten by each AddPostalAddress call and holds only the last address built.
        /// </summary>
        public static dynamic postalAddress;

        /// <summary>
        /// Written by both GetFaxNumber and GetPhoneNumber, so it holds whichever number was built
        /// last.
        /// </summary>
        public static dynamic phoneNumber;

        /// <summary>
        /// Returns a Realm with the given name and email and the new account id, or null when the
        /// header can't be set, the status isn't 200, or an exception is thrown. A 200 response
        /// whose body lacks the nested businessAccountInfo still yields a Realm, but with realmId
        /// as an empty string, so callers have to check realmId to tell that case apart.
        /// </summary>
        public Realm CreateCompanyAccount(string companyName, string email)
        {
            try
            {
                // Nothing is sent unless InitializeAuthHeader(false) succeeds.
                if (!InitializeAuthHeader(false))
                {
                    return null;
                }

                // buildRequest already returns serialized JSON, so the string goes straight into
                // the body.
                string payload = buildRequest(companyName, email);
                // No RequestUri is set, so the destination comes from how httpClient is
                // configured.
                var createCompanyPayload = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    Content = new StringContent(payload, System.Text.Encoding.UTF8, "application/json")
                };

                string intuitTid = string.Empty;
                string displayName = string.Empty;
                // .Result blocks the calling thread until the response arrives; the using block
                // disposes the response on every return inside it.
                using (HttpResponseMessage response = httpClient.SendAsync(createCompanyPayload).Result)
                {
                    // The tid is read from the sent request message and goes into the log lines
                    // below.
                    intuitTid = IDLMWrapper.Utils.Utils.GetIntuitTidFromHeader(createCompanyPayload);
                    // Only exactly 200 counts as success; any other code, including other 2xx
                    // codes, is logged and gives null.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        TraceMessage.Error($"ID20::AccountMutation::CreateCompanyAccount: Request to CreateRealm failed for intuit_tid={intuitTid}, response status code={response.StatusCode}");
                        return null;
                    }
                    string realmId = string.Empty;
                    string stringResult = response.Content.ReadAsStringAsync().Result;
                    // The template object fixes the shape the JSON is mapped onto; fields absent
                    // from the body stay null, which the checks below depend on.
                    object anonymousObject = IDLMWrapper.ResponseMapper.AccountProfile.getCreatedRealmInfo();
                    dynamic retResult = JsonConvert.DeserializeAnonymousType(stringResult, anonymousObject);

                    if (retResult != null)
                    {
                        // Each level is checked in turn, so a body without the expected data is
                        // logged in full and realmId stays empty.
                        if (retResult.data == null || retResult.data.identityDesktopSignUpBusinessAccount == null || retResult.data.identityDesktopSignUpBusinessAccount.businessAccountInfo == null)
                        {
                            TraceMessage.Error($"ID20::AccountMutation::CreateCompanyAccount: Request to CreateRealm failed for intuit_tid={intuitTid}, errorMessage={stringResult}");
                        }
                        else
                        {
                            realmId = retResult.data.identityDesktopSignUpBusinessAccount.businessAccountInfo.account.id;
                            ProxyToQB.LogMessage($"ID20::AccountMutation::CreateCompanyAccount: Realm created successfully for realmID={realmId}");
                        }
                    }

                    // Built whenever the status was 200, whether or not an id was found;
                    // displayName becomes a one-element array holding companyName.
                    Realm realm = new Realm
                    {
                        email = new Email(),
                        realmId = realmId,
                        displayName = new string[] { companyName },
                    };
                    realm.email.address = email;
                    return realm;
                }
            }
            catch (Exception ex)
            {
                string anonymousUserId = string.Empty;
                if (userId.Length > 0)
                {
                    if (userId.IndexOf('@') > 0)
                    {
                        anonymousUserId = $"{userId[0]}****{userId.Substring(userId.IndexOf('@') - 1)}";
                    }
                }

                TraceMessage.Error($"ID20::AccountMutation::CreateCompanyAccount: Request to CreateRealm failed for userId={anonymousUserId}, exception={ex.ToString()}");
            }

            // Reached only after an exception has been caught and logged.
            return null;
        }

        /// <summary>
        /// Sends the changes in rm and returns the Realm that UpdatedAccountProfileToRealm maps
        /// from the response. Returns null on header failure, a non-200 status, a body that maps to
        /// no realm, or any exception. rm needs a realmId for the header and at least one
        /// displayName, since the query builder reads displayName[0]; without one the exception is
        /// caught and null is returned.
        /// </summary>
        public Realm UpdateCompanyAccount(Realm rm)
        {
            try
            {
                // Unlike the create path, the header here is tied to the realm being updated.
                if (!InitializeUpdateRealmAuthHeader(rm.realmId))
                {
                    return null;
                }

                string payload = BuildDynamicUpdateAccountQuery(rm);
                var updateAccountPayload = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    Content = new StringContent(payload, System.Text.Encoding.UTF8, "application/json")
                };

                Realm realm = null;
                string intuitTid = string.Empty;
                string displayName = string.Empty;
                using (HttpResponseMessage response = httpClient.SendAsync(updateAccountPayload).Result)
                {
                    intuitTid = IDLMWrapper.Utils.Utils.GetIntuitTidFromHeader(updateAccountPayload);
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        TraceMessage.Error($"ID20::AccountMutation::UpdateCompanyAccountRequest: Request to UpdateRealm failed for realmID={rm.realmId}, response status code={response.StatusCode}, intuit_tid={intuitTid}");
                        return null;
                    }
                    string stringResult = response.Content.ReadAsStringAsync().Result;
                    object anonymousObject = IDLMWrapper.ResponseMapper.AccountProfile.getUpdatedAccountProfile();
                    // Same template mapping as in the create path, using the updated-profile
                    // shape.
                    dynamic resultObj = JsonConvert.DeserializeAnonymousType(stringResult, anonymousObject);
                    if (resultObj != null)
                    {
                        // update Response Map to realm
                        realm = IDLMWrapper.ResponseMapper.AccountProfile.UpdatedAccountProfileToRealm(resultObj);
                    }

                    // realm stays null both when deserialization gives null and when the mapper
                    // returns null; this case is logged at Info level and still returns null.
                    if (realm == null)
                    {
                        TraceMessage.Info($"ID20::AccountMutation::UpdateCompanyAccountRequest: Request to UpdateRealm failed for realmID={rm.realmId}, intuit_tid={intuitTid}, errorMessage={stringResult}");
                    }
                    else
                    {
                        ProxyToQB.LogMessage($"ID20::AccountMutation::UpdateCompanyAccountRequest: Update Realm succeeded for realmId={rm.realmId}");
                    }
                    return realm;
                }
            }
            catch (Exception ex)
            {
                // Unlike the create path, the realm id is logged as is, with no masking.
                TraceMessage.Error($"ID20::AccountMutation::UpdateCompanyAccountRequest: Request to UpdateRealm failed for realmID={rm.realmId}, exception={ex.ToString()}");
            }

            return null;
        }

        /// <summary>
        /// Returns the serialized JSON string, although the method is typed dynamic. The filter and
        /// person profile are JSON texts from Resources parsed into JObjects, so they serialize as
        /// nested objects rather than quoted strings. A resource that fails to parse throws here,
        /// and CreateCompanyAccount catches it.
        /// </summary>
        private dynamic buildRequest(string companyDisplayName, string companyEmailId)
        {
            JObject filter = JObject.Parse(Resources.accountFilter);
            JObject initialPersonProfile = JObject.Parse(Resources.initialPersonProfile);

            // A null or empty email sends email as null, because JsonConvert writes nulls by
            // default; otherwise it sends a one-element array with the address. businessType and
            // countryCode are fixed literals.
            var request = new
            {
                query = Resources.accountMutation,
                variables = new
                {
                    identityDesktopSignUpBusinessAccountInput = new
                    {
                        businessAccount = new
                        {
                            businessType = "QBDT"
                        },
                        countryCode = "50000003",
                        businessAccountInfo = new
                        {
                            organizationDetail = new
                            {
                                organizationDisplayName = companyDisplayName,
                                identityAccountInfo = new
                                {
                                    email = string.IsNullOrEmpty(companyEmailId) ? null : new[] { new { address = companyEmailId } }
                                }
                            }
                        },
                        person = initialPersonProfile
                    },
                    filter = filter
                }
            };
            return JsonConvert.SerializeObject(request);
        }

        /// <summary>
        /// Builds one tax identifier entry for index, which must lie within the array; if
        /// taxIdentifier is null, every field becomes an empty string.
        /// </summary>
        private object AddGovernmentId(Realm rm, int index)
        {
            governmentId = new
            {
                taxRegion = (rm.taxIdentifier != null) ? rm.taxIdentifier[index].taxRegion : "",
                taxIdentifierValue = (rm.taxIdentifier != null) ? rm.taxIdentifier[index].taxIdentifierValue : "",
                taxIdentifierType = (rm.taxIdentifier != null) ? rm.taxIdentifier[index].taxIdentifierType : ""
            };
            return governmentId;
        }

        /// <summary>
        /// Picks tax identifiers by mode: ADD takes those with an empty taxIdentifierId and wraps
        /// each as inputObject, while UPDATE takes those with an id and sends it under the key
        /// addressId beside governmentIdObject. With ids ["", "T9"], ADD gives one entry for index
        /// 0 and UPDATE gives one with addressId T9. Returns null when the array is null or nothing
        /// matches, so the field serializes as null rather than an empty list.
        /// </summary>
        private object AddUpdateGovernmentIds(Realm rm, IDLMEnums.Utils.UpdateType type)
        {
            //adding attributes to the dynamic object
            dynamic FinalGovernmentId = new ExpandoObject();
            // The list sits on an ExpandoObject, so Add and Count below are resolved at runtime.
            FinalGovernmentId.governmentIdsToSend = new List<object>();
            if (rm.taxIdentifier == null) { 
                return null;
            }
            for (int i = 0; i < rm.taxIdentifier.Length; i++)
            {
                if (string.IsNullOrEmpty(rm.taxIdentifier[i].taxIdentifierId) && type == IDLMEnums.Utils.UpdateType.ADD)
                {
                    dynamic obj = new
                    {
                        inputObject = AddGovernmentId(rm, i)
                    };
                    FinalGovernmentId.governmentIdsToSend.Add(obj);
                }
                else if (!string.IsNullOrEmpty(rm.taxIdentifier[i].taxIdentifierId) && type == IDLMEnums.Utils.UpdateType.UPDATE)
                {
                    dynamic obj = new
                    {
                        addressId = rm.taxIdentifier[i].taxIdentifierId,
                        governmentIdObject = AddGovernmentId(rm, i)
                    };
                    FinalGovernmentId.governmentIdsToSend.Add(obj);
                }
            }
            if (FinalGovernmentId.governmentIdsToSend.Count == 0)
            {
                return null;
            }
            return FinalGovernmentId.governmentIdsToSend;
        }

        /// <summary>
        /// Copies address index into two groups: the text fields, with null turned into an empty
        /// string, and type, which is passed through unchanged and may be null.
        /// </summary>
        private object AddPostalAddress(Realm rm, int index)
        {
            postalAddress = new
            {
                postalAddressInput1 = new
                {
                    address1 = rm.address[index].address1 ?? "",
                    address2 = rm.address[index].address2 ?? "",
                    address3 = rm.address[index].address3 ?? "",
                    addressee = rm.address[index].recipientName ?? "",
                    cityOrLocality = rm.address[index].cityOrLocality ?? "",
                    stateOrProvince = rm.address[index].stateOrProvince ?? "",
                    postalCode = rm.address[index].postalCode ?? "",
                    country = rm.address[index].country ?? ""
                },
                postalAddressInput2 = new
                {
                    type = rm.address[index].type
                }
            };
            return postalAddress;
        }

        /// <summary>
        /// Same ADD/UPDATE split as for tax identifiers, keyed on address id: ADD entries hold
        /// addressInput, UPDATE entries hold addressId and postalAddress. For ids [null, "A1"], ADD
        /// returns one entry and UPDATE returns one with addressId A1; the result is null when
        /// nothing matches.
        /// </summary>
        private object AddUpdateAddresses(Realm rm, IDLMEnums.Utils.UpdateType type)
        {
            //adding attributes to the dynamic object
            dynamic FinalAddress = new ExpandoObject();
            FinalAddress.addressesToSend = new List<object>();
            if (rm.address == null)
            {
                return null;
            }
            for (int i = 0; i < rm.address.Length; i++)
            {
                if (string.IsNullOrEmpty(rm.address[i].id) && type == IDLMEnums.Utils.UpdateType.ADD)
                {
                    dynamic obj = new
                    {
                        addressInput = AddPostalAddress(rm, i)
                    };
                    FinalAddress.addressesToSend.Add(obj);
                }
                else if (!string.IsNullOrEmpty(rm.address[i].id) && type == IDLMEnums.Utils.UpdateType.UPDATE)
                {
                    dynamic obj = new
                    {
                        addressId = rm.address[i].id,
                        postalAddress = AddPostalAddress(rm, i)
                    };
                    FinalAddress.addressesToSend.Add(obj);
                }
            }
            if (FinalAddress.addressesToSend.Count == 0)
            {
                return null;
            }

            return FinalAddress.addressesToSend;
        }

        /// <summary>
        /// Fax entries carry only type and number, with no phoneNumberType block.
        /// </summary>
        private object GetFaxNumber(Realm rm, int index)
        {
            phoneNumber = new
            {
                type = rm.phone[index].type,

                phoneNumber = rm.phone[index].phoneNumber
            };
            return phoneNumber;
        }

        /// <summary>
        /// Every non-fax number is tagged BUSINESS and SECONDARY, whatever its own data says.
        /// </summary>
        private object GetPhoneNumber(Realm rm, int index)
        {
            phoneNumber = new
            {
                type = rm.phone[index].type,

                phoneNumber = rm.phone[index].phoneNumber,
                phoneNumberType = new
                {
                    businessOrPersonalOrMobile = "BUSINESS",
                    primaryOrSecondary = "SECONDARY"
                }
            };
            return phoneNumber;
        }

        private object AddphoneNumber(Realm rm, int index)
        {
            // Case-sensitive match: only the exact text FAX selects the fax shape, and any other
            // type, including null, goes to GetPhoneNumber.
            if (rm.phone[index].type == "FAX")
            {
                return GetFaxNumber(rm, index);
            }
            else
            {
                return GetPhoneNumber(rm, index);
            }
        }

        /// <summary>
        /// Splits on phone id: ADD wraps new numbers as phoneNumberInput, and UPDATE sends
        /// phoneNumberId with phoneInput. Returns null when phone is null or no number fits the
        /// mode.
        /// </summary>
        private object AddUpdatePhoneNumbers(Realm rm, IDLMEnums.Utils.UpdateType type)
        {
            //adding attributes to the dynamic object
            dynamic PhoneNumbers = new ExpandoObject();
            PhoneNumbers.phoneNumbersToSend = new List<object>();
            if (rm.phone == null)
            {
                return null;
            }
            for (int i = 0; i < rm.phone.Length; i++)
            {
                if (string.IsNullOrEmpty(rm.phone[i].id) && type == IDLMEnums.Utils.UpdateType.ADD)
                {
                    dynamic obj = new
                    {
                        phoneNumberInput = AddphoneNumber(rm, i)
                    };
                    PhoneNumbers.phoneNumbersToSend.Add(obj);
                }
                else if (!string.IsNullOrEmpty(rm.phone[i].id) && type == IDLMEnums.Utils.UpdateType.UPDATE)
                {
                    dynamic obj = new
                    {
                        phoneNumberId = rm.phone[i].id,
                        phoneInput = AddphoneNumber(rm, i)
                    };
                    PhoneNumbers.phoneNumbersToSend.Add(obj);
                }
            }
            if (PhoneNumbers.phoneNumbersToSend.Count == 0)
            {
                return null;
            }

            return PhoneNumbers.phoneNumbersToSend;
        }

        /// <summary>
        /// Has no update form: the realm's email is always sent as an add entry, and null is
        /// returned when rm has no email.
        /// </summary>
        private object AddEmail(Realm rm)
        {
            if (rm.email == null)
            {
                return null;
            }
            // A one-element array whose entry holds emailAddress and a nested type object.
            emailsToAdd = new[] { new { emailInput = new {
                    emailAddress = rm.email != null ? rm.email.address : "",
                    type = new
                    {
                        type = rm.email != null ? rm.email.type : ""
                    }
                }
            }
        };
            return emailsToAdd;
        }

        /// <summary>
        /// Returns the serialized JSON string. realmId fills both identityTargetProfileID and
        /// accountIdentifier, and only displayName[0] is sent. Each helper runs once for ADD and
        /// once for UPDATE, so every array is walked twice, and any field whose helper returns null
        /// serializes as JSON null.
        /// </summary>
        private dynamic BuildDynamicUpdateAccountQuery(Realm rm)
        {
            var updateAccount = new
            {
                query = Resources.updateAccountMutation,
                variables = new
                {
                    updateIdentityTargetDetailsInput = new
                    {
                        identityTargetProfileID = rm.realmId,
                        accountIdentifier = rm.realmId,
                        organization = new
                        {
                            organizationDisplayName = rm.displayName[0],

                            // taxIdentifierObject to add
                            addTaxIdentifier = AddUpdateGovernmentIds(rm,IDLMEnums.Utils.UpdateType.ADD),

                            // taxIdentifierObject to update
                            updateTaxIdentifiers = AddUpdateGovernmentIds(rm,IDLMEnums.Utils.UpdateType.UPDATE),
                            changedPersonInfo = new
                            {
                                addPostalAddresses = AddUpdateAddresses(rm, IDLMEnums.Utils.UpdateType.ADD),
                                updatePostalAddresses = AddUpdateAddresses(rm, IDLMEnums.Utils.UpdateType.UPDATE),
                                addPhoneNumbers = AddUpdatePhoneNumbers(rm, IDLMEnums.Utils.UpdateType.ADD),
                                updatePhoneNumbers = AddUpdatePhoneNumbers(rm, IDLMEnums.Utils.UpdateType.UPDATE),
                                addEmail = AddEmail(rm)
                            }
                        }
                    }
                }
            };
            // Default settings keep the null fields, so the request always carries every key.
            return JsonConvert.SerializeObject(updateAccount);

        }
    }
}
