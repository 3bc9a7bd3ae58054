/*
 * Builds an all-empty realm-grants object and flattens a dynamic object of that shape into one
 * GrantListForGrant. getRealmGrants stores its result in the static field grants before returning
 * it. RealmGrantsToGrantList walks each realm entry and each of its grants, copying selected
 * fields into IxroRel Grant objects; null input or any exception yields null.
 */
using System;
using System.Collections.Generic;
using IxroRel;
using ManagedCommon.Utils.Tracing;

namespace IDLMWrapper.ResponseMapper
{
    using Grant = IxroRel.Grant;

    public class RealmGrants
    {
        /// <summary>
        /// Static, so it is shared by all callers and replaced on every getRealmGrants call.
        /// </summary>
        private static object grants = null;
        private static object realmGrants;

        /// <summary>
        /// Each call builds a new nested anonymous object: one realm entry holding one grant, whose
        /// fields, including its single reason/detail pair, are all empty strings.
        /// </summary>
        public static object getRealmGrants()
        {
            grants = new
            {
                realmGrants = new[]
                {
                    new
                    {
                        realmId = string.Empty,
                        grant = new[]
                        {
                            new
                            {
                                grantId = string.Empty,
                                realmId = string.Empty,
                                grantType = string.Empty,
                                offeringId = string.Empty,
                                status = string.Empty,
                                versionNumber = string.Empty,
                                releaseNumber = string.Empty,
                                flavor = string.Empty,
                                licenseNumber = string.Empty,
                                realmGrantList = new [] { new { reason = string.Empty, detail = string.Empty} }
                            }
                        }
                    }
                }
            };
            return grants;
        }

        /// <summary>
        /// A realmGrants array with no entries, or entries with empty grant arrays, yields a
        /// response whose grant array is empty rather than null.
        /// </summary>
        public static GrantListForGrant RealmGrantsToGrantList(dynamic realmGrantsObj)
        {
            try
            {
                var grantListResponse = new GrantListForGrant();
                if (realmGrantsObj == null)
                {
                    // No Grants present
                    return null;
                }

                if (realmGrantsObj.realmGrants == null)
                {
                    // No Grants present
                    return null;
                }

                var realmGrants = realmGrantsObj.realmGrants;

                List<Grant> grantList = new List<Grant>();
                // The local grants shadows the static field of the same name, so the field is not
                // touched here.
                foreach (var grants in realmGrants)
                {
                    // realmId comes from each grant itself, not from the enclosing realm entry;
                    // licenseNumber and realmGrantList are not copied.
                    foreach (var grant in grants.grant)
                    {
                        var grantObj = new Grant();
                        grantObj.grantId = grant.grantId;
                        grantObj.realmId = grant.realmId;
                        grantObj.grantType = grant.grantType;
                        grantObj.offeringId = grant.offeringId;
                        grantObj.status = grant.status;
                        grantObj.versionNumber = grant.versionNumber;
                        grantObj.releaseNumber = grant.releaseNumber;
                        grantObj.flavor = grant.flavor;
                        grantList.Add(grantObj);
                    }
                }

                grantListResponse.grant = grantList.ToArray();
                return grantListResponse;
            }
            catch (Exception ex)
            {
                // A dynamic member that the input lacks throws during binding and ends up here, so
                // such input also returns null.
                TraceMessage.Error(
                    "Exception while parsing RealmGrantsToGrantList exception={0}" + ex.Message
                );
            }

            return null;
        }
    }
}
