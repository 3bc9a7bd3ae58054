/*
 * Exercises the payments module's sign-in, script and page bridges, receipt upload, card-reader
 * workflow, parameter-download queue and connection-string parsing against a company database and
 * host settings made fresh for each test. The constructor creates a unique temporary directory,
 * signs in a new user, points the host's SETTINGS, LOG and DBConnectionString values at files in
 * that directory, loads the payments schema into the company database, then resets the shared
 * sign-in and identity singletons before signing in to identity again. Dispose disconnects the
 * reader if a workflow was started, sets every recorded host key back to null and deletes the
 * directory. The sign-in objects, EmvProcessor and the reader are process-wide, so each test first
 * sets the state it relies on.
 */
using System;
using System.Collections.Generic;
using System.Data.EntityClient;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Bbpos.BBDevice.ClassicDesktop;
using iAnywhere.Data.SQLAnywhere;
using IxroRel;
using Newtonsoft.Json.Linq;
using QBBizObjects.BizInterOps.Payments;
using QBPayments;
using QBPayments.DataAccess;
using QBPayments.EMVParameterDownload;
using QBPayments.PaymentsIdentity;
using ROAHelper.Model;
using ROAHelper.Utils;
using Stubs.CardReader;
using Stubs.PaymentsServices;
using TaskQueue;
using TaskQueue.PTQTaskFactory;
using Xunit;
using SharedSignIn = QBPayments.Deprecated.QBPaymentsSignIn;

namespace Tests
{
    /// <summary>
    /// The payments module (022) on a company file of its own (SQLite, 022's schema), the identity stand-in as the
    /// sign-in service, the payments services' and card reader's stand-ins; host values are QBHOST_* variables and a
    /// settings file of the test's own.
    /// </summary>
    [Collection("host settings")]
    public class QBPaymentsTests : IDisposable
    {
        /// <summary>
        /// Preference key under which the payments token is kept in the company database;
        /// StoredToken reads it back to show what sign-in persisted or removed.
        /// </summary>
        private const string TokenKey = "Intuit:NetworkAdapter:PaymentsWebHeaderData";
        /// <summary>
        /// Folder of test data beside the test binaries, holding the reader description and the
        /// parameter file the EMV tests load.
        /// </summary>
        private static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "022_QBPayments");

        /// <summary>
        /// A new GUID per test instance keeps settings, log and company database apart between
        /// tests; Dispose deletes the whole folder.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "qbpayments-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Host keys Dispose sets back to null: the three the constructor sets, plus every key
        /// added through HostValue. A key added twice is only cleared twice.
        /// </summary>
        private readonly List<string> m_keys = new List<string> { "SETTINGS", "LOG", "DBConnectionString" };
        /// <summary>
        /// The freshly signed-in user that most tests link to the company as its payments account.
        /// </summary>
        private readonly string m_user;

        public QBPaymentsTests()
        {
            // The folder must exist before the settings, log and database paths below can be
            // written.
            Directory.CreateDirectory(m_dir);
            m_user = TestHost.SignInNewUser();
            TestHost.Set("SETTINGS", Path.Combine(m_dir, "host.settings"));
            TestHost.Set("LOG", Path.Combine(m_dir, "host.log"));
            string companyFile = Path.Combine(m_dir, "company.db");
            // The module finds the company file through this host value, so every database access
            // in the tests goes to company.db in the test folder.
            TestHost.Set("DBConnectionString", "UID=dba;PWD=sql;DBF=" + companyFile);
            using (var connection = new SAConnection("DBF=" + companyFile))
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                // The whole payments schema script runs as one command, so each test starts from
                // the schema alone.
                command.CommandText = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema", "QBPayments.sql"));
                command.ExecuteNonQuery();
            }
            // Drops the cached payments sign-in left by an earlier test, so the next SignIn starts
            // from what the host values and database hold.
            SharedSignIn.Instance.ClearQBPaymentsInstance();
            PaymentsIdentityManager.Instance.ClearSession();
            // Identity is signed in again only after its session is cleared, so each test begins
            // with a live identity session for m_user.
            PaymentsIdentitySignIn.Instance.SignIn(true);
        }

        public void Dispose()
        {
            // A workflow state exists only once a test has started a reader session; otherwise
            // there is nothing to disconnect.
            if (EmvProcessor.Instance().EmvWorkFlowState != null)
                EmvProcessor.Instance().DisconnectUsb();
            // Setting each key to null undoes both the constructor's values and those recorded by
            // HostValue.
            m_keys.ForEach(key => TestHost.Set(key, null));
            // Recursive delete removes the settings file, log and company database together.
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Use this rather than TestHost.Set in tests, so Dispose clears the key afterwards.
        /// </summary>
        private void HostValue(string key, string value)
        {
            // Recording the key first means it is cleared even if the Set call below throws.
            m_keys.Add(key);
            TestHost.Set(key, value);
        }

        private string HostSettings()
        {
            string path = Path.Combine(m_dir, "host.settings");
            // Empty when the host has not written the file yet, so DoesNotContain checks still
            // work on a first write.
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }

        /// <summary>The company's payments account is this user's, whose e-mail is the company's; the token is kept.</summary>
        private void PaymentsAccountOf(string user)
        {
            HostValue("CompanyEmailID", user);
            // The auth id is derived from the user, so replacing it with another user's id makes
            // the stored token belong to a different account.
            HostValue("PaymentAuthId", DRATETIAHelper.GetAuthID(user));
            // Auto-login on, so a token that is already stored is used and sign-in can succeed
            // without the prompt flag.
            HostValue("PaymentsAutoLogin", "1");
        }

        /// <summary>
        /// Opens an entity connection through the helper and reads the token preference on its
        /// underlying store connection; the first test expects null once a token has been removed.
        /// </summary>
        private static string StoredToken()
        {
            EntityConnection connection;
            var helper = new DBConnectionHelper();
            helper.GetEntityConnection(out connection);
            try
            {
                return PrefData.Read(connection.StoreConnection, TokenKey);
            }
            finally
            {
                // In finally, so the connection is closed even when the read throws.
                helper.CloseConnections(ref connection);
            }
        }

        private static void EndSession(WebHeaderCollection headers)
        {
            // Deletes the session's ticket on the sign-in service. The ticket is the Authorization
            // header after its 7-character "Bearer " prefix. The client still holds the now-dead
            // token, so its next request is refused.
            using (var client = new WebClient())
                client.UploadString(new ROAHelper.ConfigHelper.QBEnvironment().ReadBaseURLForKey("SIGNIN") + "/signin/v1/tickets/" + headers["Authorization"].Substring(7), "DELETE", string.Empty);
        }

        [Fact]
        public void SignInKeepsTheTokenInTheCompanyFileAndRefusesAnotherAccountsToken()
        {
            // Without this link, no token would be tied to m_user's account.
            PaymentsAccountOf(m_user);
            // With nothing stored yet, sign-in with false fails; only the true flag signs in and
            // stores a token.
            Assert.False(SharedSignIn.Instance.SignIn(false));
            Assert.True(SharedSignIn.Instance.SignIn(true));
            // The stored value is the token's JSON, with a ticket field.
            Assert.Contains("\"ticket\"", StoredToken());

            // Another session of the program reads the token from the company file.
            SharedSignIn.Instance.ClearQBPaymentsInstance();
            // The in-memory instance was cleared, so this success can only come from the token
            // read back out of the company database.
            Assert.True(SharedSignIn.Instance.SignIn(false));
            WebHeaderCollection headers;
            Assert.True(SharedSignIn.Instance.GetWebRequestHeaders(out headers));
            Assert.StartsWith("Bearer ", headers["Authorization"]);

            // The stored token is another account's once the company's payments account changes: refused and removed.
            HostValue("PaymentAuthId", DRATETIAHelper.GetAuthID(TestHost.SignInNewUser()));
            SharedSignIn.Instance.ClearQBPaymentsInstance();
            // The token's account no longer matches PaymentAuthId, so sign-in fails and the stored
            // row is deleted as well.
            Assert.False(SharedSignIn.Instance.SignIn(false));
            Assert.Null(StoredToken());
        }

        [Fact]
        public void SignInRetriesWhileAnotherUserHoldsTheTokenRow()
        {
            PaymentsAccountOf(m_user);
            // Stores a token, then drops the in-memory copy so the next SignIn has to read the
            // locked row.
            Assert.True(SharedSignIn.Instance.SignIn(true));
            SharedSignIn.Instance.ClearQBPaymentsInstance();
            var trace = new StringWriter();
            var listener = new TextWriterTraceListener(trace);
            // Sign-in reports lock conflicts through Trace, so a listener on a StringWriter
            // captures those lines for counting.
            Trace.Listeners.Add(listener);
            try
            {
                // A second connection to the same company database, opened through the host's
                // connection string.
                using (var other = new SAConnection(new ManagedCommon.Utils.ProxyToQb().GetDBConnectionString()))
                {
                    other.Open();
                    // While this serializable transaction is open, the token row is held by
                    // another user.
                    using (other.BeginTransaction(System.Data.IsolationLevel.Serializable))
                    {
                        // Sign-in gives up and returns false while the row stays locked.
                        Assert.False(SharedSignIn.Instance.SignIn(false));
                    }
                }
                listener.Flush();
                // Exactly three "already locked" lines means three attempts were made before
                // giving up.
                Assert.Equal(3, trace.ToString().Split('\n').Count(line => line.Contains("SignIn: DB row is already locked")));
                // Once the transaction and connection are disposed, the same sign-in succeeds.
                Assert.True(SharedSignIn.Instance.SignIn(false));
            }
            finally
            {
                // Removed in finally so later tests' trace output does not go to this writer.
                Trace.Listeners.Remove(listener);
            }
        }

        [Fact]
        public void ScriptBridgeAnswersKeysSignsOutAndExchangesEncodedData()
        {
            // Quotes in the name check how the value is escaped inside the JSON produced below.
            HostValue("CompanyName", "Harbor \"Lights\"");
            HostValue("CompanyUID", "UID-42");
            // With no realm id, the user has no realm access, so loginstatus reads "3" and
            // hasrealmaccess "0".
            HostValue("DRATETIARealmId", null);
            var bridge = new PaymentsIdentityScriptBridge(null);
            Assert.Equal("3.0", bridge.GetValueByKey("ObjectVersion"));
            Assert.Equal(m_user, bridge.GetValueByKey("paymentsemailid"));
            Assert.Equal("3", bridge.GetValueByKey("loginstatus"));
            Assert.Equal("0", bridge.GetValueByKey("hasrealmaccess"));
            // An unknown key gives an empty string, not an exception.
            Assert.Equal("", bridge.GetValueByKey("no-such-key"));

            // With access to the company's realm the user is signed in to it.
            var unit = new IxroRelUnit(DRATETIAHelper.GetOAuth2Header(new DRATETIAOptions(m_user, false)));
            // The realm is created with m_user's OAuth2 header, so m_user has access to it.
            // Setting its id makes loginstatus "1".
            HostValue("DRATETIARealmId", unit.CreateRealm(new Realm { displayName = new[] { "Harbor Lights" } }).realmId);
            Assert.Equal("1", bridge.GetValueByKey("loginstatus"));
            Assert.Equal("1", JObject.Parse(bridge.GetValueByKey("paymentaccountinfo"))["hasrealmaccess"]);

            // GetBasicData: "100", the hash's length, the second half of its hash, then the encrypted JSON.
            string basic = bridge.GetValueByKey("readbasicinfo");
            // Chars 0 to 2 hold "100" and chars 3 to 5 the hash length. If that length is 32, the
            // hash half is chars 6 to 37 and the base64 ciphertext starts at 38.
            int hashLength = int.Parse(basic.Substring(3, 3));
            string json = PaymentsCryptoDecodeFromServer.AESDecrypt(Convert.FromBase64String(basic.Substring(6 + hashLength)), Encoding.ASCII.GetBytes("PW_HOLDR"));
            Assert.Equal("UID-42", JObject.Parse(json)["companyuid"]);
            // After JSON parsing, the value still has a backslash before each quote.
            Assert.Equal("Harbor \\\"Lights\\\"", JObject.Parse(json)["companyname"]);
            string hash = PaymentsCrypto.GetHash(Encoding.ASCII.GetBytes(json), Encoding.ASCII.GetBytes("KEY_PLACEHOLDER!"));
            // The string carries the second half of the hash. For a 64-character hash that is
            // chars 32 to 63.
            Assert.Equal(hash.Substring(hash.Length / 2), basic.Substring(6, hashLength));

            // GetOriginal: what the server encoded with the company's key.
            string key = PaymentsCryptoDecodeFromServer.GetKeyToDecodeOriginalData("UID-42", "");
            // GetOriginal expects a four-character "1000" prefix ahead of the base64 ciphertext.
            Assert.Equal("payments data", bridge.GetOriginal("1000" + new PaymentsCrypto().AESEncryptToBase64(Encoding.UTF8.GetBytes("payments data"), Encoding.ASCII.GetBytes(key))));
            // Input that is not valid base64 after the prefix gives an empty string, not an
            // exception.
            Assert.Equal("", bridge.GetOriginal("1000not base64"));

            // The first sign-out returns 0 and leaves loginstatus "2"; the second has no session
            // left and returns -1.
            Assert.Equal(0, bridge.SignOut("test"));
            Assert.Equal("2", bridge.GetValueByKey("loginstatus"));
            Assert.Equal(-1, bridge.SignOut("test"));
            // After sign-out, authenticating the user without the two flags reports "failure".
            Assert.Equal("failure", bridge.AuthenticateUser(m_user, false, false, "onSignedIn"));
        }

        [Fact]
        public void BizObjectsReachThePaymentsIdentityByName()
        {
            HostValue("CompanyEmailID", "books@harbor.example");
            // The business-object side reads and writes identity values by key name through this
            // object.
            var external = new ActiveXWindowExternal();
            Assert.Equal("books@harbor.example", external.GetValueByKey("companyemailid"));
            external.SetPaymentsIdentitySetupStatus("LINKED");
            PaymentsIdentityManager.Instance.ClearSession();
            // The status survives ClearSession, so it is read from storage, not from the in-memory
            // session.
            Assert.Equal("LINKED", external.GetValueByKey("paymentsidentitystatus"));
            external.WriteMMACompletedSetup("true");
            Assert.Equal("true", PaymentsIdentityStorage.Instance.ReadMMACompletedSetupFromDB());

            // Only an admin takes the payments realm as the company's core realm.
            HostValue("PaymentsRealmId", "R-PAY");
            HostValue("PaymentAuthId", "A-PAY");
            external.UpdateCoreRealmandAuth("true");
            // Not an admin yet, so the realm and auth ids are not copied and the settings file has
            // no CoreAuthId.
            Assert.DoesNotContain("CoreAuthId", HostSettings());
            HostValue("IsAdminUser", "1");
            external.UpdateCoreRealmandAuth("true");
            // As admin, both values are written to consecutive lines, the realm under
            // DRATETIARealmId.
            Assert.Contains("DRATETIARealmId=R-PAY\nCoreAuthId=A-PAY", HostSettings());

            // A signed-in session turns a page URL into a hydrate URL that carries the ticket,
            // with the target percent-encoded as the redirect.
            string hydrated = new AuthenticateFromQBDT().authenticateURL("https://pay.example/page");
            Assert.Contains("/signin/v1/hydrate?ticket=", hydrated);
            Assert.EndsWith("redirect=https%3A%2F%2Fpay.example%2Fpage", hydrated);
            external.ClearPaymentsIdentityForRetrySignIn();
            PaymentsIdentityManager.Instance.PaymentsSignOut("test");
            // With no session, no hydrate URL is built and the result is an empty string.
            Assert.Equal("", new AuthenticateFromQBDT().authenticateURL("https://pay.example/page"));
        }

        [Fact]
        public void ReceiptUploadSignsInAgainAfter401AndRetries()
        {
            string url = TestHost.FreeLocalUrl("/v2/documents");
            // The document-service URL is read under a key prefixed by the environment name.
            HostValue(TestHost.Environment + ".DOC_SERVICE_URL", url);
            PaymentsAccountOf(m_user);
            string pdf = Path.Combine(m_dir, "receipt.pdf");
            // The content includes a zero byte, 0xFF and a CR LF pair, so the byte-for-byte check
            // at the end catches any text re-encoding.
            File.WriteAllBytes(pdf, new byte[] { 0x25, 0x50, 0x44, 0x46, 0x00, 0xFF, 0x0D, 0x0A });
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Fixes culture-dependent formatting for the upload. The old culture is restored in
            // finally so later tests on this thread keep it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            try
            {
                using (var service = new DocumentService(url, new ROAHelper.ConfigHelper.QBEnvironment().ReadBaseURLForKey("SIGNIN")))
                {
                    string result, docUri;
                    // Without a payments sign-in, the upload fails, returns an empty URI and sends
                    // nothing to the service.
                    Assert.False(DocumentServiceInteraction.Instance.UploadFileToDocService(pdf, "T-1", "A-1", out result, out docUri));
                    Assert.Equal("", docUri);
                    Assert.Empty(service.Documents);

                    Assert.True(QBPaymentsSignInAdapter.Instance.SignIn(true, false));
                    WebHeaderCollection headers;
                    QBPaymentsSignInAdapter.Instance.GetWebRequestHeaders(out headers);
                    // Ends the server session behind the token, so the next upload is answered
                    // with 401.
                    EndSession(headers);
                    // Success here means the module signed in again after the 401 and repeated the
                    // upload; the log line checked below records that retry.
                    Assert.True(DocumentServiceInteraction.Instance.UploadFileToDocService(pdf, "T-1", "A-1", out result, out docUri));
                    Assert.Equal("DOC_UPLOAD_SUCCESS", result);
                    var document = service.Documents.Single();
                    Assert.Equal(document.Uri, docUri);
                    Assert.Equal(File.ReadAllBytes(pdf), document.Content);
                    // The transaction id is placed in the metadata's first offering name-value
                    // pair.
                    Assert.Equal("T-1", JObject.Parse(document.Metadata).SelectToken("commonAttributes.offeringAttributes[0].nameValues[0].value"));
                    Assert.Contains("state=DOC_UPLOAD_RETRY_STARTED", File.ReadAllText(Path.Combine(m_dir, "host.log")));
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>A payments page's listener: the issuer's answer to each online processing request.</summary>
        private sealed class IssuerListener : EmvEventsListener
        {
            /// <summary>
            /// The issuer's answer as a TLV hex string, handed back for every online-processing
            /// request.
            /// </summary>
            public string Response;
            /// <summary>
            /// Null until the reader reports a transaction result.
            /// </summary>
            public TransactionResult? Result;

            public override void onRequestOnlineProcess(string tlv, string cardData, string expiryDate, string cardNumber)
            {
                // Answers synchronously from inside the callback, so StartEmv can complete the
                // transaction without waiting on anything else.
                EmvProcessor.Instance().SendOnlineProcessResult(Response);
            }

            public override void onReturnTransactionResult(TransactionResult transResult)
            {
                Result = transResult;
            }
        }

        [Fact]
        public void ChipTransactionGivesCardDataAndSendsOnlyTheIssuerTagsTheCardTakes()
        {
            HostValue("SBSSettings.EMV.VendorToken", "vendor-1");
            BBDeviceController.Reader = StandInReader.Load(Path.Combine(Data, "reader.json"));
            var listener = new IssuerListener { Response = "9F1E0831323334353637389F1A020840910A11223344556677880030" };
            EmvProcessor emv = EmvProcessor.Instance();
            // Registered under "TEST" and unregistered in finally, so later tests on the shared
            // processor do not call this listener.
            emv.RegisterCustomEmvEventsListener("TEST", listener);
            try
            {
                // The order matters: connect, read the device info that sets the device type, open
                // the session, then start with the amount.
                emv.ConnectUsb();
                Assert.True(emv.IsConnected());
                emv.getEmvDeviceInfo();
                Assert.Equal(EMVDeviceType.BBPOS_BT21, emv.EmvWorkFlowState.EMVDeviceType);
                emv.InitializeSession();
                emv.StartEmv("1234");
            }
            finally
            {
                emv.UnregisterCustomEmvEventsListener("TEST");
            }
            Assert.Equal(TransactionResult.APPROVED, listener.Result);
            JObject card = JObject.Parse(emv.EMVGetCardParameters());
            Assert.Equal("1", card["ReadMode"]);
            Assert.Equal("J SMITH", card["CardHolderName"]);
            Assert.Equal("SIGNATURE", card["CardVerificationMethod"]);
            // The card number comes back masked, not in the clear.
            Assert.Equal("476173FFFFFF0119", card["CardNum"]);
            Assert.Equal("FFFF9876543210E00001", card["Ksn"]);
            Assert.EndsWith("571000112233445566778899AABBCCDDEEFF", (string)card["ICCRequestData"]);
            // Batch data is the concatenated TLV of the tags kept for the batch.
            Assert.Equal("8A0230309F2608AABBCCDDEEFF00119F270180", emv.EMVGetBatchData());
            // Only tag 91 is one the card takes; the response code 8A comes from 91's last two bytes.
            Assert.Contains("sendOnlineProcessResult 910A112233445566778800308A020030", BBDeviceController.Reader.Sent);
            Assert.Contains("setAmount 1234 840", BBDeviceController.Reader.Sent);
        }

        [Fact]
        public void DecodedTlvDataKeepsTheRequestedTagsAndReadsTextTags()
        {
            string tlv = "9F3901055F20074A20534D4954489F02060000000012345A0847617300000001199F120443415348";
            var emv = EmvProcessor.Instance();
            // Requested tags are matched regardless of case and come out sorted by tag, not in
            // request order; the text tags 5F20 and 9F12 are decoded as text.
            Assert.Equal("{\"5F20\" : \"J SMITH\",\"9F12\" : \"CASH\"}", emv.getDecodedTlvData(tlv, "9f12,5f20"));
            // With a null filter, every tag is returned in sorted order; 9F39 is neither text nor
            // left as hex, so its byte comes out as a raw character.
            Assert.Equal("{\"5A\" : \"4761730000000119\",\"5F20\" : \"J SMITH\",\"9F02\" : \"000000001234\",\"9F12\" : \"CASH\",\"9F39\" : \"\u0005\"}", emv.getDecodedTlvData(tlv, null));
            // Empty TLV input gives an empty string, not "{}".
            Assert.Equal("", emv.getDecodedTlvData("", "9f39"));
        }

        [Fact]
        public void SwipedCardAndCapkUpdateReachTheReader()
        {
            BBDeviceController.Reader = StandInReader.Load(Path.Combine(Data, "reader.json"));
            // Magstripe data the reader hands back for a swipe in place of a chip read.
            BBDeviceController.Reader.SwipeData = new Dictionary<string, string> { { "maskedPAN", "4111XXXXXXXX1111" }, { "expiryDate", "2712" }, { "encTrack2", "AB12" } };
            EmvProcessor emv = EmvProcessor.Instance();
            emv.ConnectUsb();
            emv.StartEmv("500");
            // Read mode "0" marks a swipe; the fields a swipe does not supply come back as empty
            // strings.
            Assert.Equal("{\"ReadMode\":\"0\",\"TrackData\":\"AB12\",\"Ksn\":\"\",\"ExpDate\":\"2712\",\"CardNum\":\"4111XXXXXXXX1111\",\"ServiceCode\":\"\",\"CardHolderName\":\"\"}", emv.EMVGetCardParameters());

            emv.UpdateCapkInfo(new CAPK { location = "02", rid = "A000000004", index = "06", modulus = "AABB", exponent = "03", checksum = "01", size = "0010" });
            // A key written to location "02" ends up at slot index 1, so locations are counted
            // from one.
            Assert.Equal("06", BBDeviceController.Reader.Capks[1].index);
            Assert.Equal("USB", emv.GetConnectionMode());
        }

        [Fact]
        public void QueuedParameterDownloadWritesEveryCapkSlotOfTheReader()
        {
            string url = TestHost.FreeLocalUrl("/emv/parameters/");
            HostValue("SBSSettings.EMV.ParameterDownload", url);
            HostValue("SBSSettings.EMV.VendorToken", "vendor-1");
            PaymentsAccountOf(m_user);
            // The download runs signed in to payments, so a token must exist before the task runs.
            Assert.True(SharedSignIn.Instance.SignIn(true));
            BBDeviceController.Reader = StandInReader.Load(Path.Combine(Data, "reader.json"));
            using (new EmvParameterService(url, new ROAHelper.ConfigHelper.QBEnvironment().ReadBaseURLForKey("SIGNIN"), Path.Combine(Data, "emv-parameters.json")))
            {
                DateTime now = DateTime.UtcNow;
                // The task is specific to this machine. It becomes due START_DELAY_MINS after now
                // and expires a day later, both in the "yyyy-MM-dd HH:mm:ss" format.
                Assert.True(AddTask.AddMachineSpecificTask(TASK_TYPE.EMV_DOWNLOAD, EMVDownloadTaskGeneric.DUMMY_TQ_DATA, LINKED_ENTITY_TYPE.NONE, AddTask.GetMachineID(),
                    EMVDownloadTaskGeneric.RETRY_CNT, now.AddMinutes(EMVDownloadTaskGeneric.START_DELAY_MINS).ToString("yyyy-MM-dd HH:mm:ss"), now.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss")));
                // Nothing is due yet at now, so no task runs.
                Assert.Equal(0, TaskQueue.TaskProcessor.RunDueTasks(now));
                // At now plus the delay the task is due; exactly one runs.
                Assert.Equal(1, TaskQueue.TaskProcessor.RunDueTasks(now.AddMinutes(EMVDownloadTaskGeneric.START_DELAY_MINS)));

                CAPK visa = BBDeviceController.Reader.Capks[0], other = BBDeviceController.Reader.Capks[1];
                Assert.Equal(new[] { "A000000003", "92", "03", "0580", "429C954A3859CEF91295F663C963E582ED6EB253" }, new[] { visa.rid, visa.index, visa.exponent, visa.size, visa.checksum });
                // The second slot is also overwritten, here with a zero RID.
                Assert.Equal(new[] { "0000000000", "01", "0008" }, new[] { other.rid, other.index, other.size });
                // The fallback-excluded AIDs from the parameter file are written to the host
                // settings as one comma-separated value.
                Assert.Contains("EMV.NoFallbackAIDs=A0000000031010,A0000000041010", HostSettings());
                // Done: the task has left the queue.
                Assert.Equal(0, TaskQueue.TaskProcessor.RunDueTasks(now.AddMinutes(EMVDownloadTaskGeneric.START_DELAY_MINS)));

                // The reader's parameters are those of the file's version: nothing to download.
                Assert.Equal(UpdateStatus.FILE_NOT_MODIFIED, new FileDownloader().DownloadAndSaveParameterFile("20260301120000"));
            }
        }

        /// <summary>The download task's queuing, as the reader-connection listener asks for it.</summary>
        private sealed class RecordingPTQTask : PTQTask
        {
            /// <summary>
            /// Number of download requests queued, so a test can check how often the listener
            /// asked.
            /// </summary>
            public int Added;

            public override bool AddEMVParameterFileDownloadTask()
            {
                // Only counts and reports success; nothing is queued.
                Added++;
                return true;
            }
        }

        [Fact]
        public void FileOpenQueuesTheDownloadOnceWhenTheCompanyHasAMerchantService()
        {
            BBDeviceController.Reader = StandInReader.Load(Path.Combine(Data, "reader.json"));
            var queue = new RecordingPTQTask();
            // The connection listener is a singleton, so the recorder placed here receives its
            // queue requests.
            FileOpenListener.EMVDeviceConnectionListener.Instance().PTQTaskHandler = queue;
            FileOpenListener.OnFileOpen();
            EmvProcessor.Instance().ConnectUsb();
            // Without MASEnabled, a file open followed by a reader connect queues no download.
            Assert.Equal(0, queue.Added);

            HostValue("MASEnabled", "1");
            FileOpenListener.OnFileOpen();
            EmvProcessor.Instance().DisconnectUsb();
            EmvProcessor.Instance().ConnectUsb();
            EmvProcessor.Instance().DisconnectUsb();
            EmvProcessor.Instance().ConnectUsb();
            // With MASEnabled, two connects after one file open queue a single download, so it is
            // queued once per file open.
            Assert.Equal(1, queue.Added);
        }

        [Fact]
        public void PageBridgesReadTheCompanysDataAndWriteTheHostsSettings()
        {
            HostValue("AuthInfo.AuthEnv", "PROD");
            HostValue("AuthInfo.QBUserID", "7");
            HostValue("IsMultiUserMode", "1");
            HostValue("UsersCountInCompany", "3");
            HostValue("QBUserLoginState", "2");
            HostValue("DRATETIARealmId", "R-9");
            var write = new QBPayments.BizInterOps.WriteQBDTData();
            // 0 is the success return for storing the auto-login state, which getEnvInfoJson later
            // reports as is_auto_login.
            Assert.Equal(0, write.putAutoLoginStatus(0, true));
            write.putRootId("ROOT-1");

            var read = new QBPayments.BizInterOps.ReadQBDTData();
            JObject environment = JObject.Parse(read.getEnvInfoJson("https://access.example", 0, 0));
            // Values read from the host: is_net_enabled is "false", since no host value sets it;
            // multi_mode comes from IsMultiUserMode "1".
            Assert.Equal(new[] { "PROD", "false", "true", "3", "true", "7" },
                new[] { "environment", "is_net_enabled", "multi_mode", "user_count", "is_auto_login", "qbdtUserId" }.Select(key => (string)environment[key]));
            // Keys come out in this exact order and casing, with no spaces.
            Assert.Equal("{\"objectversion\":\"1.0\",\"realmId\":\"R-9\",\"loginStatus\":\"2\"}", read.getMyCompanyInfoJson());
            // The root id is written through the host, which records the setting in its log.
            Assert.Contains("AuthInfo.RootID=ROOT-1", File.ReadAllText(Path.Combine(m_dir, "host.log")));
            Assert.Equal("1.0", read.getObjectVersion());
        }

        [Fact]
        public void ConnectionStringIsReadPartByPart()
        {
            // The quotes around the password value are dropped when it is parsed.
            var fromHost = new DbConnectionData("UID=dba;PWD=\"s3cret\";ServerName=QB_engine_34;DBF=C:\\Data\\Harbor.qbw", true);
            Assert.Equal(new[] { "dba", "s3cret", "QB_engine_34", "C:\\Data\\Harbor.qbw" }, new[] { fromHost.Uid, fromHost.Password, fromHost.DataEngine, fromHost.FileName });
            // The second connection form renames the keys, uses a lower-case servername and leaves
            // the file out.
            Assert.Equal("UserID=dba;Password=s3cret;servername=QB_engine_34", fromHost.SybaseConnection);
            // Re-parsing QbConnString with the false flag puts the file into that form as
            // DatabaseFile, with a trailing semicolon.
            Assert.EndsWith(";DatabaseFile=C:\\Data\\Harbor.qbw;", new DbConnectionData(fromHost.QbConnString, false).SybaseConnection);
            Assert.EndsWith("DBF=C:\\Data\\Harbor.qbw;Pooling=false", new QBPaymentsDataAccessLayer(fromHost).Connection);
            // A connection-data object marked invalid gives the data-access layer no connection
            // string.
            Assert.Null(new QBPaymentsDataAccessLayer(new DbConnectionData("ENG=x", true) { IsValid = false }).Connection);
        }
    }
}
