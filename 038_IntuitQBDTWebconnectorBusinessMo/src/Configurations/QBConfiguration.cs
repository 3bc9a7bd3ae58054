/*
 * Defines the JSON shape of the stored configuration for Newtonsoft.Json: a machine identifier,
 * realm groups, and per-realm lists of app data.
 */
using System;
using Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    public class QBConfiguration
    {

        /// <summary>
        /// Required.Always makes deserialization fail when the key is missing. The initializer
        /// creates a fresh GUID for each new instance, and a deserialized value replaces it through
        /// the private setter.
        /// </summary>
        [JsonProperty("MachineIdentifier", Required = Required.Always)]
        public string MachineIdentifier { get; private set; } = Guid.NewGuid().ToString();

        [JsonProperty("RealmGroups", Required = Required.Always)]
        public List<RealmGroup> RealmGroups { get; set; } = new List<RealmGroup>();

        /// <summary>
        /// This key is optional, so when it is absent the empty list from the initializer stays.
        /// </summary>
        [JsonProperty("QBFilesConfiguration")]
        public List<QBFileInstanceConfiguration> QBFilesConfiguration { get; set; } = new List<QBFileInstanceConfiguration>();
    }

    public class QBFileInstanceConfiguration
    {
        [JsonProperty("RealmId", Required = Required.Always)]
        public string RealmId { get; set; }

        [JsonProperty("QBAppGroup", Required = Required.Always)]
        public List<QBAppData> QBAppGroup { get; set; } = new List<QBAppData>();
    }
}
