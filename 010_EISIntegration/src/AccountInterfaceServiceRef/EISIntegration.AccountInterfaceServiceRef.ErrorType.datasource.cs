namespace EISIntegration.AccountInterfaceServiceRef {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema/fault")]
    public enum ErrorType {
        
        UNSUPPORTED_LOCALE,
        
        UNSUPPORTED_COUNTRY,
        
        INVALID_LOCALE,
        
        INVALID_COUNTRY,
        
        INTERNAL_ERROR,
        
        UNAUTHORIZED_OFFERINGID,
        
        INVALID_TICKET,
        
        UNAUTHORIZED_USERID,
        
        NEED_TO_PROVIDE_AN_ID_FOR_GET,
        
        PRODUCTITEM_IS_MISSING,
        
        PRODUCTITEM_MISSING_OFFERINGID,
        
        PRODUCTITEM_MISSING_PRODUCTITEM_NUMBER,
        
        PRODUCTITEM_MISSING_ITEM_REF_NUMBER,
        
        PRODUCTITEM_MISSING_ENT_VERSION,
        
        PRODUCTITEM_MISSING_STATUS,
        
        PRODUCTITEM_COULD_NOT_BE_CREATED,
        
        PRODUCTITEM_COULD_NOT_BE_UPDATED,
        
        PRODUCTITEM_ALREADY_EXISTS,
        
        PRODUCTITEM_CANNOT_BE_CREATED_WITH_STATUS_OTHER_THAN_PROVISIONAL_OR_AVAILABLE,
        
        PRODUCTITEM_INVALID_STATUS,
        
        APPLICATION_IS_MISSING,
        
        APPLICATION_HAS_NO_APPLICATION_ID,
        
        [System.Xml.Serialization.XmlEnumAttribute("PRODUCTITEM_INVALID_STATUS")]
        PRODUCTITEM_INVALID_STATUS1,
        
        APPLICATION_IS_MISSING_ITS_ID,
        
        PRODUCT_FROM_PRODUCTITEM_DOES_NOT_EXIST,
        
        ITEM_FROM_PRODUCTITEM_DOES_NOT_EXIST,
        
        CANNOT_FIND_PRODUCTS_WITH_OFFERINGID,
        
        MISSING_ENTITY_FOR_POST_RESPONSE,
        
        MISSING_ENTITY_FOR_GET_RESPONSE,
        
        MISSING_ENTITY_FOR_PUT_RESPONSE,
        
        MISSING_ENTITY_FOR_DELETE_RESPONSE,
        
        UNABLE_TO_ACQUIRE_ID_FROM_ENTITY,
        
        UNABLE_TO_ACCESS_METHOD_TO_ACQUIRE_ID,
        
        ACCESSING_METHOD_TO_ACQUIRE_ID_FAILED,
        
        UNABLE_TO_CREATE_SOURCE_URI,
        
        DS_DUPLICATE_RESOURCE,
        
        DS_RESOURCE_NOT_FOUND,
        
        DS_VALUES_TOO_LARGE,
        
        DS_MISSING_REQUIRED_PROPERTY,
        
        INVALID_EMAIL,
        
        INVALID_PIN,
        
        INVALID_CAN,
        
        INVALID_CACI,
        
        INVALID_USERID,
        
        INVALID_OFFERINGID,
        
        ACCOUNT_INACTIVE,
        
        INVALID_REQUEST,
        
        INVALID_ANOINTED_REALMID,
        
        INVALID_ASSOCIATIVE_REALMID,
        
        MULTIPLE_PRODUCTACCOUNTS,
        
        INVALID_USERCONTACT,
        
        MULTIPLE_USERCONTACTS,
        
        PRODUCTACCOUNT_NOTACTIVE,
        
        PRODUCTACCOUNT_IS_INACTIVE,
        
        ANOINTED_REALMID_SAMEAS_ASSOCIATED_REALMID,
        
        PRODUCT_ACCOUNT_WITH_INVALID_REALM,
        
        FAILED_CREATING_PRODUCTACCOUNT_REALM,
        
        CUSTOMER_ACCOUNT_NO_ADMIN_CONTACT,
        
        CUSTOMER_ACCOUNT_ADMIN_CONTACT_INVALID_AUTHID,
        
        CUSTOMER_ACCOUNT_NULL,
        
        REALM_NOT_ACTIVE,
        
        PRODUCT_ACCOUNT_NULL,
        
        INVALID_REALMID,
        
        UNEXPECTED_SUBSYSTEM_ISSUE,
        
        USER_CONTACT_DOES_NOT_EXIST,
        
        INVALID_USER,
        
        INVALID_REALM_ON_ACTIVE_USERCONTACT,
        
        PRODUCT_ACCOUNT_ACTIVE_WITHOUT_CUSTOMER_DATA_READY,
        
        UNSUPPORTED_ENCODING,
        
        PRODUCT_ACCOUNT_DOES_NOT_EXIST,
        
        USER_CONTACT_EXISTS_WITH_SAME_CAN_CACI,
        
        STATUS_CANNOT_BE_SET_TO_DELETED,
        
        USERID_NOT_VALID_FOR_CAN_CACI,
        
        USERID_NOT_A_MEMBER_OF_REALM,
        
        SYNCHRONIZING_MDMCONTACTS_IAM_UNSUCCESSFUL,
        
        USERID_NOT_ADMIN,
        
        ORDER_NULL,
        
        USERID_AND_CONTACT_AUTHID_DO_NOT_MATCH,
        
        ORDER_LINE_ITEM_NULL,
        
        ORDER_NOT_QUOTED,
        
        PRODUCT_ITEM_REF_NUM_MISSING,
        
        ORDERID_INVALID,
        
        BILLINGPROFILE_NULL,
        
        INVALID_CUSTOMER_ACCOUNT,
        
        INVALID_ORDER_TOTAL,
        
        BUSINESS_CUSTOMER_ACCOUNT_NULL,
        
        BUSINESS_PRIMARY_ADDRESS_NULL,
        
        INVALID_ITEM_REFERENCE_NUMBER,
        
        ITEM_NOT_AVAILABLE,
        
        REALM_ASSOCIATION_DOES_NOT_EXIST,
        
        CCNUMBER_UNTOKENIZED,
        
        EMPTY_CONTACT_LIST,
        
        INVALID_BP,
        
        INVALID_BP_ID,
        
        INVALID_BP_CACI,
        
        INVALID_BP_ADDRESS_ID,
        
        INVALID_BP_PAYMENT_METHOD,
        
        INVALID_ADDRESS,
        
        ORDER_LINE_ITEM_MISSING_UOM,
        
        REALM_ASSOCIATION_COULD_NOT_BE_CREATED,
        
        INVALID_EOC,
        
        INVALID_PRODUCT_ACCOUNT_STATUS,
        
        REALMID_NOT_SUPPORTED_IN_USERCONTACT,
        
        MULTIPLE_GRANTS,
        
        NON_EIS,
        
        NOT_YET_IMPLEMENTED,
    }
}
