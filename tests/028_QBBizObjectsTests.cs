/*
 * Tests call the biz objects, which get their values from the native host. Each test sets QBHOST_
 * variables keyed by prefix and name, and the host writes what it is asked to do into a log file
 * under the test's folder. The constructor sets the settings and log paths, and every extra
 * variable goes through HostValue so Dispose can clear it. The SPA migration test instead runs a
 * local HTTP service and checks the JSON it returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using QBBizObjects.BizInterOps;
using QBBizObjects.BizInterOps.Payments;
using QBBizObjects.Managers;
using QBBizObjects.Utils.Payments;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The biz objects over the native host stand-in: its values come from QBHOST_* variables and a settings file of
    /// the test's own, what they send it is read back from its log.
    /// </summary>
    [Collection("NativeHost")]
    public class QBBizObjectsTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "qbbizobjects-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Grows with each HostValue call; Dispose clears every key in it.
        /// </summary>
        private readonly List<string> m_keys = new List<string> { "QBHOST_LOG", "QBHOST_SETTINGS" };

        public QBBizObjectsTests()
        {
            Directory.CreateDirectory(m_dir);
            Environment.SetEnvironmentVariable("QBHOST_LOG", Path.Combine(m_dir, "host.log"));
            Environment.SetEnvironmentVariable("QBHOST_SETTINGS", Path.Combine(m_dir, "host.settings"));
        }

        public void Dispose()
        {
            m_keys.ForEach(key => Environment.SetEnvironmentVariable(key, null));
            Directory.Delete(m_dir, true);
        }

        private void HostValue(string key, string value)
        {
            // The QBHOST_ prefix is added here, so callers pass the bare key.
            m_keys.Add("QBHOST_" + key);
            Environment.SetEnvironmentVariable("QBHOST_" + key, value);
        }

        private string HostLog()
        {
            string path = Path.Combine(m_dir, "host.log");
            // No log file yet means nothing was sent, which reads as an empty string.
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        [Fact]
        public void PreferenceReadsAceValuesAndExpressionsAndSendsCommands()
        {
            // ACE values are looked up under ACE. plus the key.
            HostValue("ACE.Test.PrefUrl", "https://pay.test");
            // An expression is keyed by its whole text; the value true makes it evaluate true.
            HostValue("AceExpression.Test.On && !Test.Off", "true");
            var preference = new QBPreference();
            Assert.Equal("https://pay.test", preference.getAceValue("Test.PrefUrl"));
            Assert.True(preference.evaluateAceExpression("Test.On && !Test.Off"));
            // An expression with no value set evaluates false.
            Assert.False(preference.evaluateAceExpression("Test.Unknown"));
            preference.runQBCommand("qbw:TestNow");
            preference.runQBCommandDelayed("qbw:TestLater");
            // Both commands reach the log, the delayed one under its own verb.
            Assert.Contains("RunQBCommand qbw:TestNow", HostLog());
            Assert.Contains("RunQBCommandDelayed qbw:TestLater", HostLog());
        }

        [Fact]
        public void DbAndUserPreferencesAreKeptApart()
        {
            var preference = new QBPreference();
            preference.setDbPreference("Test.PrefKey", "company");
            Assert.Equal("company", preference.getDBPreference("Test.PrefKey"));
            // A value saved as a database preference is not seen as a user preference, which reads
            // as empty.
            Assert.Equal("", preference.getUserPreference("Test.PrefKey"));
        }

        [Fact]
        public void NAuthBizLogicReadsCompanyDataAndKeepsWhatIsWritten()
        {
            HostValue("AuthInfo.LegalCompanyName", "Test Builders");
            HostValue("AuthInfo.QBUserID", "7");
            var logic = new NAuthBizLogic { AuthEnv = "PROD" };
            Assert.Equal("Test Builders", logic.LegalCompanyName);
            // The user id arrives as text and is read as the integer 7.
            Assert.Equal(7, logic.QBUserID);
            Assert.Equal("PROD", logic.AuthEnv);
            // An unset value comes back as an empty string.
            Assert.Equal("", logic.LicenseNumber);
        }

        [Fact]
        public void SdkSessionProcessesARequestAndRefusesAnUnknownTicket()
        {
            // Canned response body for a vendor query.
            HostValue("QBXML.VendorQueryRs", "<VendorRet><Name>Test Vendor</Name></VendorRet>");
            var sdk = new QBSDKBizLogic();
            sdk.OpenConnection("", "Tests");
            // BeginSession is invoked by reflection; its second argument is built from the raw
            // value 1 for the enum type the method declares.
            var beginSession = typeof(QBSDKBizLogic).GetMethod("BeginSession");
            string ticket = (string)beginSession.Invoke(sdk, new[] { "test.qbw", Enum.ToObject(beginSession.GetParameters()[1].ParameterType, 1) });
            string response = sdk.ProcessRequest(ticket, "<QBXML><QBXMLMsgsRq><VendorQueryRq requestID=\"4\"/></QBXMLMsgsRq></QBXML>");
            // The response echoes requestID 4 with status code 0.
            Assert.Contains("<VendorQueryRs requestID=\"4\" statusCode=\"0\"", response);
            Assert.Contains("<Name>Test Vendor</Name>", response);
            sdk.EndSession(ticket);
            // After EndSession, the same ticket gets an empty response.
            Assert.Equal("", sdk.ProcessRequest(ticket, "<QBXML><QBXMLMsgsRq/></QBXML>"));
            sdk.CloseConnection();
        }

        [Fact]
        public void ECheckFindsTheCustomerIdAndCompanyAuthId()
        {
            HostValue("CustomerID.Test Customer", "8000-TEST");
            HostValue("PaymentAuthId", "PAY-TEST");
            var echeck = new ECheckBizLogic();
            Assert.Equal("8000-TEST", echeck.getCustomerID("Test Customer"));
            // A customer with no value set gives an empty id.
            Assert.Equal("", echeck.getCustomerID("No Such Customer"));
            Assert.Equal("PAY-TEST", echeck.getCompanyAuthId());
        }

        [Fact]
        public void CurrentTransactionReadsTheOpenCardTransaction()
        {
            HostValue("Txn.NameOnCard", "Test Card");
            HostValue("Txn.AmountDollars", "12");
            HostValue("Txn.AmountCents", "5");
            var transaction = new CurrentTransaction();
            Assert.Equal("{\"objectversion\":\"1.0\",\"NameOnCard\":\"Test Card\",\"Dollars\":\"12\",\"Cents\":\"5\"}",
                transaction.getCurrentTransaction(3));
            // Setting the status message returns 1.
            Assert.Equal(1, transaction.setTransactionStatusMessage("Approved"));
        }

        [Fact]
        public void SpaMigrationGetSendsAuthAndEmailsAndFailsWithoutAuth()
        {
            // Local service on port 18731, stopped when the using block ends.
            using (var service = new SPAService.SPAMigrationService(18731))
            {
                service.Add("owner@test.example", "MIGRATED", "ORD-1", "MA-9");
                var model = new SPATaskModel { URL = service.Url, AuthId = "AUTH-1", IPPEmail = "owner@test.example", TimeOutPerCall = 5000 };
                // The response echoes the record for the email plus the authId sent.
                string response = new WebResponseGenerator().GetWebResponse(new WebRequestFactory().MakeWebRequest(model));
                Assert.Equal("{\"emailAddress\":\"owner@test.example\",\"status\":\"MIGRATED\",\"orderId\":\"ORD-1\",\"merchantAccountNumber\":\"MA-9\",\"authId\":\"AUTH-1\"}", response);
                model.AuthId = "";
                // Without an AuthId, the request fails with WebException.
                Assert.Throws<WebException>(() => new WebResponseGenerator().GetWebResponse(new WebRequestFactory().MakeWebRequest(model)));
            }
        }
    }
}
