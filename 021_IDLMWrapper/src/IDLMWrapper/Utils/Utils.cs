using System;
using System.Net;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using ROAHelper.ConfigHelper;
using System.Net.Http;

using ManagedCommon.Utils.Tracing;
using ManagedConfigEngine;
using ROAHelper.Utils;
using IxroRel;


namespace IDLMWrapper.Utils
{
    /// <summary>
    /// Class contains all the Utility methods used across the Wrapper
    /// </summary>
    public class Utils
    {
        static QBEnvironment qbEnvironment = QBEnvironment.CreateQBEnvironment();

        public static string GetAuthId()
        {
            return ProxyToQb.GetIAMUserId();
        }

        public static Uri GetIDLMURL()
        {
            Uri iDLMURI = new Uri("https://identity.api.example/v2/graphql");

            // Read IDLM URL override from Dynamic Configuration
            string idlmURLfromDC = qbEnvironment.ReadBaseURLForKey("IDLM_URL");
            // The override must be an absolute URI, otherwise the Uri constructor throws.
            if (!string.IsNullOrEmpty(idlmURLfromDC) && idlmURLfromDC.Length > 0)
            {
                iDLMURI = new Uri(idlmURLfromDC);
            }

            return iDLMURI;
        }

        /// <summary>
        /// Gets Authz Grant URL. 
        /// First checks for the Override value from Dynamic Configuration.
        /// </summary>
        public static Uri GetAuthZGrantURL()
        {
            Uri grantURI = new Uri("https://grants.api.example/v1/realms/bulk_lookup_realm_grants");
            // Checks Dynamic config for any Override
            string grantUrlString = (string)qbEnvironment.ReadBaseURLForKey("GrantURL");
            if (!string.IsNullOrEmpty(grantUrlString) && grantUrlString.Length > 0)
            {
                grantURI = new Uri(grantUrlString + "/v1/realms/bulk_lookup_realm_grants");
            }

            return grantURI;
        }

        public static string GetLocalIPAddress()
        {
            string ipAddress = string.Empty;
            // Every IPv4 address overwrites the previous one, so the last IPv4 entry in the host's
            // list is returned, or an empty string when there is none.
            foreach (var ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (ip.AddressFamily.ToString() == "InterNetwork")
                {
                    ipAddress = ip.ToString();
                }
            }
            return ipAddress;
        }

        /// <summary>
        /// Method to get Value for the specified key from INI
        /// </summary>
        /// <param name="section">Section from config is to be read</param>
        /// <param name="key">Value that needs to be read</param>
        /// <returns>value from the config against the key</returns>
        private static string GetValueFromINI(string section, string key)
        {
            string value = string.Empty;

            var valueBuilder = new StringBuilder(255);
            string qbDataPath = ProxyToQB.GetQBDataFolder();

            string iniLocation = qbDataPath;
            // The data folder path must already end with a directory separator, since the file
            // name is appended directly.
            iniLocation = iniLocation + @"qbw.ini";

            try
            {
                // The buffer holds 255 characters, so longer values come back truncated; a return
                // of 0 means the key is absent or empty, and the result stays empty.
                if (ProxyToQB.GetPrivateProfileString(section, key, "", valueBuilder, 255, iniLocation) > 0)
                {
                    value = valueBuilder.ToString();
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("ID20:IDLMWrapper:Utils:GetValueFromINI: Generic error occurred, errorMessage=" + ex.ToString());
            }

            return value;
        }

        public static IDLMEnums.Utils.IDLMEnabled GetIDLMEnabled()
        {
            // Identity1_0 is the result when neither source supplies a value.
            var returnIDLMEnabled = IDLMEnums.Utils.IDLMEnabled.Identity1_0;

            // The INI setting takes precedence; dynamic configuration is consulted only when the
            // INI value is missing or empty.
            var idlmEnabled = GetValueFromINI("Identity2.0", "EnableIDLMFeature");
            if (!string.IsNullOrEmpty(idlmEnabled))
            {
                // A non null value is read from the .INI file, take the same value to determine the setting
                returnIDLMEnabled = (IDLMEnums.Utils.IDLMEnabled)(Convert.ToInt32(idlmEnabled));
                return returnIDLMEnabled;
            }

            // If the above case did not execute, then read from Dynamic Config
            idlmEnabled = ConfigEngine.Instance.GetValue("Identity2.0", "EnableIDLMFeature");
            if (!string.IsNullOrEmpty(idlmEnabled))
            {
                returnIDLMEnabled = (IDLMEnums.Utils.IDLMEnabled)(Convert.ToInt32(idlmEnabled));
            }

            return returnIDLMEnabled;
        }

        public static string GetIntuitTidFromHeader(HttpRequestMessage request)
        {
            string intuitTid = string.Empty;

            IEnumerable<string> outValues;
            // Only the first value of the header is used; an absent header yields an empty string,
            // and a null request throws.
            if (request.Headers.TryGetValues("intuit_tid", out outValues))
            {
                intuitTid = outValues.FirstOrDefault();
            }

            return intuitTid;
        }
    }
}
