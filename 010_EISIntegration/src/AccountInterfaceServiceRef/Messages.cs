// The account service's messages and fault, written from the AccountInterfaces contract (the service's WSDL is not
// here): nothing in the program sets or reads their members, so the messages are their wrappers alone.
namespace EISIntegration.AccountInterfaceServiceRef {
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    // The fault's detail, element EisServiceException in the contract's namespace: .NET's client reads it with the
    // XmlSerializer (SupportFaults), Mono's with the DataContractSerializer, so it carries both forms.
    [System.SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema/fault")]
    [DataContractAttribute(Name="EisServiceException", Namespace="http://api.eis.services.platform.intuit.com/v2")]
    public partial class EisServiceFault {
        /// <summary>
        /// errorType is the first child element of the fault detail. Under the XmlSerializer it is
        /// placed in the v2 namespace, not the type's fault namespace. Under the
        /// DataContractSerializer it takes the data contract's namespace, which is also v2. So both
        /// readers expect errorType in v2. Order 0 is set for each serializer so both expect the
        /// same element sequence. The XmlSerializer requires that once any member of a type sets
        /// Order, every member does; a new member needs its own Order too.
        /// </summary>
        [XmlElementAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        [DataMemberAttribute(Order=0)]
        public ErrorType errorType { get; set; }

        /// <summary>
        /// message follows errorType as the second element (Order 1), in the v2 namespace for both
        /// serializers. The DataContractSerializer reads members in Order sequence, so a detail
        /// that puts message before errorType may not fill both members. Any member added to this
        /// fault needs the same pair of attributes, with the next Order number and the v2 namespace
        /// on the element, so that both runtimes read it the same way.
        /// </summary>
        [XmlElementAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=1)]
        [DataMemberAttribute(Order=1)]
        public string message { get; set; }
    }

    [MessageContractAttribute(WrapperName="lookupAccountByRealm", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupAccountByRealm {
    }

    [MessageContractAttribute(WrapperName="lookupAccountByRealmResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupAccountByRealmResponse {
    }

    [MessageContractAttribute(WrapperName="createAccountByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class createAccountByUser {
    }

    [MessageContractAttribute(WrapperName="createAccountByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class createAccountByUserResponse {
    }

    [MessageContractAttribute(WrapperName="lookupAccountsByAssocRealm", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupAccountsByAssocRealm {
    }

    [MessageContractAttribute(WrapperName="lookupAccountsByAssocRealmResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupAccountsByAssocRealmResponse {
    }

    [MessageContractAttribute(WrapperName="lookupAccountByCustomerAccountNumber", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupAccountByCustomerAccountNumber {
    }

    [MessageContractAttribute(WrapperName="lookupAccountByCustomerAccountNumberResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupAccountByCustomerAccountNumberResponse {
    }

    [MessageContractAttribute(WrapperName="updateAccountByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class updateAccountByUser {
    }

    [MessageContractAttribute(WrapperName="updateAccountByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class updateAccountByUserResponse {
    }

    [MessageContractAttribute(WrapperName="lookupContactByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupContactByUser {
    }

    [MessageContractAttribute(WrapperName="lookupContactByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupContactByUserResponse {
    }

    [MessageContractAttribute(WrapperName="setUserContact", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class setUserContact {
    }

    [MessageContractAttribute(WrapperName="setUserContactResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class setUserContactResponse {
    }

    [MessageContractAttribute(WrapperName="lookupAccountsByRealm", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupAccountsByRealm {
    }

    [MessageContractAttribute(WrapperName="lookupAccountsByRealmResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupAccountsByRealmResponse {
    }

    [MessageContractAttribute(WrapperName="lookupAccountsByUser", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupAccountsByUser {
    }

    [MessageContractAttribute(WrapperName="lookupAccountsByUserResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class lookupAccountsByUserResponse {
    }

    [MessageContractAttribute(WrapperName="createAccountByAssocRealm", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class createAccountByAssocRealm {
    }

    [MessageContractAttribute(WrapperName="createAccountByAssocRealmResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    public partial class createAccountByAssocRealmResponse {
    }
}
