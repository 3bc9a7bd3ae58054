// The commerce service's request and response messages, written from CommerceInterfacesClient's use (the service's
// WSDL is not here), in the form of getQuoteForItemsByRealmResponse (Reference.cs).
namespace EISIntegration.CommerceInterfaceServiceRef {
    using System.ServiceModel;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [MessageContractAttribute(WrapperName="lookupSubscriptionByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupSubscriptionByUser {
        /// <summary>
        /// WrapperName gives the wrapper element in the v2 namespace, and the parts sit inside it
        /// in MessageBodyMember Order. Form=Unqualified leaves each part's element, named after its
        /// field, without a namespace. Renaming a field therefore renames its element on the wire.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        /// <summary>
        /// Second part, after userId. The Order's own child elements follow the Order numbers set
        /// in DataContracts.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public Order origOrder;
    }

    [MessageContractAttribute(WrapperName="lookupSubscriptionByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupSubscriptionByUserResponse {
        /// <summary>
        /// Sole part. The element takes its name from the field, which here matches its type's
        /// name.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public subscription subscription;
    }

    [MessageContractAttribute(WrapperName="getQuoteForItemsByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class getQuoteForItemsByUser {
        /// <summary>
        /// Same parts and order as lookupSubscriptionByUser: userId, then an Order under a
        /// different part name.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        /// <summary>
        /// Shares the part name orderToQuote with getQuoteForItemsByRealm.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public Order orderToQuote;
    }

    [MessageContractAttribute(WrapperName="getQuoteForItemsByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class getQuoteForItemsByUserResponse {
        /// <summary>
        /// The quoted Order is a new object deserialized from the reply, separate from the
        /// orderToQuote that was sent.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public Order order;
    }

    [MessageContractAttribute(WrapperName="getQuoteForItemsByRealm", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class getQuoteForItemsByRealm {
        /// <summary>
        /// Parts match getQuoteForItemsByUser exactly, userId first. Only WrapperName sets this
        /// request apart, and it has no realm part.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        /// <summary>
        /// Order 1 keeps orderToQuote after userId inside the wrapper.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public Order orderToQuote;
    }

    [MessageContractAttribute(WrapperName="authorizePaymentWithProfileByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class authorizePaymentWithProfileByUser {
        /// <summary>
        /// Each request in this file puts userId first, as part Order 0.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        /// <summary>
        /// The payment's amount is a decimal, so an unset amount is 0, not absent, in the object
        /// that is serialized.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public payment payment;
    }

    [MessageContractAttribute(WrapperName="authorizePaymentWithProfileByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class authorizePaymentWithProfileByUserResponse {
        /// <summary>
        /// The reply returns a payment of the same type the request sent, under the element
        /// payment.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public payment payment;
    }

    [MessageContractAttribute(WrapperName="updateBillingProfileByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class updateBillingProfileByUser {
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        /// <summary>
        /// Same BillingProfile type as setBillingProfileByUser's part, but a different element
        /// name, because the field name sets it.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public BillingProfile billingProfileWithUpdates;
    }

    [MessageContractAttribute(WrapperName="updateBillingProfileByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class updateBillingProfileByUserResponse {
        /// <summary>
        /// Both billing-profile writes answer with one BillingProfile under the element
        /// billingProfile.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public BillingProfile billingProfile;
    }

    [MessageContractAttribute(WrapperName="placeOrderByRealm", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class placeOrderByRealm {
        /// <summary>
        /// placeOrderByRealm and placeOrderByUser send identical parts, userId then quotedOrder.
        /// Only the wrapper differs.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        /// <summary>
        /// quotedOrder is written second.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public Order quotedOrder;
    }

    [MessageContractAttribute(WrapperName="placeOrderByRealmResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class placeOrderByRealmResponse {
        /// <summary>
        /// The reply's Order comes under the element order, as in the other order replies here.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public Order order;
    }

    [MessageContractAttribute(WrapperName="setBillingProfileByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class setBillingProfileByUser {
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        /// <summary>
        /// newBillingProfile is the only part name that differs from updateBillingProfileByUser's
        /// request.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public BillingProfile newBillingProfile;
    }

    [MessageContractAttribute(WrapperName="setBillingProfileByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class setBillingProfileByUserResponse {
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public BillingProfile billingProfile;
    }

    [MessageContractAttribute(WrapperName="lookupBillingProfilesByRealm", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupBillingProfilesByRealm {
        /// <summary>
        /// Despite the ByRealm wrapper, this request still sends userId first. The realm goes in
        /// the productAccount part that follows.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        /// <summary>
        /// ProductAccount carries only realmId.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public ProductAccount productAccount;
    }

    [MessageContractAttribute(WrapperName="lookupBillingProfilesByRealmResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupBillingProfilesByRealmResponse {
        /// <summary>
        /// XmlElement on an array writes one billingProfiles element per profile straight inside
        /// the wrapper, with no enclosing array element.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public BillingProfile[] billingProfiles;
    }

    [MessageContractAttribute(WrapperName="placeUnquotedOrderByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class placeUnquotedOrderByUser {
        /// <summary>
        /// Same two-part shape as the place-order requests, with the Order under unquotedOrder.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public Order unquotedOrder;
    }

    [MessageContractAttribute(WrapperName="placeUnquotedOrderByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class placeUnquotedOrderByUserResponse {
        /// <summary>
        /// As in the other order replies, the Order comes back under the element order.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public Order order;
    }

    [MessageContractAttribute(WrapperName="cancelSubscriptionByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class cancelSubscriptionByUser {
        /// <summary>
        /// Three parts, the only request here with more than two: userId, then two strings that
        /// name what is cancelled.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        /// <summary>
        /// Plain string with the same name as the entitlementOfferingCode member of Asset and
        /// Order.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public string entitlementOfferingCode;

        /// <summary>
        /// Order 2 puts license last in the wrapper.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=2)]
        public string license;
    }

    [MessageContractAttribute(WrapperName="cancelSubscriptionByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class cancelSubscriptionByUserResponse {
        /// <summary>
        /// The part is named subscription but typed Asset, unlike lookupSubscriptionByUserResponse,
        /// whose subscription part has the subscription type. The type comes from this field's
        /// declaration, not from the element name.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public Asset subscription;
    }

    [MessageContractAttribute(WrapperName="placeOrderByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class placeOrderByUser {
        /// <summary>
        /// Same parts as placeOrderByRealm, under this request's own wrapper.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        public Order quotedOrder;
    }

    [MessageContractAttribute(WrapperName="placeOrderByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class placeOrderByUserResponse {
        /// <summary>
        /// The reply's Order comes back under the element order.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public Order order;
    }

    [MessageContractAttribute(WrapperName="lookupBillingProfilesByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupBillingProfilesByUser {
        /// <summary>
        /// The only request here whose sole part is userId.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public string userId;
    }

    [MessageContractAttribute(WrapperName="lookupBillingProfilesByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupBillingProfilesByUserResponse {
        /// <summary>
        /// Same array form as lookupBillingProfilesByRealmResponse: repeated billingProfiles
        /// elements with no container.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public BillingProfile[] billingProfiles;
    }
}
