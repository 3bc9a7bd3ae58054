using System;
using Newtonsoft.Json;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Configurations
{
    /// <summary>
    /// One app registered with a company realm (IConfigurationManager.AddQBAppData / GetQBAppDataForUser /
    /// GetAppConfigTime / GetAppTopicUid): the Windows user it is registered for (SID), its configuration time and topic.
    /// </summary>
    public class QBAppData
    {
        [JsonProperty("AppId")]
        public string AppId { get; set; }

        [JsonProperty("UserSID")]
        public string UserSID { get; set; }

        [JsonProperty("ConfigTime")]
        public long ConfigTime { get; set; }

        [JsonProperty("TopicUid")]
        public string TopicUid { get; set; }
    }
}
