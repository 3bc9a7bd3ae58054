#pragma warning disable 1591

namespace EISIntegration.CommerceInterfaceServiceRef {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public enum OrderStatus {
        
        /// <remarks/>
        initial,
        
        /// <remarks/>
        quoted,
        
        /// <remarks/>
        partially_quoted,
        
        /// <remarks/>
        ordered,
        
        /// <remarks/>
        partially_ordered,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public enum Locale {
        
        /// <remarks/>
        en_US,
        
        /// <remarks/>
        en_CA,
        
        /// <remarks/>
        fr_CA,
        
        /// <remarks/>
        en_GB,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public enum CreditCardAccountType {
        
        /// <remarks/>
        Visa,
        
        /// <remarks/>
        MasterCard,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("American Express")]
        AmericanExpress,
        
        /// <remarks/>
        Discover,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public enum ProductItemStatus {
        
        /// <remarks/>
        provisional,
        
        /// <remarks/>
        available,
        
        /// <remarks/>
        unavailable,
        
        /// <remarks/>
        sunset,
        
        /// <remarks/>
        deleted,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public enum Country {
        
        /// <remarks/>
        US,
        
        /// <remarks/>
        CA,
        
        /// <remarks/>
        GB,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public enum ProductItemUOM {
        
        /// <remarks/>
        Day,
        
        /// <remarks/>
        Each,
        
        /// <remarks/>
        Month,
        
        /// <remarks/>
        Year,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public enum Status {
        
        /// <remarks/>
        provisional,
        
        /// <remarks/>
        active,
        
        /// <remarks/>
        inactive,
        
        /// <remarks/>
        deleted,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public enum State {
        
        /// <remarks/>
        local,
        
        /// <remarks/>
        cached,
        
        /// <remarks/>
        @new,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public enum EnterpriseIdType {
        
        /// <remarks/>
        custacctnum,
        
        /// <remarks/>
        contractid,
        
        /// <remarks/>
        brmid,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema/fault")]
    public enum ErrorType {
        
        /// <remarks/>
        UNSUPPORTED_LOCALE,
        
        /// <remarks/>
        UNSUPPORTED_COUNTRY,
        
        /// <remarks/>
        INVALID_LOCALE,
        
        /// <remarks/>
        INVALID_COUNTRY,
        
        /// <remarks/>
        INTERNAL_ERROR,
        
        /// <remarks/>
        UNAUTHORIZED_OFFERINGID,
        
        /// <remarks/>
        INVALID_TICKET,
        
        /// <remarks/>
        UNAUTHORIZED_USERID,
        
        /// <remarks/>
        NEED_TO_PROVIDE_AN_ID_FOR_GET,
        
        /// <remarks/>
        PRODUCTITEM_IS_MISSING,
        
        /// <remarks/>
        PRODUCTITEM_MISSING_OFFERINGID,
        
        /// <remarks/>
        PRODUCTITEM_MISSING_PRODUCTITEM_NUMBER,
        
        /// <remarks/>
        PRODUCTITEM_MISSING_ITEM_REF_NUMBER,
        
        /// <remarks/>
        PRODUCTITEM_MISSING_ENT_VERSION,
        
        /// <remarks/>
        PRODUCTITEM_MISSING_STATUS,
        
        /// <remarks/>
        PRODUCTITEM_COULD_NOT_BE_CREATED,
        
        /// <remarks/>
        PRODUCTITEM_COULD_NOT_BE_UPDATED,
        
        /// <remarks/>
        PRODUCTITEM_ALREADY_EXISTS,
        
        /// <remarks/>
        PRODUCTITEM_CANNOT_BE_CREATED_WITH_STATUS_OTHER_THAN_PROVISIONAL_OR_AVAILABLE,
        
        /// <remarks/>
        PRODUCTITEM_INVALID_STATUS,
        
        /// <remarks/>
        APPLICATION_IS_MISSING,
        
        /// <remarks/>
        APPLICATION_HAS_NO_APPLICATION_ID,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("PRODUCTITEM_INVALID_STATUS")]
        PRODUCTITEM_INVALID_STATUS1,
        
        /// <remarks/>
        APPLICATION_IS_MISSING_ITS_ID,
        
        /// <remarks/>
        PRODUCT_FROM_PRODUCTITEM_DOES_NOT_EXIST,
        
        /// <remarks/>
        ITEM_FROM_PRODUCTITEM_DOES_NOT_EXIST,
        
        /// <remarks/>
        CANNOT_FIND_PRODUCTS_WITH_OFFERINGID,
        
        /// <remarks/>
        MISSING_ENTITY_FOR_POST_RESPONSE,
        
        /// <remarks/>
        MISSING_ENTITY_FOR_GET_RESPONSE,
        
        /// <remarks/>
        MISSING_ENTITY_FOR_PUT_RESPONSE,
        
        /// <remarks/>
        MISSING_ENTITY_FOR_DELETE_RESPONSE,
        
        /// <remarks/>
        UNABLE_TO_ACQUIRE_ID_FROM_ENTITY,
        
        /// <remarks/>
        UNABLE_TO_ACCESS_METHOD_TO_ACQUIRE_ID,
        
        /// <remarks/>
        ACCESSING_METHOD_TO_ACQUIRE_ID_FAILED,
        
        /// <remarks/>
        UNABLE_TO_CREATE_SOURCE_URI,
        
        /// <remarks/>
        DS_DUPLICATE_RESOURCE,
        
        /// <remarks/>
        DS_RESOURCE_NOT_FOUND,
        
        /// <remarks/>
        DS_VALUES_TOO_LARGE,
        
        /// <remarks/>
        DS_MISSING_REQUIRED_PROPERTY,
        
        /// <remarks/>
        INVALID_EMAIL,
        
        /// <remarks/>
        INVALID_PIN,
        
        /// <remarks/>
        INVALID_CAN,
        
        /// <remarks/>
        INVALID_CACI,
        
        /// <remarks/>
        INVALID_USERID,
        
        /// <remarks/>
        INVALID_OFFERINGID,
        
        /// <remarks/>
        ACCOUNT_INACTIVE,
        
        /// <remarks/>
        INVALID_REQUEST,
        
        /// <remarks/>
        INVALID_ANOINTED_REALMID,
        
        /// <remarks/>
        INVALID_ASSOCIATIVE_REALMID,
        
        /// <remarks/>
        MULTIPLE_PRODUCTACCOUNTS,
        
        /// <remarks/>
        INVALID_USERCONTACT,
        
        /// <remarks/>
        MULTIPLE_USERCONTACTS,
        
        /// <remarks/>
        PRODUCTACCOUNT_NOTACTIVE,
        
        /// <remarks/>
        PRODUCTACCOUNT_IS_INACTIVE,
        
        /// <remarks/>
        ANOINTED_REALMID_SAMEAS_ASSOCIATED_REALMID,
        
        /// <remarks/>
        PRODUCT_ACCOUNT_WITH_INVALID_REALM,
        
        /// <remarks/>
        FAILED_CREATING_PRODUCTACCOUNT_REALM,
        
        /// <remarks/>
        CUSTOMER_ACCOUNT_NO_ADMIN_CONTACT,
        
        /// <remarks/>
        CUSTOMER_ACCOUNT_ADMIN_CONTACT_INVALID_AUTHID,
        
        /// <remarks/>
        CUSTOMER_ACCOUNT_NULL,
        
        /// <remarks/>
        REALM_NOT_ACTIVE,
        
        /// <remarks/>
        PRODUCT_ACCOUNT_NULL,
        
        /// <remarks/>
        INVALID_REALMID,
        
        /// <remarks/>
        UNEXPECTED_SUBSYSTEM_ISSUE,
        
        /// <remarks/>
        USER_CONTACT_DOES_NOT_EXIST,
        
        /// <remarks/>
        INVALID_USER,
        
        /// <remarks/>
        INVALID_REALM_ON_ACTIVE_USERCONTACT,
        
        /// <remarks/>
        PRODUCT_ACCOUNT_ACTIVE_WITHOUT_CUSTOMER_DATA_READY,
        
        /// <remarks/>
        UNSUPPORTED_ENCODING,
        
        /// <remarks/>
        PRODUCT_ACCOUNT_DOES_NOT_EXIST,
        
        /// <remarks/>
        USER_CONTACT_EXISTS_WITH_SAME_CAN_CACI,
        
        /// <remarks/>
        STATUS_CANNOT_BE_SET_TO_DELETED,
        
        /// <remarks/>
        USERID_NOT_VALID_FOR_CAN_CACI,
        
        /// <remarks/>
        USERID_NOT_A_MEMBER_OF_REALM,
        
        /// <remarks/>
        SYNCHRONIZING_MDMCONTACTS_IAM_UNSUCCESSFUL,
        
        /// <remarks/>
        USERID_NOT_ADMIN,
        
        /// <remarks/>
        ORDER_NULL,
        
        /// <remarks/>
        USERID_AND_CONTACT_AUTHID_DO_NOT_MATCH,
        
        /// <remarks/>
        ORDER_LINE_ITEM_NULL,
        
        /// <remarks/>
        ORDER_NOT_QUOTED,
        
        /// <remarks/>
        PRODUCT_ITEM_REF_NUM_MISSING,
        
        /// <remarks/>
        ORDERID_INVALID,
        
        /// <remarks/>
        BILLINGPROFILE_NULL,
        
        /// <remarks/>
        INVALID_CUSTOMER_ACCOUNT,
        
        /// <remarks/>
        INVALID_ORDER_TOTAL,
        
        /// <remarks/>
        BUSINESS_CUSTOMER_ACCOUNT_NULL,
        
        /// <remarks/>
        BUSINESS_PRIMARY_ADDRESS_NULL,
        
        /// <remarks/>
        INVALID_ITEM_REFERENCE_NUMBER,
        
        /// <remarks/>
        ITEM_NOT_AVAILABLE,
        
        /// <remarks/>
        REALM_ASSOCIATION_DOES_NOT_EXIST,
        
        /// <remarks/>
        CCNUMBER_UNTOKENIZED,
        
        /// <remarks/>
        EMPTY_CONTACT_LIST,
        
        /// <remarks/>
        INVALID_BP,
        
        /// <remarks/>
        INVALID_BP_ID,
        
        /// <remarks/>
        INVALID_BP_CACI,
        
        /// <remarks/>
        INVALID_BP_ADDRESS_ID,
        
        /// <remarks/>
        INVALID_BP_PAYMENT_METHOD,
        
        /// <remarks/>
        INVALID_ADDRESS,
        
        /// <remarks/>
        ORDER_LINE_ITEM_MISSING_UOM,
        
        /// <remarks/>
        REALM_ASSOCIATION_COULD_NOT_BE_CREATED,
        
        /// <remarks/>
        INVALID_EOC,
        
        /// <remarks/>
        INVALID_PRODUCT_ACCOUNT_STATUS,
        
        /// <remarks/>
        REALMID_NOT_SUPPORTED_IN_USERCONTACT,
        
        /// <remarks/>
        MULTIPLE_GRANTS,
        
        /// <remarks/>
        NON_EIS,
        
        /// <remarks/>
        NOT_YET_IMPLEMENTED,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", ConfigurationName="CommerceInterfaceServiceRef.CommerceInterfaces")]
    public interface CommerceInterfaces {
        
        // CODEGEN: The optional operation parameter 'subscription' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="subscription")]
        lookupSubscriptionByUserResponse lookupSubscriptionByUser(lookupSubscriptionByUser request);
        
        // CODEGEN: The optional operation parameter 'order' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="order")]
        getQuoteForItemsByUserResponse getQuoteForItemsByUser(getQuoteForItemsByUser request);
        
        // CODEGEN: The optional operation parameter 'charge' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        authorizePaymentWithProfileByUserResponse authorizePaymentWithProfileByUser(authorizePaymentWithProfileByUser request);
        
        // CODEGEN: The optional operation parameter 'billingProfile' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="billingProfile")]
        updateBillingProfileByUserResponse updateBillingProfileByUser(updateBillingProfileByUser request);
        
        // CODEGEN: The optional operation parameter 'order' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="order")]
        placeOrderByRealmResponse placeOrderByRealm(placeOrderByRealm request);
        
        // CODEGEN: The optional operation parameter 'billingProfile' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="billingProfile")]
        setBillingProfileByUserResponse setBillingProfileByUser(setBillingProfileByUser request);
        
        // CODEGEN: The optional operation parameter 'billingProfiles' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="lookupBillingProfilesByRealm", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="billingProfiles")]
        lookupBillingProfilesByRealmResponse lookupBillingProfilesByRealm(lookupBillingProfilesByRealm request);
        
        // CODEGEN: The optional operation parameter 'order' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="order")]
        placeUnquotedOrderByUserResponse placeUnquotedOrderByUser(placeUnquotedOrderByUser request);
        
        // CODEGEN: The optional operation parameter 'subscription' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="subscription")]
        cancelSubscriptionByUserResponse cancelSubscriptionByUser(cancelSubscriptionByUser request);
        
        // CODEGEN: The optional operation parameter 'order' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="placeOrderByUser", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="order")]
        placeOrderByUserResponse placeOrderByUser(placeOrderByUser request);
        
        // CODEGEN: The optional operation parameter 'billingProfiles' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="billingProfiles")]
        lookupBillingProfilesByUserResponse lookupBillingProfilesByUser(lookupBillingProfilesByUser request);
        
        // CODEGEN: The optional operation parameter 'order' is not being returned by the operation because it has no message parameter attributes. The parameter information may not be correct.
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(Action="getQuoteForItemsByRealm", ReplyAction="*")]
        [System.ServiceModel.FaultContractAttribute(typeof(EisServiceFault), Action="", Name="EisServiceException")]
        [return: System.ServiceModel.MessageParameterAttribute(Name="order")]
        getQuoteForItemsByRealmResponse getQuoteForItemsByRealm(getQuoteForItemsByRealm request);
    }
}

#pragma warning restore 1591
