/*
 * Builds placeholder profile objects and turns a dynamic profiles response into a realm list.
 * getProfile and getProfiles create anonymous objects whose fields are all empty strings, shaped
 * like the data.myProfiles.edges[].node path, and cache them in static fields. MyProfileToRealms
 * walks that path on any dynamic input. It collects one realm per organization node and returns
 * null when the path is missing or reading fails.
 */
using ManagedCommon.Utils.Tracing;
using System;
using System.Collections.Generic;

namespace IDLMWrapper.ResponseMapper
{
    public class MyProfile
    {
        private static dynamic myProfiles;

        private static dynamic profiles;
        private static dynamic profile;

        public static dynamic getProfile()
        {
            // The qualified assignment below stores this in the static field, which this local
            // shadows.
            var profile = new
            {
                accounts = string.Empty,
                accountId = string.Empty,
                profiles = new { data = new { edges = new[] { new { profilesId = string.Empty } } } },
                account = new { accountId = string.Empty, country = string.Empty, address = new { city = string.Empty, state = string.Empty } },
                accountName = string.Empty,
                accountType = string.Empty,
                operatingCompany = string.Empty
            };
            MyProfile.profile = profile;
            return profile;
        }
        public static dynamic getProfiles()
        {
            // Calling this also calls getProfile, so both static caches are overwritten.
            var tmpProfiles = new
            {
                data = new { myProfiles = new { edges = new[] { new { node = getProfile() } } } }
            };

            profiles = tmpProfiles;
            return profiles;
        }

        public static IxroRel.RealmList MyProfileToRealms(dynamic profile)
        {
            IxroRel.RealmList realmList = new IxroRel.RealmList();
            try
            {
                if (profile == null) {
                    return null;
                }
                if (profile.data == null || profile.data.myProfiles == null)
                {
                    return null;
                }
                dynamic edges = profile.data.myProfiles.edges;
                List <IxroRel.Realm> realmsList = new List<IxroRel.Realm>();
                // A null edges value or a member missing from a node makes the dynamic binder
                // throw, and the catch then returns null. For example, the getProfiles template
                // has a non-null account but an empty accountType, so it is skipped and the result
                // holds an empty realm array.
                foreach (dynamic edge in edges)
                {
                    dynamic node = edge.node;
                    dynamic account = node.account;
                    // The type is read from node.accountType and the realm id from node.accountId,
                    // both on the node itself; nodes without an account are skipped.
                    if (account != null && node.accountType == "ORGANIZATION")
                    {
                        IxroRel.Realm realm = new IxroRel.Realm
                        {
                            realmId = node.accountId
                        };
                        realmsList.Add(realm);
                    }
                }
                // When no node matches, the result is still a RealmList holding an empty array,
                // not null.
                realmList.realm = realmsList.ToArray();
                return realmList;
            }
            catch (Exception ex)
            {
                // Failures are only traced, so callers get the same null as for absent data.
                TraceMessage.Error("Exception while parsing MyProfilesToRealms exception={0}" + ex.Message);
            }
            return null;
        }


    }
    }
