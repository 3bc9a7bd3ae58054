using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json.Linq;

namespace QBPayments.EMVParameterDownload
{
    /// <summary>A certificate authority public key of the parameter file.</summary>
    public class CAPKInfo
    {
        public string Rid { get; set; }
        public string Index { get; set; }
        public string Modulus { get; set; }
        public string Exponent { get; set; }
        public string Checksum { get; set; }
    }

    /// <summary>
    /// The EMV parameter file the parameter service sends (JSON): its version ("lastUpdated"), the card applications
    /// whose cards may not fall back to a swipe ("fallbackDisabledAIDs") and the certificate authority public keys
    /// ("capks": rid, index, modulus, exponent, checksum).
    /// </summary>
    public class EMVParameterParser
    {
        private List<string> m_fallbackDisabledAIDs = new List<string>();
        private List<CAPKInfo> m_capks = new List<CAPKInfo>();

        public virtual bool Parse(string paramFilePath)
        {
            try
            {
                JObject file = JObject.Parse(File.ReadAllText(paramFilePath));
                m_fallbackDisabledAIDs = (file["fallbackDisabledAIDs"] ?? new JArray()).Select(aid => (string)aid).ToList();
                m_capks = (file["capks"] ?? new JArray()).Select(capk => capk.ToObject<CAPKInfo>()).ToList();
                return true;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("EMV: parameter file not read: " + ex.Message);
                return false;
            }
        }

        public virtual List<string> GetFallbackDisabledAIDs()
        {
            return m_fallbackDisabledAIDs;
        }

        /// <summary>The file's key for a reader slot's RID and index; null when the file has none.</summary>
        public virtual CAPKInfo GetCAPK(string rid, string index)
        {
            return m_capks.FirstOrDefault(capk => string.Equals(capk.Rid, rid, StringComparison.OrdinalIgnoreCase)
                && string.Equals(capk.Index, index, StringComparison.OrdinalIgnoreCase));
        }
    }
}
