// Stand-in for the remote commerce (billing) service that 010's CommerceInterfacesClient calls: SOAP 1.1 over HTTP,
// listening on the address it is given (the client's endpoint, on 127.0.0.1). Each request's body element names the
// operation; the stand-in reads it with the contract's own message classes, answers from the orders and billing
// profiles it was sent and keeps, and reports a bad request as an EisServiceFault (detail EisServiceException).
// It answers unpaid: no subscription is active, an order is not placed (it stays quoted, or initial) and a payment is
// not authorised, unless a test's own call has marked the user paid (SetPaid).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using EISIntegration.CommerceInterfaceServiceRef;
using Stubs.FileServer;

namespace EISCommerce
{
    public sealed class CommerceService : LocalHttpServer, CommerceInterfaces
    {
        private const string ContractNamespace = "http://api.eis.services.platform.intuit.com/v2";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly Dictionary<string, Order> m_orders = new Dictionary<string, Order>();
        private readonly Dictionary<string, BillingProfile> m_profiles = new Dictionary<string, BillingProfile>();
        private readonly Dictionary<string, string> m_owners = new Dictionary<string, string>();
        private readonly HashSet<string> m_paidUsers = new HashSet<string>();
        private readonly HashSet<string> m_cancelled = new HashSet<string>();
        private int m_lastId;

        /// <summary>Listens on the address (http://127.0.0.1:port/path/).</summary>
        public CommerceService(Uri address) : base(address.GetLeftPart(UriPartial.Path))
        {
            Start();
        }

        /// <summary>For a test only: the user's orders and payments go through, as if the user had paid.</summary>
        public void SetPaid(string userId)
        {
            lock (m_paidUsers)
                m_paidUsers.Add(userId);
        }

        protected override void Handle(HttpListenerContext context)
        {
            XElement reply;
            try
            {
                XElement request = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                MethodInfo operation = typeof(CommerceInterfaces).GetMethods()
                    .First(m => m.GetParameters()[0].ParameterType.Name == request.Name.LocalName);
                object message = Serializer(operation.GetParameters()[0].ParameterType).Deserialize(request.CreateReader());
                object response;
                lock (m_orders)
                    response = operation.Invoke(this, new[] { message });
                reply = Write(Serializer(operation.ReturnType), response);
            }
            catch (TargetInvocationException ex) when (ex.InnerException is EisFault)
            {
                context.Response.StatusCode = 500;
                var fault = ((EisFault)ex.InnerException).Fault;
                XElement detail = Write(new XmlSerializer(typeof(EisServiceFault), new XmlRootAttribute("EisServiceException") { Namespace = ContractNamespace }), fault);
                reply = new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", fault.message),
                    new XElement("detail", detail));
            }
            var envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap), new XElement(Soap + "Body", reply));
            context.Response.ContentType = "text/xml; charset=utf-8";
            using (var writer = XmlWriter.Create(context.Response.OutputStream))
                envelope.Save(writer);
            context.Response.Close();
        }

        private static XmlSerializer Serializer(Type message)
        {
            return new XmlSerializer(message, new XmlRootAttribute(message.Name) { Namespace = ContractNamespace });
        }

        private static XElement Write(XmlSerializer serializer, object value)
        {
            var document = new XDocument();
            using (XmlWriter writer = document.CreateWriter())
                serializer.Serialize(writer, value);
            return document.Root;
        }

        private static void Require(bool condition, ErrorType error, string message)
        {
            if (!condition)
                throw new EisFault(new EisServiceFault { errorType = error, message = message });
        }

        private bool IsPaid(string userId)
        {
            Require(!string.IsNullOrEmpty(userId), ErrorType.INVALID_USERID, "No user ID.");
            return m_paidUsers.Contains(userId);
        }

        private string NextId(string prefix)
        {
            return prefix + (++m_lastId);
        }

        #region Orders and subscriptions

        private Order Quote(string userId, Order order)
        {
            IsPaid(userId);
            Require(order != null, ErrorType.ORDER_NULL, "No order to quote.");
            Require(!string.IsNullOrEmpty(order.entitlementOfferingCode), ErrorType.INVALID_EOC, "The order names no offering.");
            order.orderId = NextId("Q");
            order.status = OrderStatus.quoted;
            m_orders[order.orderId] = order;
            m_owners[order.orderId] = userId;
            return order;
        }

        private Order Place(string userId, Order order, bool quoted)
        {
            bool paid = IsPaid(userId);
            Require(order != null, ErrorType.ORDER_NULL, "No order to place.");
            if (quoted)
            {
                Require(order.orderId != null && m_orders.ContainsKey(order.orderId) && m_owners[order.orderId] == userId,
                    ErrorType.ORDERID_INVALID, "No quote " + order.orderId + " for this user.");
                order = m_orders[order.orderId];
                Require(order.status == OrderStatus.quoted, ErrorType.ORDER_NOT_QUOTED, "Order " + order.orderId + " is not quoted.");
            }
            else
            {
                Require(!string.IsNullOrEmpty(order.entitlementOfferingCode), ErrorType.INVALID_EOC, "The order names no offering.");
                order.orderId = NextId("O");
                order.status = OrderStatus.initial;
                m_orders[order.orderId] = order;
                m_owners[order.orderId] = userId;
            }
            if (paid)
            {
                order.status = OrderStatus.ordered;
                m_cancelled.Remove(userId + "/" + order.entitlementOfferingCode);
            }
            return order;
        }

        private bool IsActive(string userId, string offeringCode)
        {
            return !m_cancelled.Contains(userId + "/" + offeringCode) && m_orders.Values.Any(o =>
                o.status == OrderStatus.ordered && o.entitlementOfferingCode == offeringCode && m_owners[o.orderId] == userId);
        }

        public lookupSubscriptionByUserResponse lookupSubscriptionByUser(lookupSubscriptionByUser request)
        {
            IsPaid(request.userId);
            Require(request.origOrder != null, ErrorType.ORDER_NULL, "No original order.");
            string code = request.origOrder.entitlementOfferingCode;
            return new lookupSubscriptionByUserResponse
            {
                subscription = new subscription { entitlementOfferingCode = code, status = IsActive(request.userId, code) ? Status.active : Status.inactive }
            };
        }

        public getQuoteForItemsByUserResponse getQuoteForItemsByUser(getQuoteForItemsByUser request)
        {
            return new getQuoteForItemsByUserResponse { order = Quote(request.userId, request.orderToQuote) };
        }

        public getQuoteForItemsByRealmResponse getQuoteForItemsByRealm(getQuoteForItemsByRealm request)
        {
            return new getQuoteForItemsByRealmResponse(Quote(request.userId, request.orderToQuote));
        }

        public placeOrderByUserResponse placeOrderByUser(placeOrderByUser request)
        {
            return new placeOrderByUserResponse { order = Place(request.userId, request.quotedOrder, true) };
        }

        public placeOrderByRealmResponse placeOrderByRealm(placeOrderByRealm request)
        {
            return new placeOrderByRealmResponse { order = Place(request.userId, request.quotedOrder, true) };
        }

        public placeUnquotedOrderByUserResponse placeUnquotedOrderByUser(placeUnquotedOrderByUser request)
        {
            return new placeUnquotedOrderByUserResponse { order = Place(request.userId, request.unquotedOrder, false) };
        }

        public cancelSubscriptionByUserResponse cancelSubscriptionByUser(cancelSubscriptionByUser request)
        {
            IsPaid(request.userId);
            Require(!string.IsNullOrEmpty(request.entitlementOfferingCode), ErrorType.INVALID_EOC, "No offering to cancel.");
            m_cancelled.Add(request.userId + "/" + request.entitlementOfferingCode);
            return new cancelSubscriptionByUserResponse
            {
                subscription = new Asset { entitlementOfferingCode = request.entitlementOfferingCode, license = request.license, status = Status.inactive }
            };
        }

        #endregion

        #region Payments and billing profiles

        private BillingProfile Profile(string userId, string billingProfileId)
        {
            Require(billingProfileId != null && m_profiles.ContainsKey(billingProfileId) && m_owners[billingProfileId] == userId,
                ErrorType.INVALID_BP_ID, "No billing profile " + billingProfileId + " for this user.");
            return m_profiles[billingProfileId];
        }

        public authorizePaymentWithProfileByUserResponse authorizePaymentWithProfileByUser(authorizePaymentWithProfileByUser request)
        {
            bool paid = IsPaid(request.userId);
            Require(request.payment != null, ErrorType.INVALID_BP_PAYMENT_METHOD, "No payment.");
            Profile(request.userId, request.payment.billingProfileId);
            request.payment.authorizationCode = paid ? NextId("A") : null;
            return new authorizePaymentWithProfileByUserResponse { payment = request.payment };
        }

        public setBillingProfileByUserResponse setBillingProfileByUser(setBillingProfileByUser request)
        {
            IsPaid(request.userId);
            Require(request.newBillingProfile != null, ErrorType.BILLINGPROFILE_NULL, "No billing profile.");
            BillingProfile profile = request.newBillingProfile;
            profile.billingProfileId = NextId("BP");
            m_profiles[profile.billingProfileId] = profile;
            m_owners[profile.billingProfileId] = request.userId;
            return new setBillingProfileByUserResponse { billingProfile = profile };
        }

        public updateBillingProfileByUserResponse updateBillingProfileByUser(updateBillingProfileByUser request)
        {
            IsPaid(request.userId);
            Require(request.billingProfileWithUpdates != null, ErrorType.BILLINGPROFILE_NULL, "No billing profile.");
            Profile(request.userId, request.billingProfileWithUpdates.billingProfileId);
            m_profiles[request.billingProfileWithUpdates.billingProfileId] = request.billingProfileWithUpdates;
            return new updateBillingProfileByUserResponse { billingProfile = request.billingProfileWithUpdates };
        }

        private BillingProfile[] Profiles(string userId, Func<BillingProfile, bool> filter)
        {
            IsPaid(userId);
            return m_profiles.Values.Where(p => m_owners[p.billingProfileId] == userId && filter(p)).ToArray();
        }

        public lookupBillingProfilesByUserResponse lookupBillingProfilesByUser(lookupBillingProfilesByUser request)
        {
            return new lookupBillingProfilesByUserResponse { billingProfiles = Profiles(request.userId, p => true) };
        }

        public lookupBillingProfilesByRealmResponse lookupBillingProfilesByRealm(lookupBillingProfilesByRealm request)
        {
            Require(request.productAccount != null, ErrorType.PRODUCT_ACCOUNT_NULL, "No product account.");
            return new lookupBillingProfilesByRealmResponse
            {
                billingProfiles = Profiles(request.userId, p => p.realmId == request.productAccount.realmId)
            };
        }

        #endregion


        private sealed class EisFault : Exception
        {
            public EisFault(EisServiceFault fault) : base(fault.message)
            {
                Fault = fault;
            }

            public EisServiceFault Fault { get; }
        }
    }
}
