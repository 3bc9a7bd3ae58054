/*
 * Checks the JSON and checks of CompanyFileInfoReader against host values supplied through
 * QBHOST_-prefixed environment variables. The constructor sets a base company, and HostValue
 * records every name it sets so that Dispose can clear them all. That lets a test add values
 * without leaking them into other tests.
 */
using System;
using System.Collections.Generic;
using QBNativeBridge.DataAccess;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Company file info over the native host stand-in and its AuthInfo COM stand-in: the host's values come from
    /// QBHOST_* variables.
    /// </summary>
    [Collection("NativeHost")]
    public class QBNativeBridgeDataAccessTests : IDisposable
    {
        /// <summary>
        /// Holds every variable name set, including names a test adds later, for Dispose to clear.
        /// </summary>
        private readonly List<string> m_keys = new List<string>();
        private readonly CompanyFileInfoReader m_reader = new CompanyFileInfoReader();

        public QBNativeBridgeDataAccessTests()
        {
            HostValue("AuthInfo.CompanyName", "Test Co");
            HostValue("AuthInfo.LegalCompanyName", "Test Co LLC");
            HostValue("AuthInfo.LegalCity", "Bayshore");
            HostValue("AuthInfo.LegalCountry", "US");
            HostValue("AuthInfo.SSNNumber", "123-45-6789");
            HostValue("DRATETIARealmId", "9130350");
            HostValue("QIM.UserAuthID", "USER-42");
        }

        public void Dispose()
        {
            m_keys.ForEach(key => Environment.SetEnvironmentVariable(key, null));
        }

        private void HostValue(string key, string value)
        {
            m_keys.Add("QBHOST_" + key);
            // The reader picks up the variable on its next call, as the EIN check in the BOI test
            // shows.
            Environment.SetEnvironmentVariable("QBHOST_" + key, value);
        }

        [Fact]
        public void CompanyFileInfoIsTheCompanyDataAsJson()
        {
            // Every field with no host value comes back as an empty string, and Result reports
            // status 1.
            Assert.Equal("{\"businessInfo\":{\"Name\":\"Test Co\",\"Phone\":\"\",\"BusinessAddress\":{\"Address1\":\"\",\"Address2\":\"\","
                + "\"City\":\"Bayshore\",\"State\":\"\",\"Zip\":\"\",\"Country\":\"US\"},\"EMail\":\"\",\"Fax\":\"\",\"IndustryName\":\"\","
                + "\"IndustryCategory\":\"\",\"BusinessType\":\"\"},\"Result\":{\"Status\":\"1\",\"Message\":\"Success\"}}",
                m_reader.getCompanyFileInfoJSON());
        }

        [Fact]
        public void BoiDataTakesTheEinElseTheSsn()
        {
            string bySsn = m_reader.getCompanyDataForBOI();
            // With no EIN set, the SSN is used as the tax id.
            Assert.StartsWith("{\"name\":\"Test Co LLC\",\"taxId\":{\"type\":\"SSN\",\"taxNumber\":\"123-45-6789\"}", bySsn);
            Assert.EndsWith("\"realmId\":\"9130350\",\"userAuthId\":\"USER-42\"}", bySsn);
            HostValue("EIN", "12-3456789");
            // Once an EIN is set, it is used in place of the SSN.
            Assert.Contains("\"taxId\":{\"type\":\"EIN\",\"taxNumber\":\"12-3456789\"}", m_reader.getCompanyDataForBOI());
        }

        [Fact]
        public void EinIsCheckedAndRealmIdRead()
        {
            // Nine digits pass with or without the hyphen. Too few digits fail, and so do all
            // zeros.
            Assert.True(m_reader.isValidEIN("12-3456789"));
            Assert.True(m_reader.isValidEIN("123456789"));
            Assert.False(m_reader.isValidEIN("12-34567"));
            Assert.False(m_reader.isValidEIN("00-0000000"));
            Assert.Equal("9130350", m_reader.getQBCoreRealmID());
        }

        [Fact]
        public void FundingJsonComesFromTheHostElseTheErrorResponse()
        {
            HostValue("LoanEligibilityDetails.2020", "{\"eligible\":\"1\"}");
            HostValue("FactsForFundingSupport", "{\"employees\":\"12\"}");
            HostValue("CompanyGuid", "{A1B2-C3D4}");
            Assert.Equal("{\"eligible\":\"1\"}", m_reader.getPaycheckProtectionDataJSON("2020"));
            // With no forgiveness value set, the failure JSON with status 0 is returned.
            Assert.Equal("{\"status\":\"0\",\"message\":\"Failed\"}", m_reader.getPPPForgivenessDataJSON("2020"));
            Assert.Equal("{\"employees\":\"12\"}", m_reader.getFactsForFundingJSON());
            Assert.Equal("{A1B2-C3D4}", m_reader.getCompanyGUID());
        }
    }
}
