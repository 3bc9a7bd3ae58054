/*
 * Calls a commerce service through its generated WCF client and prints each reply. Run wraps every
 * service command: it makes the client from configuration and starts a CommerceService listening
 * at the client's endpoint address for the duration. It then runs the calls and turns an
 * EisServiceFault into a printed line and exit code 1. Replies are printed generically by
 * reflecting over their public properties. The account contract command makes no calls and only
 * reads the contract description.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Description;
using EISCommerce;
using EISIntegration.AccountInterfaceServiceRef;
using EISIntegration.CommerceInterfaceServiceRef;
using EisServiceFault = EISIntegration.CommerceInterfaceServiceRef.EisServiceFault;

namespace Host.Commands
{
    /// <summary>
    /// 010 commerce service client: CommerceInterfacesClient over its endpoint configuration (Host.exe.config), with the
    /// commerce service stand-in (stubs/EISCommerce) listening at the endpoint's address for the command's run.
    /// </summary>
    public static class EISIntegrationCommands
    {
        /// <summary>Runs the calls with a client from the configuration and the stand-in at its address; a fault is printed.</summary>
        private static int Run(Action<CommerceInterfacesClient> calls)
        {
            // The client is created first because its endpoint address decides where the service
            // listens; the service is disposed before the client when the block ends.
            using (CommerceInterfacesClient client = NewClient())
            using (new CommerceService(client.Endpoint.Address.Uri))
            {
                try
                {
                    calls(client);
                    return 0;
                }
                catch (FaultException<EisServiceFault> fault)
                {
                    Console.WriteLine("EisServiceFault {0}: {1}", fault.Detail.errorType, fault.Detail.message);
                    return 1;
                }
            }
        }

        /// <summary>
        /// The client from the endpoint configuration. Mono's ChannelFactory looks the endpoint's contract name up in the
        /// types of every loaded assembly and stops at the first assembly whose types don't all load (a WPF part's: Mono
        /// has no PresentationFramework); it passes that assembly over the next time, so the client is made again.
        /// </summary>
        public static CommerceInterfacesClient NewClient()
        {
            // The retry budget is the number of assemblies loaded at the start. The exception
            // filter lets the exception escape once tries reaches 0, so with 40 assemblies there
            // are at most 41 attempts.
            for (int tries = AppDomain.CurrentDomain.GetAssemblies().Length; ; tries--)
            {
                try
                {
                    return new CommerceInterfacesClient();
                }
                catch (ReflectionTypeLoadException) when (tries > 0)
                {
                }
            }
        }

        /// <summary>A data contract's members on one line, e.g. <c>Order orderId=Q1 status=quoted ...</c>.</summary>
        private static void Print(object value)
        {
            // Values are joined by string concatenation, so a null property prints as nothing
            // after '=' and an array prints as its type name.
            Console.WriteLine(value == null ? "none" : value.GetType().Name + string.Concat(value.GetType().GetProperties()
                .Select(p => " " + p.Name + "=" + p.GetValue(value))));
        }

        /// <summary>Each of a list that the service sent (none comes back as no list).</summary>
        private static void PrintAll(object[] values)
        {
            // A null list prints nothing rather than throwing.
            foreach (object value in values ?? new object[0])
                Print(value);
        }

        [HostCommand("eis-subscription", "eis-subscription <user> <offering>", "010 the user's subscription to an offering (lookupSubscriptionByUser)")]
        private static int Subscription(string[] args)
        {
            // The order sent carries only the offering code.
            return Run(client => Print(client.lookupSubscriptionByUser(args[0], new Order { entitlementOfferingCode = args[1] })));
        }

        [HostCommand("eis-quote", "eis-quote <user> <offering> [realm]", "010 a quote for an offering, by user or by realm (getQuoteForItemsByUser / ByRealm)")]
        private static int Quote(string[] args)
        {
            var order = new Order { entitlementOfferingCode = args[1] };
            // Only the exact word "realm" selects the realm call; anything else quotes by user.
            return Run(client => Print(args.Length > 2 && args[2] == "realm"
                ? client.getQuoteForItemsByRealm(args[0], order) : client.getQuoteForItemsByUser(args[0], order)));
        }

        [HostCommand("eis-order", "eis-order <user> <offering> [realm|unquoted]",
            "010 an order placed: quoted first (placeOrderByUser / ByRealm), or unquoted (placeUnquotedOrderByUser); then the subscription")]
        private static int PlaceOrder(string[] args)
        {
            // Any third argument other than "unquoted" or "realm" places a quoted order by user.
            // The order is replaced by each reply, so the subscription lookup uses the order the
            // service returned.
            string how = args.Length > 2 ? args[2] : "user";
            var order = new Order { entitlementOfferingCode = args[1] };
            return Run(client =>
            {
                if (how == "unquoted")
                    order = client.placeUnquotedOrderByUser(args[0], order);
                else if (how == "realm")
                    order = client.placeOrderByRealm(args[0], client.getQuoteForItemsByRealm(args[0], order));
                else
                    order = client.placeOrderByUser(args[0], client.getQuoteForItemsByUser(args[0], order));
                Print(order);
                Print(client.lookupSubscriptionByUser(args[0], order));
            });
        }

        [HostCommand("eis-payment", "eis-payment <user> <amount> <card type> <country>",
            "010 a payment authorised with a billing profile set for the user (setBillingProfileByUser, authorizePaymentWithProfileByUser)")]
        private static int Payment(string[] args)
        {
            return Run(client =>
            {
                // This profile has no realm; the id from the service's reply is what the payment
                // refers to.
                BillingProfile profile = client.setBillingProfileByUser(args[0], NewProfile(null, args[2], args[3]));
                // The amount is parsed with the current culture.
                var payment = new payment { billingProfileId = profile.billingProfileId, amount = decimal.Parse(args[1]) };
                // The payment is passed by ref, so the printed payment is whatever the service
                // sent back.
                client.authorizePaymentWithProfileByUser(args[0], ref payment);
                Print(payment);
            });
        }

        [HostCommand("eis-billing", "eis-billing <user> <realm> <card type> <country> [<new card type>]",
            "010 billing profiles: one set, updated, looked up by user and by realm (set / update / lookupBillingProfilesByUser / ByRealm)")]
        private static int Billing(string[] args)
        {
            return Run(client =>
            {
                BillingProfile profile = client.setBillingProfileByUser(args[0], NewProfile(args[1], args[2], args[3]));
                Print(profile);
                if (args.Length > 4)
                {
                    // Only the card type changes on the returned profile before it is sent for
                    // update.
                    profile.creditCardType = ParseEnum<CreditCardAccountType>(args[4]);
                    Print(client.updateBillingProfileByUser(args[0], profile));
                }
                Console.WriteLine("by user:");
                PrintAll(client.lookupBillingProfilesByUser(args[0]));
                Console.WriteLine("by realm {0}:", args[1]);
                // The realm is wrapped in a ProductAccount, with only realmId set.
                PrintAll(client.lookupBillingProfilesByRealm(args[0], new ProductAccount { realmId = args[1] }));
            });
        }

        [HostCommand("eis-cancel", "eis-cancel <user> <offering> <license>", "010 a subscription cancelled (cancelSubscriptionByUser)")]
        private static int Cancel(string[] args)
        {
            return Run(client => Print(client.cancelSubscriptionByUser(args[0], args[1], args[2])));
        }

        [HostCommand("eis-account-contract", "eis-account-contract", "010 the account service contract: operations, their messages and fault")]
        private static int AccountContract(string[] args)
        {
            // Messages[0] is taken as the request and Messages[1] as the reply, and each declared
            // fault is listed with its detail type.
            foreach (OperationDescription operation in ContractDescription.GetContract(typeof(AccountInterfaces)).Operations)
                Console.WriteLine("{0}: {1} -> {2} (fault {3})", operation.Name, operation.Messages[0].Body.WrapperName,
                    operation.Messages[1].Body.WrapperName, string.Join(", ", operation.Faults.Select(f => f.Name + " " + f.DetailType.FullName)));
            return 0;
        }

        private static BillingProfile NewProfile(string realmId, string cardType, string country)
        {
            // Both enum names are case-insensitive, and an unknown one throws ArgumentException;
            // realmId may be null.
            return new BillingProfile { realmId = realmId, creditCardType = ParseEnum<CreditCardAccountType>(cardType), country = ParseEnum<EISIntegration.CommerceInterfaceServiceRef.Country>(country) };
        }

        private static T ParseEnum<T>(string value)
        {
            // Enum.Parse also accepts numeric strings and comma-separated names, so "1" parses to
            // the member with that value.
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }
}
