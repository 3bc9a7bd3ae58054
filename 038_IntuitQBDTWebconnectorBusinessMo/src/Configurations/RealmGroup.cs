using System;
using Newtonsoft.Json;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    /// <summary>
    /// One company realm set up for the web connector: its group id, the company file, the identity slot it signs in
    /// with, and whether it is enabled (IConfigurationManager.AddRealm / UpdateRealm / IsRealmEnabled).
    /// </summary>
    public class RealmGroup
    {
        [JsonProperty("GroupId")]
        public string GroupId { get; set; }

        [JsonProperty("RealmId")]
        public string RealmId { get; set; }

        [JsonProperty("CompanyFilePath")]
        public string CompanyFilePath { get; set; }

        [JsonProperty("IdentitySlot")]
        public string IdentitySlot { get; set; }

        [JsonProperty("Enabled")]
        public bool Enabled { get; set; }
    }
}
