/*
 * Turns a profile-query response, read dynamically along data.account.Profiles.edges[].node, into
 * a PersonaList with one Persona per qualifying email, and also builds empty anonymous-object
 * templates of that same shape. getProfile and getProfiles store what they build in static fields
 * before returning it, so each call replaces the previous template. ProfilesToPersonas only reads
 * its argument and shares no state with the template builders.
 */
using ManagedCommon.Utils.Tracing;
using ManagedConfigEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System;
using System.Linq;
using IxroRel;
using IxroRel.IDLM.Utils;
using ROAHelper.Utils;
using Helper = IxroRel.IDLM.Utils.Helper;
namespace IDLMWrapper.ResponseMapper
{
    public class AccountProfiles
    {
        /// <summary>
        /// profile and profiles hold the most recent template from getProfile and getProfiles, and
        /// each call overwrites them.
        /// </summary>
        private static dynamic profiles, profile, account;
        public static dynamic getProfile()
        {
            // Strings start empty and verified starts false, covering every member that
            // ProfilesToPersonas reads from a node.
            profile = new
            {
                personInfo = new
                {
                    contactInfo = new
                    {
                        emails = new[]
                        {
                            new
                            {
                                email = string.Empty,
                                variation = new
                                {
                                    ordinal = string.Empty
                                },
                                verified = false
                            }
                        }
                    }
                },
                id = string.Empty,
                metadata = new
                {
                    legacyAuthId = string.Empty
                },
                accountId = string.Empty,
                profileStatus = string.Empty,
                displayName = string.Empty
            };

            return profile;
        }
        /// <summary>
        /// Nests a single edge whose node is a fresh getProfile() template. Passed to
        /// ProfilesToPersonas, it yields null, because its empty profileStatus never equals
        /// "ACTIVE".
        /// </summary>
        public static dynamic getProfiles()
        {
            profiles = new
            {
                data = new
                {
                    account = new
                    {
                        Profiles = new
                        {
                            edges = new[]
                            {
                                new
                                {
                                    node = getProfile()
                                }
                            }
                        }
                    }
                }
            };

            return profiles;
        }
        /// <summary>
        /// Returns null in three cases: a level of the path is unhealthy, no email qualifies, or an
        /// exception is thrown. It never returns an empty PersonaList.
        /// </summary>
        public static PersonaList ProfilesToPersonas(dynamic profile, bool isOrdinalCheckRequired = true)
        {
            PersonaList personaList = null;
            try
            {
                // The checks run from the outermost level inward, so each member is read only
                // after its parent has passed IsHealthy.
                if (!Helper.IsHealthy(profile, "ProfilesToPersonas", "Profile object is invalid")) 
                    return personaList;

                dynamic data = profile.data;
                if (!Helper.IsHealthy(data, "ProfilesToPersonas", "Profile.Data is invalid")) return personaList;

                dynamic account = data.account;
                if (!Helper.IsHealthy(account, "ProfilesToPersonas", "Profile.Data.account is invalid")) return personaList;

                if (!Helper.IsHealthy(account.Profiles, "ProfilesToPersonas", "Profile.Data.account.Profiles is invalid")) return personaList;

                dynamic edges = account.Profiles.edges;
                if (!Helper.IsHealthy(edges, "ProfilesToPersonas", "Profile.Data.account.Profiles.Edges is invalid")) return personaList;

                List<Persona> personas = new List<Persona>();
                foreach (dynamic edge in edges)
                {
                    dynamic node = edge.node;
                    // A node missing metadata or profileStatus is skipped, and the loop moves on
                    // to the remaining edges.
                    dynamic isNodeHealthy = Helper.IsHealthy(node, "ProfilesToPersonas", "Profile data of Edges is invalid")
                        && Helper.IsHealthy(node.metadata, "ProfilesToPersonas", "Edge profile Metadata is invalid")
                        && Helper.IsHealthy(node.profileStatus, "ProfilesToPersonas", "Edge profile status is invalid");

                    // Only profiles whose status is exactly "ACTIVE" produce personas.
                    if (isNodeHealthy && node.profileStatus == "ACTIVE")
                    {
                        dynamic isContactHealthy = Helper.IsHealthy(node.personInfo, "ProfilesToPersonas", "Person Info of Profile data of Edge is invalid")
                            && Helper.IsHealthy(node.personInfo.contactInfo, "ProfilesToPersonas", "Contact Info of Profile data of Edge is invalid")
                            && Helper.IsHealthy(node.personInfo.contactInfo.emails, "ProfilesToPersonas", "Emails of Profile data of Edge is invalid");

                        if (isContactHealthy)
                        {
                            foreach (dynamic email in node.personInfo.contactInfo.emails)
                            {
                                string emailAdrs = email.email;
                                // variation is read without a check. If it cannot be read, the
                                // exception goes to the catch below, and the whole call returns
                                // null.
                                string ordinal = email.variation.ordinal;
                                // With isOrdinalCheckRequired true, only non-empty emails whose
                                // ordinal equals "PRIMARY" qualify. With it false, every non-empty
                                // email qualifies. For example, emails a (PRIMARY) and b
                                // (SECONDARY) give one persona in the first case and two in the
                                // second, both with the same personaId.
                                if (!ManagedConfigEngine.Helper.IsNullOrEmpty(emailAdrs) && ((ordinal != null && ordinal.CompareTo("PRIMARY") == 0) || (!isOrdinalCheckRequired)))
                                {
                                    Persona persona = new Persona();
                                    persona.personaId = node.id;
                                    persona.userId = node.metadata.legacyAuthId;
                                    persona.email = new Email();
                                    persona.email.address = email.email;
                                    // The role is "MMa" only when the address exactly equals the
                                    // value from GetMMAUserIdOfRealm, and an empty string
                                    // otherwise.
                                    if (persona.email.address.CompareTo(ROAHelper.Utils.ProxyToQb.GetMMAUserIdOfRealm()) == 0)
                                    {
                                        persona.qbnRole = "MMa";
                                    }
                                    else
                                    {
                                        persona.qbnRole = string.Empty;
                                    }
                                    persona.realmId = node.accountId;
                                    persona.personaType = "USER";
                                    personas.Add(persona);
                                }
                            }
                        }
                    }
                }
                // An empty result is turned into null rather than an empty array.
                if (personas.Count > 0)
                {
                    personaList = new PersonaList();
                    personaList.persona = personas.ToArray();
                }
                return personaList;
            }
            catch (Exception exc)
            {
                // Failures are logged and fall through to the null return below.
                TraceMessage.Error("Exception while parsing ProfilesToPersonas exception={0}" + exc.Message);
            }
            return null;
        }
    }
}
