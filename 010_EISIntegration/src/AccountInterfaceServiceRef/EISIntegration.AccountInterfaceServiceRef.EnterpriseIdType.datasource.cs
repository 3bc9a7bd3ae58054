namespace EISIntegration.AccountInterfaceServiceRef {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.276")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://services.platform.intuit.com/v1.5/schema")]
    public enum EnterpriseIdType {
        
        custacctnum,

        contractid,

        brmid,
    }
}
