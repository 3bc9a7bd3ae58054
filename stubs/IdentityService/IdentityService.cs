// Stand-in for the vendor's remote identity services: sign-in tickets, the user and realm (company) REST resources,
// personas, the grant service and the identity GraphQL endpoint. One in-memory store (optionally kept in a JSON file)
// on 127.0.0.1: it keeps what it is sent and answers lookups from it. Requests need "Authorization: Bearer <ticket>"
// with a ticket it issued and has not revoked, else they get 401.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs.IdentityService
{
    public sealed class IdentityService : Stubs.FileServer.LocalHttpServer
    {
        private readonly object m_lock = new object();
        private readonly string m_storeFile;
        private readonly TimeSpan m_sessionLifetime;
        private readonly JObject m_store;

        /// <param name="baseUrl">e.g. http://127.0.0.1:8640/ (every route is matched on the end of the path)</param>
        /// <param name="storeFile">JSON file the store is read from and written to; null keeps it in memory only.</param>
        /// <param name="sessionLifetime">How long a sign-in session lasts.</param>
        public IdentityService(string baseUrl, string storeFile, TimeSpan sessionLifetime) : base(baseUrl)
        {
            m_storeFile = storeFile;
            m_sessionLifetime = sessionLifetime;
            m_store = storeFile != null && File.Exists(storeFile) ? JObject.Parse(File.ReadAllText(storeFile)) : new JObject();
            foreach (string table in new[] { "users", "tickets", "realms", "grants" })
                if (m_store[table] == null)
                    m_store[table] = new JObject();
            Start();
        }

        private JObject Users { get { return (JObject)m_store["users"]; } }
        private JObject Tickets { get { return (JObject)m_store["tickets"]; } }
        private JObject Realms { get { return (JObject)m_store["realms"]; } }
        private JObject Grants { get { return (JObject)m_store["grants"]; } }

        /// <summary>Adds a user (by sign-in name) to a realm with the given role names, e.g. EMPLOYEE, ADMIN.</summary>
        public void AddPersona(string realmId, string signInName, params string[] roles)
        {
            lock (m_lock)
            {
                AddPersona((JObject)Realms[realmId], User(signInName), roles);
                Save();
            }
        }

        protected override void Handle(HttpListenerContext context)
        {
            var reply = new Reply();
            try
            {
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                lock (m_lock)
                {
                    Route(context.Request, body.Length > 0 ? JToken.Parse(body) : null, reply);
                    if (context.Request.HttpMethod != "GET")
                        Save();
                }
            }
            catch (Exception e)
            {
                reply.Status = 400;
                reply.Body = Error(e.Message);
            }
            context.Response.StatusCode = reply.Status;
            if (reply.Location != null)
                context.Response.RedirectLocation = reply.Location;
            if (reply.Body != null)
            {
                byte[] data = Encoding.UTF8.GetBytes(reply.Body.ToString(Formatting.None));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(data, 0, data.Length);
            }
            context.Response.Close();
        }

        private sealed class Reply
        {
            public int Status = 200;
            public JToken Body;
            public string Location;
        }

        private void Save()
        {
            if (m_storeFile != null)
                File.WriteAllText(m_storeFile, m_store.ToString());
        }

        private static JObject Error(string message)
        {
            return new JObject { ["responseCode"] = "ERROR", ["responseMessage"] = message };
        }

        private string NextId()
        {
            long next = (long?)m_store["next"] ?? 9130000000000001;
            m_store["next"] = next + 1;
            return next.ToString();
        }

        #region routes

        private void Route(HttpListenerRequest request, JToken body, Reply reply)
        {
            string method = request.HttpMethod;
            string path = request.Url.AbsolutePath.TrimEnd('/');
            var query = request.QueryString;
            Match m;

            // Sign-in: a ticket for a user name (the desktop program has signed the user in), its session, hydration.
            if (method == "POST" && path.EndsWith("/signin/v1/tickets"))
            {
                JObject user = User((string)body["userId"]);
                string ticket = Guid.NewGuid().ToString("N");
                Tickets[ticket] = new JObject { ["authId"] = user["authId"], ["expiresAt"] = DateTime.UtcNow.Add(m_sessionLifetime) };
                reply.Body = new JObject { ["ticket"] = ticket, ["authId"] = user["authId"], ["expiresAt"] = Tickets[ticket]["expiresAt"] };
                return;
            }
            if ((m = Regex.Match(path, "/signin/v1/tickets/([^/]+)$")).Success)
            {
                JObject session = Session(m.Groups[1].Value);
                if (session == null)
                    reply.Status = 404;
                else if (method == "DELETE")
                    Tickets.Remove(m.Groups[1].Value);
                else
                    reply.Body = session;
                return;
            }
            if (path.EndsWith("/signin/v1/hydrate"))
            {
                reply.Status = Session(query["ticket"]) != null ? 302 : 401;
                reply.Location = reply.Status == 302 ? query["redirect"] : null;
                return;
            }

            JObject me = Caller(request);
            if (me == null)
            {
                reply.Status = 401;
                reply.Body = Error("Unauthorized");
                return;
            }
            string authId = (string)me["authId"];

            // Users
            if (path.EndsWith("/v1/users/me") && method == "GET")
                reply.Body = UserView(me);
            else if (path.EndsWith("/v1/users/me") && method == "PUT")
            {
                foreach (string key in new[] { "userId", "username", "authId" })
                    ((JObject)body["user"]).Remove(key);
                Merge(me, (JObject)body["user"]);
            }
            else if (path.EndsWith("/v1/users/me/realms") && method == "GET")
                reply.Body = new JObject { ["realm"] = new JArray(RealmsOf(authId)
                    .Where(r => Matches(query["realm_type"], (string)r["realmType"]))
                    .Where(r => query["business_role"] == null || RoleNames(PersonaOf(r, authId)).Contains(query["business_role"]))
                    .Select(r => new JObject { ["realmId"] = r["realmId"], ["displayName"] = r["displayName"] })) };
            else if (path.EndsWith("/v1/users/me/realms") && method == "POST")
                reply.Body = new JObject { ["realmId"] = CreateRealm((JObject)body, me)["realmId"] };
            else if ((m = Regex.Match(path, "/v1/users/([^/]+)/personas$")).Success)
            {
                JObject persona = PersonaOf(Realm(query["realm_id"]), Id(m.Groups[1].Value, authId));
                reply.Body = persona == null ? new JObject() : new JObject { ["persona"] = new JArray(persona) };
            }
            else if ((m = Regex.Match(path, "/v1/users/([^/]+)/bulk_lookup_realms$")).Success)
                reply.Body = BulkLookupRealms(Id(m.Groups[1].Value, authId), query);
            // Grants
            else if (path.EndsWith("/v1/realms/bulk_lookup_realm_grants") && method == "POST")
            {
                var offerings = body["offeringIds"]?.Values<string>().ToList();
                reply.Body = new JObject { ["realmGrants"] = new JArray(body["realmIds"].Values<string>().Select(id => new JObject
                {
                    ["realmId"] = id,
                    ["grant"] = new JArray(GrantsOf(id).Where(g => offerings == null || offerings.Count == 0 || offerings.Contains((string)g["offeringId"])))
                })) };
            }
            else if ((m = Regex.Match(path, "/v1/realms/([^/]+)/grants$")).Success)
                reply.Body = new JObject { ["grant"] = new JArray(GrantsOf(m.Groups[1].Value)) };
            else if (path.EndsWith("/v1/grants") && method == "POST")
            {
                if (Realm((string)body["realmId"]) == null)
                    throw new InvalidOperationException("No such realm: " + body["realmId"]);
                var grant = (JObject)body.DeepClone();
                grant["grantId"] = NextId();
                Grants[(string)grant["grantId"]] = grant;
                reply.Body = grant;
            }
            else if ((m = Regex.Match(path, "/v1/grants/([^/]+)$")).Success && method == "PUT")
            {
                if (Grants[m.Groups[1].Value] == null)
                    throw new InvalidOperationException("No such grant: " + m.Groups[1].Value);
                Merge((JObject)Grants[m.Groups[1].Value], (JObject)body);
            }
            // Realms
            else if ((m = Regex.Match(path, "/v1/realms/([^/]+)/personas$")).Success)
                reply.Body = new JObject { ["persona"] = MemberRealm(m.Groups[1].Value, authId)["persona"] };
            else if ((m = Regex.Match(path, "/v1/realms/([^/]+)$")).Success && method == "GET")
                reply.Body = MemberRealm(m.Groups[1].Value, authId);
            else if ((m = Regex.Match(path, "/v1/realms/([^/]+)$")).Success && method == "PUT")
                UpdateRealm(MemberRealm(m.Groups[1].Value, authId), (JObject)body);
            // Identity GraphQL
            else if (path.EndsWith("/v2/graphql") && method == "POST")
                reply.Body = GraphQL((string)body["query"], body["variables"] as JObject ?? new JObject(), me);
            else
            {
                reply.Status = 404;
                reply.Body = Error("No such resource: " + method + " " + path);
            }
        }

        private JObject Session(string ticket)
        {
            var session = ticket == null ? null : Tickets[ticket] as JObject;
            return session != null && (DateTime)session["expiresAt"] > DateTime.UtcNow ? session : null;
        }

        private JObject Caller(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            JObject session = header != null && header.StartsWith("Bearer ") ? Session(header.Substring(7)) : null;
            return session == null ? null : (JObject)Users[(string)session["authId"]];
        }

        #endregion

        #region store

        /// <summary>The user with this sign-in name, created on first sign-in.</summary>
        private JObject User(string signInName)
        {
            JObject user = Users.Properties().Select(p => (JObject)p.Value).FirstOrDefault(u => (string)u["username"] == signInName);
            if (user == null)
            {
                string authId = NextId();
                user = new JObject { ["authId"] = authId, ["username"] = signInName };
                if (signInName.Contains("@"))
                    user["email"] = new JObject { ["address"] = signInName, ["primary"] = true, ["type"] = "UNKNOWN" };
                Users[authId] = user;
            }
            return user;
        }

        private static JObject UserView(JObject user)
        {
            var view = (JObject)user.DeepClone();
            view["userId"] = user["authId"];
            return view;
        }

        /// <summary>A user id as the caller wrote it: "me", an auth id or a sign-in name.</summary>
        private string Id(string id, string me)
        {
            return id == "me" ? me : Users[id] != null ? id : (string)User(id)["authId"];
        }

        private static bool Matches(string filter, string value)
        {
            return string.IsNullOrEmpty(filter) || filter == value;
        }

        /// <summary>Fields the caller sent (not null) replace the stored ones.</summary>
        private static void Merge(JObject target, JObject changes)
        {
            foreach (var p in changes.Properties().Where(p => p.Value.Type != JTokenType.Null))
                target[p.Name] = p.Value.DeepClone();
        }

        private JObject Realm(string realmId)
        {
            return realmId == null ? null : Realms[realmId] as JObject;
        }

        private JObject MemberRealm(string realmId, string authId)
        {
            JObject realm = Realm(realmId);
            if (realm == null || PersonaOf(realm, authId) == null)
                throw new InvalidOperationException("No realm " + realmId + " for user " + authId);
            return realm;
        }

        private System.Collections.Generic.IEnumerable<JObject> RealmsOf(string authId)
        {
            return Realms.Properties().Select(p => (JObject)p.Value).Where(r => PersonaOf(r, authId) != null);
        }

        private System.Collections.Generic.IEnumerable<JObject> GrantsOf(string realmId)
        {
            return Grants.Properties().Select(p => (JObject)p.Value).Where(g => (string)g["realmId"] == realmId);
        }

        private static JObject PersonaOf(JObject realm, string authId)
        {
            return realm?["persona"]?.Children<JObject>().FirstOrDefault(p => (string)p["userId"] == authId);
        }

        private static string[] RoleNames(JObject persona)
        {
            return persona?["role"]?.Select(r => (string)r["name"]).ToArray() ?? new string[0];
        }

        private void AddPersona(JObject realm, JObject user, string[] roles)
        {
            var persona = new JObject
            {
                ["realmId"] = realm["realmId"],
                ["userId"] = user["authId"],
                ["personaId"] = NextId(),
                ["personaType"] = "USER",
                ["qbnRole"] = roles.Contains("MASTER_ADMIN") ? "MMa" : string.Empty,
                ["role"] = new JArray(roles.Select(r => new JObject { ["roleType"] = "BUSINESS", ["name"] = r })),
                ["email"] = user["email"],
                ["fullName"] = user["fullName"]
            };
            ((JArray)realm["persona"]).Add(persona);
        }

        /// <summary>A new realm owned by the caller (master admin); sub-items get ids.</summary>
        private JObject CreateRealm(JObject data, JObject owner)
        {
            var realm = new JObject { ["realmType"] = "DESKTOP" };
            Merge(realm, data);
            realm["realmId"] = NextId();
            realm["persona"] = new JArray();
            AddIds(realm);
            Realms[(string)realm["realmId"]] = realm;
            AddPersona(realm, owner, new[] { "OWNER", "MASTER_ADMIN", "COMPANY_ADMIN", "ADMIN" });
            return realm;
        }

        private void UpdateRealm(JObject realm, JObject data)
        {
            foreach (string key in new[] { "realmId", "persona", "grant" })
                data.Remove(key);
            Merge(realm, data);
            AddIds(realm);
        }

        private void AddIds(JObject realm)
        {
            foreach (var item in new[] { "phone", "address" }.SelectMany(k => realm[k]?.Children<JObject>() ?? Enumerable.Empty<JObject>()))
                if (string.IsNullOrEmpty((string)item["id"]))
                    item["id"] = NextId();
            foreach (var tax in realm["taxIdentifier"]?.Children<JObject>() ?? Enumerable.Empty<JObject>())
                if (string.IsNullOrEmpty((string)tax["taxIdentifierId"]))
                    tax["taxIdentifierId"] = NextId();
        }

        private JObject BulkLookupRealms(string authId, System.Collections.Specialized.NameValueCollection query)
        {
            var ids = query["realmIdRealmFilter"]?.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            int max, seq;
            max = int.TryParse(query["maxNbrOfRealmsPerCall"], out max) ? max : int.MaxValue;
            seq = int.TryParse(query["callSeqNumber"], out seq) ? seq : 1;
            var realms = RealmsOf(authId).Where(r => ids == null || ids.Contains((string)r["realmId"])).Skip((seq - 1) * max).Take(max)
                .Select(r =>
                {
                    var persona = (JObject)PersonaOf(r, authId).DeepClone();
                    persona["role"] = new JArray(persona["role"].Where(role => Matches(query["roleTypesRoleFilter"], (string)role["roleType"])));
                    var result = new JObject { ["realmId"] = r["realmId"], ["realmType"] = r["realmType"], ["displayName"] = r["displayName"], ["persona"] = new JArray(persona) };
                    var grants = GrantsOf((string)r["realmId"]).Where(g => Matches(query["offeringIdGrantFilter"], (string)g["offeringId"])
                        && Matches(query["grantStatusGrantFilter"], (string)g["status"])).ToList();
                    if (grants.Count > 0)
                        result["grant"] = new JArray(grants);
                    return result;
                });
            return new JObject { ["realm"] = new JArray(realms) };
        }

        #endregion

        #region GraphQL

        /// <summary>Answers the identity GraphQL operations by their operation name, from the variables and the store.</summary>
        private JObject GraphQL(string query, JObject variables, JObject me)
        {
            // Only the operation name after "query" or "mutation" picks the answer, and each case
            // returns its fixed full shape. This differs from a GraphQL server, which returns just
            // the fields in the query's selection set. An anonymous operation such as "{ ... }" is
            // valid GraphQL, but here it gives an empty name and reaches the default case, whose
            // exception Handle turns into a 400 reply.
            string operation = Regex.Match(query ?? string.Empty, @"^\s*(?:query|mutation)\s+(\w+)").Groups[1].Value;
            switch (operation)
            {
                case "userAccountProfile":
                case "accountProfile":
                    return Data(new JObject { ["myAccount"] = MyAccount(me), ["digitalIdentity"] = new JObject { ["username"] = me["username"] } });
                case "userProfile":
                    JObject user = (JObject)Users[(string)variables.SelectToken("input.accountId") ?? string.Empty];
                    return Data(new JObject { ["profile"] = user == null ? null : new JObject
                    {
                        ["accountId"] = user["authId"], ["profileStatus"] = "ACTIVE", ["displayName"] = user["displayName"]?.First ?? user["username"]
                    } });
                case "profileSearch":
                    string claimer = Id((string)variables.SelectToken("filters.claimedByAuthId.eq"), (string)me["authId"]);
                    int first = (int?)variables.SelectToken("page.first") ?? int.MaxValue;
                    return Data(new JObject { ["profileSearch"] = new JObject
                    {
                        ["edges"] = new JArray(RealmsOf(claimer).Take(first).Select(r => new JObject { ["node"] = new JObject
                        {
                            ["id"] = PersonaOf(r, claimer)["personaId"],
                            ["account"] = new JObject
                            {
                                ["id"] = r["realmId"],
                                ["accountProfile"] = new JObject { ["accountId"] = r["realmId"], ["profileType"] = "ORGANIZATION" },
                                ["entitlementGrants"] = new JArray(GrantsOf((string)r["realmId"]).Select(g => new JObject
                                {
                                    ["status"] = g["status"], ["entitlementGrantProductOffering"] = new JObject { ["offeringId"] = g["offeringId"] }
                                }))
                            }
                        } })),
                        ["pageInfo"] = new JObject { ["endCursor"] = null, ["hasNextPage"] = false }
                    } });
                case "accountProfiles":
                    JObject realm = MemberRealm((string)variables.SelectToken("input.accountId"), (string)me["authId"]);
                    string claimerId = (string)variables.SelectToken("filterBy.claimerId.id.equals");
                    var personas = realm["persona"].Children<JObject>()
                        .Where(p => claimerId == null || (string)p["userId"] == Id(claimerId, (string)me["authId"]));
                    return Data(new JObject { ["account"] = new JObject { ["Profiles"] = new JObject { ["edges"] = new JArray(personas.Select(p => new JObject
                    {
                        ["node"] = new JObject
                        {
                            ["id"] = p["personaId"], ["accountId"] = realm["realmId"], ["profileStatus"] = "ACTIVE",
                            ["metadata"] = new JObject { ["legacyAuthId"] = p["userId"] },
                            ["personInfo"] = new JObject { ["contactInfo"] = new JObject { ["emails"] = new JArray(new JObject
                            {
                                ["email"] = p.SelectToken("email.address"), ["variation"] = new JObject { ["ordinal"] = "PRIMARY" }, ["verified"] = true
                            }) } }
                        }
                    })) } } });
                case "createBusinessAccount":
                    var organization = variables.SelectToken("identityDesktopSignUpBusinessAccountInput.businessAccountInfo.organizationDetail");
                    var data = new JObject { ["displayName"] = new JArray((string)organization["organizationDisplayName"]) };
                    if (organization.SelectToken("identityAccountInfo.email[0].address") != null)
                        data["email"] = new JObject { ["address"] = organization.SelectToken("identityAccountInfo.email[0].address"), ["primary"] = true, ["type"] = "WORK" };
                    JObject created = CreateRealm(data, me);
                    return Data(new JObject { ["identityDesktopSignUpBusinessAccount"] = new JObject { ["businessAccountInfo"] = new JObject
                    {
                        ["account"] = new JObject { ["id"] = created["realmId"] }
                    } } });
                case "updateBusinessAccount":
                    var input = variables["updateIdentityTargetDetailsInput"];
                    JObject target = MemberRealm((string)input["accountIdentifier"], (string)me["authId"]);
                    UpdateRealm(target, FromUpdateInput(target, input["organization"]));
                    return Data(new JObject { ["updateBusinessInfo"] = new JObject { ["accountId"] = target["realmId"], ["businessInfo"] = BusinessInfo(target) } });
                default:
                    throw new InvalidOperationException("Unknown operation: " + operation);
            }
        }

        private static JArray List(JToken token)
        {
            return token as JArray ?? new JArray();
        }

        private static JObject Data(JObject data)
        {
            return new JObject { ["data"] = data };
        }

        private static JObject MyAccount(JObject me)
        {
            var name = me["fullName"]?.First;
            return new JObject
            {
                ["id"] = me["authId"],
                ["accountProfile"] = new JObject
                {
                    ["accountId"] = me["authId"],
                    ["displayName"] = me["displayName"]?.First ?? me["username"],
                    ["personInfo"] = new JObject
                    {
                        ["name"] = name == null ? null : new JObject
                        {
                            ["givenName"] = name["givenName"], ["middleName"] = name["middleName"], ["familyName"] = name["surName"],
                            ["prefix"] = name["salutation"], ["suffix"] = name["suffix"]
                        },
                        ["contactInfo"] = new JObject
                        {
                            ["emails"] = new JArray((me["email"] == null ? new JObject[0] : new[] { me["email"] }).Select(e => new JObject
                            {
                                ["email"] = e["address"], ["variation"] = new JObject { ["ordinal"] = "PRIMARY" }
                            })),
                            ["phoneNumbers"] = new JArray(List(me["phone"]).Select(p => new JObject { ["originalNumber"] = p["phoneNumber"], ["kind"] = p["type"] })),
                            ["addresses"] = Addresses(me["address"])
                        }
                    }
                }
            };
        }

        /// <summary>The realm changes an update mutation asks for, in the realm's own (REST) form.</summary>
        private JObject FromUpdateInput(JObject realm, JToken organization)
        {
            var data = new JObject { ["displayName"] = new JArray((string)organization["organizationDisplayName"]) };
            var taxes = List(realm["taxIdentifier"]);
            foreach (var add in organization["addTaxIdentifier"] ?? new JArray())
                taxes.Add(add["inputObject"]);
            foreach (var update in organization["updateTaxIdentifiers"] ?? new JArray())
                Merge(taxes.Children<JObject>().First(t => (string)t["taxIdentifierId"] == (string)update["addressId"]), (JObject)update["governmentIdObject"]);
            data["taxIdentifier"] = taxes;
            var person = organization["changedPersonInfo"] ?? new JObject();
            var addresses = List(realm["address"]);
            foreach (var add in person["addPostalAddresses"] ?? new JArray())
                addresses.Add(Address(new JObject(), add["addressInput"]));
            foreach (var update in person["updatePostalAddresses"] ?? new JArray())
                Address(addresses.Children<JObject>().First(a => (string)a["id"] == (string)update["addressId"]), update["postalAddress"]);
            data["address"] = addresses;
            var phones = List(realm["phone"]);
            foreach (var add in person["addPhoneNumbers"] ?? new JArray())
                phones.Add(new JObject { ["type"] = add["phoneNumberInput"]["type"], ["phoneNumber"] = add["phoneNumberInput"]["phoneNumber"] });
            foreach (var update in person["updatePhoneNumbers"] ?? new JArray())
                Merge(phones.Children<JObject>().First(p => (string)p["id"] == (string)update["phoneNumberId"]),
                    new JObject { ["type"] = update["phoneInput"]["type"], ["phoneNumber"] = update["phoneInput"]["phoneNumber"] });
            data["phone"] = phones;
            var email = person.SelectToken("addEmail[0].emailInput");
            if (email != null)
                data["email"] = new JObject { ["address"] = email["emailAddress"], ["type"] = email.SelectToken("type.type"), ["primary"] = true };
            return data;
        }

        private static JObject Address(JObject address, JToken input)
        {
            var lines = input["postalAddressInput1"];
            foreach (string key in new[] { "address1", "address2", "address3", "cityOrLocality", "stateOrProvince", "postalCode", "country" })
                address[key] = lines[key];
            address["recipientName"] = lines["addressee"];
            address["type"] = input.SelectToken("postalAddressInput2.type");
            return address;
        }

        private static JArray Addresses(JToken addresses)
        {
            return new JArray(List(addresses).Select(a => new JObject
            {
                ["id"] = a["id"],
                ["displayAddress"] = new JObject
                {
                    ["address1"] = a["address1"], ["address2"] = a["address2"], ["address3"] = a["address3"], ["locality"] = a["cityOrLocality"],
                    ["region"] = a["stateOrProvince"], ["postalCode"] = a["postalCode"], ["country"] = a["country"], ["addressee"] = a["recipientName"]
                }
            }));
        }

        private static JObject BusinessInfo(JObject realm)
        {
            return new JObject
            {
                ["displayName"] = realm["displayName"]?.First,
                ["governmentIds"] = new JArray(List(realm["taxIdentifier"]).Select(t => new JObject
                {
                    ["id"] = t["taxIdentifierId"], ["idType"] = t["taxIdentifierType"], ["governmentId"] = t["taxIdentifierValue"], ["regionOfIssuingAuthority"] = t["taxRegion"]
                })),
                ["contactInfo"] = new JObject
                {
                    ["addresses"] = Addresses(realm["address"]),
                    ["emails"] = new JArray((realm["email"] == null || realm["email"].Type == JTokenType.Null ? new JToken[0] : new[] { realm["email"] }).Select(e => new JObject
                    {
                        ["email"] = e["address"], ["usage"] = new JObject { ["variation"] = e["type"] }
                    })),
                    ["phoneNumbers"] = new JArray(List(realm["phone"]).Select(p => new JObject { ["id"] = p["id"], ["kind"] = p["type"], ["originalNumber"] = p["phoneNumber"] }))
                }
            };
        }

        #endregion
    }
}
