using System;
using System.IO;
using System.Linq;
using QBBizObjects.BizInterOps;
using QBBizObjects.BizInterOps.Payments;
using QBBizObjects.Managers;
using QBBizObjects.Utils.Payments;

namespace Host.Commands
{
    internal static class QBBizObjectsCommands
    {
        [HostCommand("qb-preference", "qb-preference ace|expr|run|run-delayed|get-db|set-db|get-user|set-user|version [key] [value]",
            "028 QBPreference: ACE values and expressions, host commands (now / delayed), Db and user preferences, versions")]
        private static int Preference(string[] args)
        {
            var preference = new QBPreference();
            string key = args.Length > 1 ? args[1] : null, value = args.Length > 2 ? args[2] : null;
            switch (args[0])
            {
                case "ace": Console.WriteLine(preference.getAceValue(key)); break;
                case "expr": Console.WriteLine(preference.evaluateAceExpression(key)); break;
                case "run": preference.runQBCommand(key); break;
                case "run-delayed": preference.runQBCommandDelayed(key); break;
                case "get-db": Console.WriteLine(preference.getDBPreference(key)); break;
                case "set-db": preference.setDbPreference(key, value); break;
                case "get-user": Console.WriteLine(preference.getUserPreference(key)); break;
                case "set-user": preference.setUserPreference(key, value); break;
                case "version":
                    Console.WriteLine("{0} {1} {2}", preference.getProductVersion(), preference.getCurrentFlavor(), preference.getQBVersionInfo());
                    break;
                default: return 1;
            }
            return 0;
        }

        [HostCommand("nauth-info", "nauth-info [Member=value ...] Member ...",
            "028 NAuthBizLogic: company and auth properties from the AuthInfo COM stand-in (writes first)")]
        private static int NAuthInfo(string[] args)
        {
            var logic = new NAuthBizLogic();
            foreach (string arg in args)
            {
                string[] pair = arg.Split(new[] { '=' }, 2);
                var property = typeof(NAuthBizLogic).GetProperty(pair[0]);
                if (pair.Length == 2)
                    property.SetValue(logic, Convert.ChangeType(pair[1], property.PropertyType));
                else
                    Console.WriteLine("{0}={1}", pair[0], property.GetValue(logic));
            }
            return 0;
        }

        [HostCommand("sdk-request", "sdk-request <company-file> <request.xml>",
            "028 QBSDKBizLogic: open, begin session, process one request, end session, close")]
        private static int SdkRequest(string[] args)
        {
            var sdk = new QBSDKBizLogic();
            sdk.OpenConnection("", "Host");
            // QBFileMode is embedded in 028 (an interop type), so it is named here as a page script does: by value.
            var beginSession = typeof(QBSDKBizLogic).GetMethod("BeginSession");
            var mode = Enum.ToObject(beginSession.GetParameters()[1].ParameterType, 2); // qbFileOpenDoNotCare
            string ticket = (string)beginSession.Invoke(sdk, new[] { args[0], mode });
            Console.WriteLine(sdk.ProcessRequest(ticket, File.ReadAllText(args[1])));
            sdk.EndSession(ticket);
            sdk.CloseConnection();
            return 0;
        }

        [HostCommand("echeck", "echeck <customer-name>", "028 ECheckBizLogic: customer ID by name and the company's payments auth ID")]
        private static int ECheck(string[] args)
        {
            var echeck = new ECheckBizLogic();
            Console.WriteLine("customerId={0}", echeck.getCustomerID(args[0]));
            Console.WriteLine("companyAuthId={0}", echeck.getCompanyAuthId());
            return 0;
        }

        [HostCommand("activex-external", "activex-external <key> | activex-external <SetterName> [value]",
            "028 ActiveXWindowExternal: GetValueByKey and the status setters (through the payments module, 022)")]
        private static int ActiveXExternal(string[] args)
        {
            var external = new ActiveXWindowExternal();
            var setter = typeof(ActiveXWindowExternal).GetMethod(args[0]);
            if (setter == null)
                Console.WriteLine(external.GetValueByKey(args[0]));
            else
                setter.Invoke(external, args.Skip(1).Cast<object>().ToArray());
            return 0;
        }

        [HostCommand("current-transaction", "current-transaction [SetterName value]",
            "028 CurrentTransaction: the host's open card transaction as JSON, or one setter's result")]
        private static int CurrentTransactionCommand(string[] args)
        {
            var transaction = new CurrentTransaction();
            if (args.Length == 0)
            {
                Console.WriteLine(transaction.getCurrentTransaction(0));
                return 0;
            }
            var setter = typeof(CurrentTransaction).GetMethod(args[0]);
            var type = setter.GetParameters()[0].ParameterType;
            Console.WriteLine(setter.Invoke(transaction, new[] { Convert.ChangeType(args[1], type) }));
            return 0;
        }

        [HostCommand("spa-migration", "spa-migration <authId> <ipnEmail> <ippEmail> <companyEmail> [email=status/orderId/merchant ...]",
            "028 SPA migration GET (WebRequestFactory / WebResponseGenerator) against the service stand-in on 127.0.0.1 (port: SPA_SERVICE_PORT)")]
        private static int SpaMigration(string[] args)
        {
            int port = int.Parse(Environment.GetEnvironmentVariable("SPA_SERVICE_PORT") ?? "8731");
            using (var service = new SPAService.SPAMigrationService(port))
            {
                foreach (string record in args.Skip(4))
                {
                    string[] pair = record.Split('='), fields = pair[1].Split('/');
                    service.Add(pair[0], fields[0], fields.ElementAtOrDefault(1), fields.ElementAtOrDefault(2));
                }
                var model = new SPATaskModel
                {
                    URL = service.Url, AuthId = args[0], IPNEmail = args[1], IPPEmail = args[2], CompanyEmail = args[3],
                    TimeOutPerCall = 10000
                };
                Console.WriteLine(new WebResponseGenerator().GetWebResponse(new WebRequestFactory().MakeWebRequest(model)));
            }
            return 0;
        }
    }
}
