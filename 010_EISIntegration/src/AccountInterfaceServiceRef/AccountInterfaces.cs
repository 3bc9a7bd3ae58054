namespace EISIntegration.AccountInterfaceServiceRef {
    using System.ServiceModel;
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", ConfigurationName="AccountInterfaceServiceRef.AccountInterfaces")]
    public interface AccountInterfaces {
        
        [OperationContractAttribute(Action="", ReplyAction="*")]
        [FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="customerAccount")]
        lookupAccountByRealmResponse lookupAccountByRealm(lookupAccountByRealm request);
        
        [OperationContractAttribute(Action="", ReplyAction="*")]
        [FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="customerAccount")]
        createAccountByUserResponse createAccountByUser(createAccountByUser request);
        
        [OperationContractAttribute(Action="", ReplyAction="*")]
        [FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="customerAccounts")]
        lookupAccountsByAssocRealmResponse lookupAccountsByAssocRealm(lookupAccountsByAssocRealm request);
        
        [OperationContractAttribute(Action="", ReplyAction="*")]
        [FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="customerAccount")]
        lookupAccountByCustomerAccountNumberResponse lookupAccountByCustomerAccountNumber(lookupAccountByCustomerAccountNumber request);
        
        [OperationContractAttribute(Action="", ReplyAction="*")]
        [FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="customerAccount")]
        updateAccountByUserResponse updateAccountByUser(updateAccountByUser request);
        
        [OperationContractAttribute(Action="", ReplyAction="*")]
        [FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="userContacts")]
        lookupContactByUserResponse lookupContactByUser(lookupContactByUser request);
        
        [OperationContractAttribute(Action="", ReplyAction="*")]
        [FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="userContact")]
        setUserContactResponse setUserContact(setUserContact request);
        
        [OperationContractAttribute(Action="", ReplyAction="*")]
        [FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="customerAccounts")]
        lookupAccountsByRealmResponse lookupAccountsByRealm(lookupAccountsByRealm request);
        
        [OperationContractAttribute(Action="lookupAccountsByUser", ReplyAction="*")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: MessageParameterAttribute(Name="customerAccounts")]
        lookupAccountsByUserResponse lookupAccountsByUser(lookupAccountsByUser request);
        
        [OperationContractAttribute(Action="", ReplyAction="*")]
        [FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="customerAccount")]
        createAccountByAssocRealmResponse createAccountByAssocRealm(createAccountByAssocRealm request);
    }
}
