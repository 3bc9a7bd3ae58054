/*
 * Three commands reach the identity services at three levels, and every result goes through Print.
 * Identity calls IxroRelUnit directly with headers from SignedInHeaders. Its personas operation
 * can first delete the session's ticket at the sign-in service, so that call starts from an ended
 * session. Idlm goes through the IDLMWrapper Account, Profile and Grant classes, which it
 * constructs without headers. IdlmEnabled optionally loads a configuration file and prints the
 * result of GetIDLMEnabled.
 */
using System;
using System.Linq;
using System.Net;
using IDLMWrapper.Account;
using IDLMWrapper.Profile;
using IxroRel;
using ManagedConfigEngine;
using Newtonsoft.Json;
using ROAHelper.Model;
using ROAHelper.Utils;

namespace Host.Commands
{
    internal static class IDLMWrapperCommands
    {
        /// <summary>A result as indented JSON (the identity commands' output).</summary>
        internal static void Print(object result)
        {
            // NullValueHandling.Ignore omits null members, so an absent email or phone is left out
            // of the output rather than printed as null. DRATETIAIntegratorCommands prints through
            // this method too.
            Console.WriteLine(JsonConvert.SerializeObject(result, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore }));
        }

        /// <summary>The signed-in user's session headers, as the host hands them to the identity client.</summary>
        private static WebHeaderCollection SignedInHeaders()
        {
            // The user ID comes from ManagedCommon's ProxyToQb.GetDRATETIAUserId, whereas the
            // integrator command uses ROAHelper's static GetIAMUserId.
            return DRATETIAHelper.GetOAuth2Header(new DRATETIAOptions(new ManagedCommon.Utils.ProxyToQb().GetDRATETIAUserId(), false));
        }

        [HostCommand("identity", "identity realm-create <name> [email] | realms [role] | realm <id> | personas <realmId> [signed-out] | grant-create <realmId> <offeringId> | grants <realmId>",
            "021 identity REST client (IxroRelUnit) against the identity stand-in; signed-out: the session is ended on the server first, the client refreshes it on 401 and retries")]
        private static int Identity(string[] args)
        {
            using (IdentityStandIn.Start())
            {
                WebHeaderCollection headers = SignedInHeaders();
                var unit = new IxroRelUnit(headers);
                switch (args[0])
                {
                    case "realm-create":
                        // displayName is an array with a single entry. The email is attached as a
                        // primary WORK address only when a third argument is given; otherwise it
                        // stays null and Print leaves it out.
                        Print(unit.CreateRealm(new Realm { displayName = new[] { args[1] }, email = args.Length > 2 ? new Email { address = args[2], primary = true, type = "WORK" } : null }));
                        break;
                    case "realms":
                        // The optional second argument goes into the second filter position, and
                        // the other three stay null.
                        Print(unit.GetRealmsList(null, args.Length > 1 ? args[1] : null, null, null));
                        break;
                    case "realm":
                        Print(unit.GetRealmInfo(args[1]));
                        break;
                    case "personas":
                        // The ticket is deleted by sending DELETE to the SIGNIN base URL plus the
                        // ticket path. The ticket ID is the Authorization header with its first
                        // seven characters removed, so the header must be present and at least
                        // seven characters long.
                        if (args.Length > 2 && args[2] == "signed-out")
                            new WebClient().UploadString(new ROAHelper.ConfigHelper.QBEnvironment().ReadBaseURLForKey("SIGNIN") + "/signin/v1/tickets/" + headers["Authorization"].Substring(7), "DELETE", string.Empty);
                        // The personas request is sent with the same headers whether or not the
                        // ticket was deleted.
                        Print(unit.GetPersonas(args[1]));
                        break;
                    case "grant-create":
                        // Status and grant type are fixed to ACTIVE and OFFERING.
                        Print(unit.CreateGrant(new Grant { realmId = args[1], offeringId = args[2], status = "ACTIVE", grantType = "OFFERING" }));
                        break;
                    case "grants":
                        // Grants are looked up by realm only; the offering filter is null.
                        Print(unit.LookUpGrants(null, args[1]));
                        break;
                    default:
                        Console.Error.WriteLine("unknown operation " + args[0]);
                        return 1;
                }
            }
            return 0;
        }

        [HostCommand("idlm", "idlm account-create <name> [email] | account-get <id> | account-update <realmId> <name> [phone] | companies | personas <realmId> | grants <offeringId|-> <realmId>...",
            "021 IDLM wrapper (GraphQL account, profile and grant queries) against the identity stand-in")]
        private static int Idlm(string[] args)
        {
            using (IdentityStandIn.Start())
            {
                switch (args[0])
                {
                    case "account-create":
                        // The account is built with null and the email is null when no second
                        // argument is given, so Print omits it.
                        Print(new Account(null) { companyName = args[1], email = args.Length > 2 ? args[2] : null }.CreateCompanyAccount());
                        break;
                    case "account-get":
                        // Result blocks until the task finishes, and a failed task surfaces as an
                        // AggregateException.
                        Print(new Account(null).GetCompanyAccountInfo(args[1]).Result);
                        break;
                    case "account-update":
                        var realm = new Realm { realmId = args[1], displayName = new[] { args[2] } };
                        // The phone is added as a one-element WORK array only when a fourth
                        // argument is given.
                        if (args.Length > 3)
                            realm.phone = new[] { new Phone { type = "WORK", phoneNumber = args[3] } };
                        Print(new Account(null).UpdateCompanyAccount(realm));
                        break;
                    case "companies":
                        Print(new Profile().GetCompanyAccountList());
                        break;
                    case "personas":
                        Print(new Profile().GetPersonaList(new ProfilesRelationShip(), args[1]).Result);
                        break;
                    case "grants":
                        // args[1] is the offering ID, or "-" for none, and every later argument is
                        // a realm ID: "grants - R1 R2" passes {R1, R2} with a null offering.
                        Print(new IDLMWrapper.Grant.Grant().GetGrantList(args.Skip(2).ToArray(), args[1] == "-" ? null : args[1]));
                        break;
                    default:
                        Console.Error.WriteLine("unknown operation " + args[0]);
                        return 1;
                }
            }
            return 0;
        }

        [HostCommand("idlm-enabled", "idlm-enabled [config.json]",
            "021 identity generation in force: [Identity2.0] EnableIDLMFeature of qbw.ini in the data folder, else of the configuration")]
        private static int IdlmEnabled(string[] args)
        {
            // With a file argument, the configuration engine is initialised from that file before
            // the check; without one, the engine is used as already set up.
            if (args.Length > 0)
                ManagedConfigEngine.ConfigEngine.Instance.InitConfigFile(args[0], false);
            Console.WriteLine(IDLMWrapper.Utils.Utils.GetIDLMEnabled());
            return 0;
        }
    }
}
