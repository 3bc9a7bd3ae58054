/*
 * Reads a dynamic profile-search response, nested as data.profileSearch.edges[].node.account, into
 * realm information. GetProfileSearchShape returns an anonymous object whose nesting matches the
 * paths the two readers walk. ProfileSearchToRealmList collects the ids of organization accounts
 * into a RealmList. DoesRealmHaveOfferingGrants checks whether one realm holds an active grant for
 * any of the requested offerings. Both readers take a realm id from accountProfile.accountId first
 * and fall back to account.id. Both trace any exception and answer null or false, and no state is
 * kept between calls.
 */
using System;
using System.Collections.Generic;
using IxroRel;
using ManagedCommon.Utils.Tracing;

namespace IDLMWrapper.ResponseMapper
{
    public static class ProfileSearchMapper
    {
        /// <summary>
        /// Uses empty strings and one-element arrays as placeholders. Its property names match the
        /// paths read below, so renaming a field on one side means changing the other. pageInfo is
        /// not read anywhere in this class.
        /// </summary>
        public static object GetProfileSearchShape()
        {
            return new
            {
                data = new
                {
                    profileSearch = new
                    {
                        edges = new[]
                        {
                            new
                            {
                                node = new
                                {
                                    id = string.Empty,
                                    account = new
                                    {
                                        id = string.Empty,
                                        accountProfile = new
                                        {
                                            accountId = string.Empty,
                                            profileType = string.Empty
                                        },
                                        entitlementGrants = new[]
                                        {
                                            new
                                            {
                                                status = string.Empty,
                                                entitlementGrantProductOffering = new
                                                {
                                                    offeringId = string.Empty
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        },
                        pageInfo = new
                        {
                            endCursor = (string)null,
                            hasNextPage = false
                        }
                    }
                }
            };
        }

        /// <summary>
        /// Returns null when edges is missing or when the walk throws. Returns an empty realm array
        /// when edges exist but none qualify, so callers can tell missing data from having no
        /// organizations.
        /// </summary>
        public static RealmList ProfileSearchToRealmList(dynamic response)
        {
            if (response?.data?.profileSearch?.edges == null)
            {
                return null;
            }

            try
            {
                var realmList = new RealmList();
                var realms = new System.Collections.Generic.List<Realm>();

                foreach (var edge in response.data.profileSearch.edges)
                {
                    var account = edge?.node?.account;
                    if (account == null)
                    {
                        continue;
                    }

                    string profileType = account.accountProfile?.profileType?.ToString();
                    // Only ORGANIZATION profiles become realms, compared case-insensitively. A
                    // missing profileType gives null, which fails the comparison and skips the
                    // account.
                    if (!string.Equals(profileType, "ORGANIZATION", StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    // Example: accountId "A1" with id "B2" gives "A1". A null accountId gives
                    // "B2". If both are null the result is the empty string, and the check below
                    // drops it.
                    string realmId = account.accountProfile?.accountId?.ToString() ?? account.id?.ToString() ?? string.Empty;

                    if (!string.IsNullOrEmpty(realmId))
                    {
                        realms.Add(new Realm { realmId = realmId });
                    }
                }

                realmList.realm = realms.ToArray();
                return realmList;
            }
            catch (Exception e)
            {
                // The trace keeps only the exception message; the caller just sees null.
                TraceMessage.Error("ProfileSearchMapper::ProfileSearchToRealmList exception=" + e.Message);
                return null;
            }
        }

        public static bool DoesRealmHaveOfferingGrants(
            dynamic response,
            string realmId,
            string[] offeringIds)
        {
            // Missing input yields false rather than an exception, and an empty offering list
            // could never match anyway.
            if ((response?.data?.profileSearch?.edges == null)
                || string.IsNullOrEmpty(realmId)
                || (offeringIds == null)
                || (offeringIds.Length == 0))
            {
                return false;
            }

            try
            {
                // Blank ids are dropped so they cannot match, and the set ignores case, so "Pro"
                // and "PRO" count as one offering.
                var expectedOfferingIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (string offeringId in offeringIds)
                {
                    if (!string.IsNullOrWhiteSpace(offeringId))
                    {
                        expectedOfferingIds.Add(offeringId);
                    }
                }

                foreach (var edge in response.data.profileSearch.edges)
                {
                    var account = edge?.node?.account;
                    if (account == null)
                    {
                        continue;
                    }

                    // Uses the same id rule as ProfileSearchToRealmList but without the
                    // ORGANIZATION filter, so an account of any profile type can match here.
                    string currentRealmId = account.accountProfile?.accountId?.ToString() ?? account.id?.ToString();

                    if (string.IsNullOrEmpty(currentRealmId)
                        || !string.Equals(currentRealmId, realmId, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    var entitlementGrants = account.entitlementGrants;
                    if (entitlementGrants == null)
                    {
                        continue;
                    }

                    foreach (var grant in entitlementGrants)
                    {
                        string grantStatus = grant?.status?.ToString();
                        // Only ACTIVE grants count. For example, an "expired" grant for an
                        // expected offering is skipped.
                        if (!string.Equals(grantStatus, "ACTIVE", StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        string grantOfferingId = grant?.entitlementGrantProductOffering?.offeringId?.ToString();
                        if (!string.IsNullOrEmpty(grantOfferingId)
                            && expectedOfferingIds.Contains(grantOfferingId))
                        {
                            // Stops at the first match, so later grants and edges are not
                            // examined.
                            return true;
                        }
                    }
                }

                // Reached when no account carries the realm id, or none of its active grants names
                // an expected offering.
                return false;
            }
            catch (Exception e)
            {
                TraceMessage.Error("ProfileSearchMapper::DoesRealmHaveOfferingGrants exception=" + e.Message);
                // A failure during the walk reads the same as a genuine "no grant" to the caller.
                return false;
            }
        }
    }
}
