/*
 * Drives the commerce service client built by EISIntegrationCommands.NewClient against a
 * CommerceService that each test instance starts at the client's endpoint address. The tests cover
 * subscriptions, quotes, orders, payments, billing profiles, cancellation and typed faults. xUnit
 * creates one instance per test, so each test gets a new client and service, and state such as
 * SetPaid does not carry between tests. The last test reads the account contract by reflection
 * without calling any service.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Description;
using EISCommerce;
using EISIntegration.CommerceInterfaceServiceRef;
using Host.Commands;
using Xunit;
using Account = EISIntegration.AccountInterfaceServiceRef;

namespace Tests
{
    /// <summary>
    /// The commerce service client from its endpoint configuration (the Host's App.config, which is also Tests.dll.config),
    /// as the Host makes it, against the commerce service stand-in listening at the endpoint's address.
    /// </summary>
    public class EISIntegrationTests : IDisposable
    {
        /// <summary>
        /// The client is built in the field initializer, before the constructor runs, because the
        /// constructor needs its endpoint address to start the service.
        /// </summary>
        private readonly CommerceInterfacesClient m_client = EISIntegrationCommands.NewClient();
        private readonly CommerceService m_service;

        public EISIntegrationTests()
        {
            m_service = new CommerceService(m_client.Endpoint.Address.Uri);
        }

        public void Dispose()
        {
            // Abort tears the channel down without the exchange Close would attempt, and it does
            // not throw on a faulted channel.
            m_client.Abort();
            m_service.Dispose();
        }

        [Fact]
        public void UnpaidUserHasNoActiveSubscription()
        {
            // The user was never marked paid, so the subscription found is inactive but keeps the
            // offering code.
            subscription found = m_client.lookupSubscriptionByUser("u1", new Order { entitlementOfferingCode = "PAYROLL" });

            Assert.Equal("PAYROLL", found.entitlementOfferingCode);
            Assert.Equal(Status.inactive, found.status);
        }

        [Fact]
        public void QuoteByUserAndByRealmComesBackQuoted()
        {
            Order byUser = m_client.getQuoteForItemsByUser("u1", new Order { entitlementOfferingCode = "PAYROLL" });
            Order byRealm = m_client.getQuoteForItemsByRealm("u1", new Order { entitlementOfferingCode = "PAYROLL" });

            Assert.Equal(OrderStatus.quoted, byUser.status);
            Assert.Equal("PAYROLL", byRealm.entitlementOfferingCode);
            // The quotes by user and by realm get different order IDs.
            Assert.NotEqual(byUser.orderId, byRealm.orderId);
        }

        [Fact]
        public void OrderIsPlacedOnlyOnceThePaymentGoesThrough()
        {
            Order unpaid = m_client.placeOrderByUser("u1", m_client.getQuoteForItemsByUser("u1", new Order { entitlementOfferingCode = "PAYROLL" }));
            // Placing a quoted order before payment leaves it quoted, and an unquoted order comes
            // back initial.
            Assert.Equal(OrderStatus.quoted, unpaid.status);
            Assert.Equal(OrderStatus.initial, m_client.placeUnquotedOrderByUser("u1", new Order { entitlementOfferingCode = "PAYROLL" }).status);

            // Once u1 is marked paid on the service, the same quoted order placed through the
            // realm operation goes through.
            m_service.SetPaid("u1");
            Order paid = m_client.placeOrderByRealm("u1", unpaid);

            Assert.Equal(OrderStatus.ordered, paid.status);
            Assert.Equal(Status.active, m_client.lookupSubscriptionByUser("u1", paid).status);
        }

        [Fact]
        public void PaymentIsNotAuthorisedAndComesBackThroughRef()
        {
            BillingProfile profile = m_client.setBillingProfileByUser("u1", new BillingProfile { creditCardType = CreditCardAccountType.Visa });
            var payment = new payment { billingProfileId = profile.billingProfileId, amount = 49.95m };

            // The payment goes by ref and comes back with its amount but without an authorization
            // code.
            m_client.authorizePaymentWithProfileByUser("u1", ref payment);

            Assert.Equal(49.95m, payment.amount);
            Assert.Null(payment.authorizationCode);
        }

        [Fact]
        public void BillingProfilesAreSetUpdatedAndLookedUpByUserAndRealm()
        {
            BillingProfile first = m_client.setBillingProfileByUser("u1", new BillingProfile { realmId = "R1", creditCardType = CreditCardAccountType.Visa });
            m_client.setBillingProfileByUser("u1", new BillingProfile { realmId = "R2", country = Country.CA });
            // The card type is changed only locally; the update call sends it.
            first.creditCardType = CreditCardAccountType.AmericanExpress;

            Assert.Equal(CreditCardAccountType.AmericanExpress, m_client.updateBillingProfileByUser("u1", first).creditCardType);
            // Both of u1's profiles are counted, but the realm lookup returns only the R1 profile,
            // carrying the updated card type.
            Assert.Equal(2, m_client.lookupBillingProfilesByUser("u1").Length);
            BillingProfile inRealm = Assert.Single(m_client.lookupBillingProfilesByRealm("u1", new ProductAccount { realmId = "R1" }));
            Assert.Equal(CreditCardAccountType.AmericanExpress, inRealm.creditCardType);
        }

        [Fact]
        public void CancelledSubscriptionComesBackAsAnInactiveAsset()
        {
            Asset asset = m_client.cancelSubscriptionByUser("u1", "PAYROLL", "LIC-1");

            Assert.Equal("LIC-1", asset.license);
            Assert.Equal(Status.inactive, asset.status);
        }

        [Fact]
        public void ServiceFaultSurfacesAsEisServiceFault()
        {
            // The order ID Q404, and the billing profile ID BP404 at 501, are answered with typed
            // faults whose Detail carries the error type.
            var fault = Assert.Throws<FaultException<EisServiceFault>>(() => m_client.placeOrderByUser("u1", new Order { orderId = "Q404" }));
            Assert.Equal(ErrorType.ORDERID_INVALID, fault.Detail.errorType);

            var missing = new payment { billingProfileId = "BP404" };
            fault = Assert.Throws<FaultException<EisServiceFault>>(() => m_client.authorizePaymentWithProfileByUser("u1", ref missing));
            Assert.Equal(ErrorType.INVALID_BP_ID, fault.Detail.errorType);
        }

        [Fact]
        public void AccountContractWrapsEachOperationAndTypesItsFault()
        {
            ContractDescription contract = ContractDescription.GetContract(typeof(Account.AccountInterfaces));

            // Each of the ten operations has its request as the first message and its response as
            // the second. Each response wrapper is the operation name plus Response, every request
            // wrapper shares one namespace, and each operation has exactly one fault, typed as the
            // account EisServiceFault.
            Assert.Equal(10, contract.Operations.Count);
            foreach (OperationDescription operation in contract.Operations)
            {
                Assert.Equal(operation.Name + "Response", operation.Messages[1].Body.WrapperName);
                Assert.Equal("http://api.eis.services.platform.intuit.com/v2", operation.Messages[0].Body.WrapperNamespace);
                Assert.Equal(typeof(Account.EisServiceFault), Assert.Single(operation.Faults).DetailType);
            }
        }
    }
}
