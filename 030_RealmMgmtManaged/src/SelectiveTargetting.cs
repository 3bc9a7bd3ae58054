/*
 * Declares three data-contract types whose members are all public string fields. They serialize
 * under their own field names because no DataMember Name is given.
 */
using System.Runtime.Serialization;
using ManagedCommon.Utils.Tracing;

namespace RealmMgmtManaged
{
    [DataContract]
    public class selectiveTargetPayload
    {
        [DataMember]
        public string payload;
    }

    /// <summary>
    /// Holds eight targeting values.
    /// </summary>
    [DataContract]
    public class selectiveTarget
    {
        [DataMember]
        public string so;
        [DataMember]
        public string msd;
        [DataMember]
        public string cv;
        [DataMember]
        public string bk;
        [DataMember]
        public string cff;
        [DataMember]
        public string usc;
        [DataMember]
        public string iscff;
        [DataMember]
        public string isusc;
    }

    [DataContract]
    public class SelectiveTargettingData
    {
        [DataMember]
        public string qbdtmajorversion;
        [DataMember]
        public string sku;
    }
}
