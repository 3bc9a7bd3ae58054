/*
 * One command runs a chosen operation through DRATETIAIntegratorClass and IDLMFactory. The mail
 * operation is answered on its own, with no sign-in. Every other operation runs inside
 * IdentityStandIn.Start(): it gets OAuth2 headers for the IAM user and gives the same headers to
 * the integrator and to a new IxroRel stored in the static IDLMFactory.m_ixroRel. It then reads
 * the company info into an IRealm before switching on the operation name. Results are printed as
 * indented JSON through IDLMWrapperCommands.Print.
 */
using System;
using System.Collections.Generic;
using System.Net;
using DRATETIAIntegrator;
using ROAHelper.Model;
using ROAHelper.Utils;

namespace Host.Commands
{
    internal static class DRATETIAIntegratorCommands
    {
        [HostCommand("dratetia", "dratetia company-info | sync [realmId] | realm-create | realm-update <realmId> | grant-create <realmId> <offeringId> | roles <realmId> | personas <realmId> | realms | mail <address>",
            "012 company-to-cloud: company info (host's profile file), sync (refused offline: CanWriteToDRATETIAServer), realm create/update with IDs written back, grants, role checks, personas, realm lists, mail-address check")]
        private static int Dratetia(string[] args)
        {
            // mail is checked before the sign-in scope, so it needs only args[1]; calling the
            // command with no arguments at all throws IndexOutOfRangeException here.
            if (args[0] == "mail")
            {
                Console.WriteLine(DRATETIAIntegratorClass.IsMailAddressValid(args[1]));
                return 0;
            }
            using (IdentityStandIn.Start())
            {
                // The host signs the user in and hands the session's headers to the integrator and the identity client.
                WebHeaderCollection headers = DRATETIAHelper.GetOAuth2Header(new DRATETIAOptions(ROAHelper.Utils.ProxyToQb.GetIAMUserId(), false));
                // The integrator and the static m_ixroRel must both hold the headers before the
                // switch, because later cases call m_ixroRel directly rather than through the
                // integrator.
                DRATETIAIntegratorClass integrator = DRATETIAIntegratorClass.CreateDRATETIAIntegrator(false);
                integrator.setOAuth2Headers(headers);
                IDLMFactory.m_ixroRel = new IxroRel.IxroRel(headers);
                // The company info is read once for every operation, including roles, personas and
                // realms, which never use irm; an exception here therefore stops all of them.
                IRealm irm = integrator.ReadCompanyInfo(false);
                switch (args[0])
                {
                    case "company-info":
                        IDLMWrapperCommands.Print(irm);
                        break;
                    case "sync":
                        // Whether the integrator considers the server writable is printed before
                        // the sync result. The realm ID is optional and is passed as null when
                        // omitted.
                        Console.WriteLine("CanWriteToDRATETIAServer: " + integrator.CanWriteToDRATETIAServer());
                        IDLMWrapperCommands.Print(integrator.SyncDataToCloud(args.Length > 1 ? args[1] : null, null));
                        break;
                    case "realm-create":
                        IDictionary<string, string> created = IDLMFactory.getInstance().CreateCompanyAccount(irm);
                        // UpdateIDsIfRequired takes irm by ref, so it can write IDs from the
                        // returned dictionary back into the same realm object.
                        integrator.UpdateIDsIfRequired(created, ref irm);
                        IDLMWrapperCommands.Print(created);
                        break;
                    case "realm-update":
                        // The realm ID from the arguments replaces the one ReadCompanyInfo
                        // returned, so the update is sent for that realm.
                        irm.realmId = args[1];
                        IDictionary<string, string> updated = IDLMFactory.getInstance().UpdateCompanyAccountInfo(irm);
                        integrator.UpdateIDsIfRequired(updated, ref irm);
                        IDLMWrapperCommands.Print(updated);
                        break;
                    case "grant-create":
                        irm.realmId = args[1];
                        // The grant is created through the integrator and then looked up through
                        // the shared IxroRel by offering (args[2]) and realm (args[1]).
                        Console.WriteLine(integrator.CreateGrantforOffering(irm, DRATETIAHelper.GetAuthID(ROAHelper.Utils.ProxyToQb.GetIAMUserId()), args[2]));
                        IDLMWrapperCommands.Print(IDLMFactory.m_ixroRel.LookUpGrants(args[2], args[1]));
                        break;
                    case "roles":
                        // These are five separate role checks for the same realm, printed in a
                        // fixed order.
                        Console.WriteLine("master admin: " + integrator.IsUserMasterAdminOfRealm(args[1]));
                        Console.WriteLine("admin: " + integrator.IsUserAdminOfRealm(args[1]));
                        Console.WriteLine("company admin: " + integrator.IsUserCompanyAdminOfRealm(args[1]));
                        Console.WriteLine("employee: " + integrator.IsUserEmployeeOfRealm(args[1]));
                        Console.WriteLine("part of realm: " + integrator.IsUserPartOfRealm(args[1]));
                        break;
                    case "personas":
                        IDLMWrapperCommands.Print(IDLMFactory.getInstance().GetPersonas(args[1]));
                        break;
                    case "realms":
                        // All four filters are null, so the realm list is requested unfiltered.
                        IDLMWrapperCommands.Print(IDLMFactory.m_ixroRel.GetRealmsList(null, null, null, null));
                        break;
                    default:
                        // An unknown operation returns 1 only after the sign-in and the company
                        // read have already run.
                        Console.Error.WriteLine("unknown operation " + args[0]);
                        return 1;
                }
            }
            return 0;
        }
    }
}
