namespace EISIntegration.CommerceInterfaceServiceRef {
    using System.Diagnostics;
    using System.ServiceModel;
    using System.Xml.Serialization;
    using System.ComponentModel;
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getQuoteForItemsByRealmResponse", WrapperNamespace="http://api.eis.services.platform.intuit.com/v2", IsWrapped=true)]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class getQuoteForItemsByRealmResponse {
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [MessageBodyMemberAttribute(Namespace="http://api.eis.services.platform.intuit.com/v2", Order=0)]
        public Order order;
        
        public getQuoteForItemsByRealmResponse() {
        }
        
        public getQuoteForItemsByRealmResponse(Order order) {
            this.order = order;
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class CommerceInterfacesClient : System.ServiceModel.ClientBase<CommerceInterfaces>, CommerceInterfaces {
        
        public CommerceInterfacesClient() {
        }
        
        public CommerceInterfacesClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public CommerceInterfacesClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CommerceInterfacesClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public CommerceInterfacesClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        lookupSubscriptionByUserResponse CommerceInterfaces.lookupSubscriptionByUser(lookupSubscriptionByUser request) {
            return base.Channel.lookupSubscriptionByUser(request);
        }
        
        public subscription lookupSubscriptionByUser(string userId, Order origOrder) {
            lookupSubscriptionByUser inValue = new lookupSubscriptionByUser();
            inValue.userId = userId;
            inValue.origOrder = origOrder;
            lookupSubscriptionByUserResponse retVal = ((CommerceInterfaces)(this)).lookupSubscriptionByUser(inValue);
            return retVal.subscription;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        getQuoteForItemsByUserResponse CommerceInterfaces.getQuoteForItemsByUser(getQuoteForItemsByUser request) {
            return base.Channel.getQuoteForItemsByUser(request);
        }
        
        public Order getQuoteForItemsByUser(string userId, Order orderToQuote) {
            getQuoteForItemsByUser inValue = new getQuoteForItemsByUser();
            inValue.userId = userId;
            inValue.orderToQuote = orderToQuote;
            getQuoteForItemsByUserResponse retVal = ((CommerceInterfaces)(this)).getQuoteForItemsByUser(inValue);
            return retVal.order;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        authorizePaymentWithProfileByUserResponse CommerceInterfaces.authorizePaymentWithProfileByUser(authorizePaymentWithProfileByUser request) {
            return base.Channel.authorizePaymentWithProfileByUser(request);
        }
        
        public void authorizePaymentWithProfileByUser(string userId, ref payment payment) {
            authorizePaymentWithProfileByUser inValue = new authorizePaymentWithProfileByUser();
            inValue.userId = userId;
            inValue.payment = payment;
            authorizePaymentWithProfileByUserResponse retVal = ((CommerceInterfaces)(this)).authorizePaymentWithProfileByUser(inValue);
            payment = retVal.payment;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        updateBillingProfileByUserResponse CommerceInterfaces.updateBillingProfileByUser(updateBillingProfileByUser request) {
            return base.Channel.updateBillingProfileByUser(request);
        }
        
        public BillingProfile updateBillingProfileByUser(string userId, BillingProfile billingProfileWithUpdates) {
            updateBillingProfileByUser inValue = new updateBillingProfileByUser();
            inValue.userId = userId;
            inValue.billingProfileWithUpdates = billingProfileWithUpdates;
            updateBillingProfileByUserResponse retVal = ((CommerceInterfaces)(this)).updateBillingProfileByUser(inValue);
            return retVal.billingProfile;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        placeOrderByRealmResponse CommerceInterfaces.placeOrderByRealm(placeOrderByRealm request) {
            return base.Channel.placeOrderByRealm(request);
        }
        
        public Order placeOrderByRealm(string userId, Order quotedOrder) {
            placeOrderByRealm inValue = new placeOrderByRealm();
            inValue.userId = userId;
            inValue.quotedOrder = quotedOrder;
            placeOrderByRealmResponse retVal = ((CommerceInterfaces)(this)).placeOrderByRealm(inValue);
            return retVal.order;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        setBillingProfileByUserResponse CommerceInterfaces.setBillingProfileByUser(setBillingProfileByUser request) {
            return base.Channel.setBillingProfileByUser(request);
        }
        
        public BillingProfile setBillingProfileByUser(string userId, BillingProfile newBillingProfile) {
            setBillingProfileByUser inValue = new setBillingProfileByUser();
            inValue.userId = userId;
            inValue.newBillingProfile = newBillingProfile;
            setBillingProfileByUserResponse retVal = ((CommerceInterfaces)(this)).setBillingProfileByUser(inValue);
            return retVal.billingProfile;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        lookupBillingProfilesByRealmResponse CommerceInterfaces.lookupBillingProfilesByRealm(lookupBillingProfilesByRealm request) {
            return base.Channel.lookupBillingProfilesByRealm(request);
        }
        
        public BillingProfile[] lookupBillingProfilesByRealm(string userId, ProductAccount productAccount) {
            lookupBillingProfilesByRealm inValue = new lookupBillingProfilesByRealm();
            inValue.userId = userId;
            inValue.productAccount = productAccount;
            lookupBillingProfilesByRealmResponse retVal = ((CommerceInterfaces)(this)).lookupBillingProfilesByRealm(inValue);
            return retVal.billingProfiles;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        placeUnquotedOrderByUserResponse CommerceInterfaces.placeUnquotedOrderByUser(placeUnquotedOrderByUser request) {
            return base.Channel.placeUnquotedOrderByUser(request);
        }
        
        public Order placeUnquotedOrderByUser(string userId, Order unquotedOrder) {
            placeUnquotedOrderByUser inValue = new placeUnquotedOrderByUser();
            inValue.userId = userId;
            inValue.unquotedOrder = unquotedOrder;
            placeUnquotedOrderByUserResponse retVal = ((CommerceInterfaces)(this)).placeUnquotedOrderByUser(inValue);
            return retVal.order;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        cancelSubscriptionByUserResponse CommerceInterfaces.cancelSubscriptionByUser(cancelSubscriptionByUser request) {
            return base.Channel.cancelSubscriptionByUser(request);
        }
        
        public Asset cancelSubscriptionByUser(string userId, string entitlementOfferingCode, string license) {
            cancelSubscriptionByUser inValue = new cancelSubscriptionByUser();
            inValue.userId = userId;
            inValue.entitlementOfferingCode = entitlementOfferingCode;
            inValue.license = license;
            cancelSubscriptionByUserResponse retVal = ((CommerceInterfaces)(this)).cancelSubscriptionByUser(inValue);
            return retVal.subscription;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        placeOrderByUserResponse CommerceInterfaces.placeOrderByUser(placeOrderByUser request) {
            return base.Channel.placeOrderByUser(request);
        }
        
        public Order placeOrderByUser(string userId, Order quotedOrder) {
            placeOrderByUser inValue = new placeOrderByUser();
            inValue.userId = userId;
            inValue.quotedOrder = quotedOrder;
            placeOrderByUserResponse retVal = ((CommerceInterfaces)(this)).placeOrderByUser(inValue);
            return retVal.order;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        lookupBillingProfilesByUserResponse CommerceInterfaces.lookupBillingProfilesByUser(lookupBillingProfilesByUser request) {
            return base.Channel.lookupBillingProfilesByUser(request);
        }
        
        public BillingProfile[] lookupBillingProfilesByUser(string userId) {
            lookupBillingProfilesByUser inValue = new lookupBillingProfilesByUser();
            inValue.userId = userId;
            lookupBillingProfilesByUserResponse retVal = ((CommerceInterfaces)(this)).lookupBillingProfilesByUser(inValue);
            return retVal.billingProfiles;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        getQuoteForItemsByRealmResponse CommerceInterfaces.getQuoteForItemsByRealm(getQuoteForItemsByRealm request) {
            return base.Channel.getQuoteForItemsByRealm(request);
        }
        
        public Order getQuoteForItemsByRealm(string userId, Order orderToQuote) {
            getQuoteForItemsByRealm inValue = new getQuoteForItemsByRealm();
            inValue.userId = userId;
            inValue.orderToQuote = orderToQuote;
            getQuoteForItemsByRealmResponse retVal = ((CommerceInterfaces)(this)).getQuoteForItemsByRealm(inValue);
            return retVal.order;
        }
    }
}
