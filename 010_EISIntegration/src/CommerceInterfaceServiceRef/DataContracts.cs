// The commerce service's data contracts, written from the client's use (the service's WSDL is not here): only what
// an order, a subscription, a payment, a billing profile, a product account, an asset and a fault carry.
namespace EISIntegration.CommerceInterfaceServiceRef {
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public partial class Order {
        /// <summary>
        /// XmlSerializer writes these elements in ascending Order. Once one member has an Order,
        /// every member must have one. A property added to this type needs the next number, or the
        /// serializer throws when it builds the type.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string orderId { get; set; }

        /// <summary>
        /// An enum can't be null, so an order built without a status carries the enum's zero value.
        /// On read, a missing status element leaves the property at that value.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=1)]
        public OrderStatus status { get; set; }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=2)]
        public string entitlementOfferingCode { get; set; }
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public partial class subscription {
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string entitlementOfferingCode { get; set; }

        /// <summary>
        /// Same Status type as Asset.status, not the OrderStatus that Order uses.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=1)]
        public Status status { get; set; }
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public partial class Asset {
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string entitlementOfferingCode { get; set; }

        /// <summary>
        /// cancelSubscriptionByUser sends a license with an entitlementOfferingCode as plain
        /// strings. Its reply returns this type, which carries both again with a status.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=1)]
        public string license { get; set; }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=2)]
        public Status status { get; set; }
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public partial class payment {
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string billingProfileId { get; set; }

        /// <summary>
        /// decimal can't be null, so a payment built without an amount holds 0 rather than nothing.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=1)]
        public decimal amount { get; set; }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=2)]
        public string authorizationCode { get; set; }
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public partial class BillingProfile {
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string billingProfileId { get; set; }

        /// <summary>
        /// Same element name and type as ProductAccount.realmId.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=1)]
        public string realmId { get; set; }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=2)]
        public CreditCardAccountType creditCardType { get; set; }

        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=3)]
        public Country country { get; set; }
    }

    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public partial class ProductAccount {
        /// <summary>
        /// Sole member. lookupBillingProfilesByRealm sends this type as its productAccount part, so
        /// the realm travels here and not in that request's userId.
        /// </summary>
        [XmlElementAttribute(Form=XmlSchemaForm.Unqualified, Order=0)]
        public string realmId { get; set; }
    }

    // The fault's detail, element EisServiceException in the contract's namespace: .NET's client reads it with the
    // XmlSerializer (SupportFaults), Mono's with the DataContractSerializer, so it carries both forms.
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema/fault")]
    [DataContractAttribute(Name="EisServiceException", Namespace="http://api.eis.services.platform.intuit.com/v2")]
    public partial class EisServiceFault {
        /// <summary>
        /// Both serializers produce the same element here. The XmlElement namespace equals the
        /// DataContract namespace, which DataMember members inherit, and both name the element
        /// after the property. A rename or namespace change has to be made on both attributes.
        /// </summary>
        [XmlElementAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        [DataMemberAttribute(Order=0)]
        public ErrorType errorType { get; set; }

        /// <summary>
        /// The DataContractSerializer expects members in DataMember Order, so message is read after
        /// errorType.
        /// </summary>
        [XmlElementAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        [DataMemberAttribute(Order=1)]
        public string message { get; set; }
    }
}
