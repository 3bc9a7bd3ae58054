/*
 * Commands drive the payments library against a company file and the host's values: sign-in with a
 * stored token, the identity script bridge, document upload, the EMV card reader, queuing and
 * running the EMV parameter download, the page-script data bridges and connection-string parsing.
 * Host values travel through QBHOST_ environment variables. OpenCompanyFile and SetPaymentsAccount
 * set them and must run before the library reads them. Reader commands install a reader into
 * BBDeviceController.Reader before touching EmvProcessor, whose single instance is shared by the
 * listener and the commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Bbpos.BBDevice.ClassicDesktop;
using QBPayments;
using QBPayments.DataAccess;
using QBPayments.EMVParameterDownload;
using QBPayments.PaymentsIdentity;
using ROAHelper.Utils;
using Stubs.CardReader;
using Stubs.PaymentsServices;
using TaskQueue;
using TaskQueue.PTQTaskFactory;

namespace Host.Commands
{
    internal static class QBPaymentsCommands
    {
        /// <summary>The host's open company file: a SQLite file with 022's tables (022_QBPayments/Schema/QBPayments.sql).</summary>
        private static void OpenCompanyFile(string file)
        {
            // Only the file path varies between runs. Path.GetFullPath turns a relative argument
            // into an absolute path against the current directory, so the value does not depend on
            // the directory of whatever reads it later.
            Environment.SetEnvironmentVariable("QBHOST_DBConnectionString", "UID=dba;PWD=sql;DBF=" + Path.GetFullPath(file));
        }

        /// <summary>The company's payments account is this user's (the host's PaymentAuthId: the user's auth ID at the sign-in service).</summary>
        private static void SetPaymentsAccount(string signInName)
        {
            // The auth ID is derived from the sign-in name by DRATETIAHelper.GetAuthID; the upload
            // command reads it back through ProxyToQb.GetPaymentAuthId.
            Environment.SetEnvironmentVariable("QBHOST_PaymentAuthId", DRATETIAHelper.GetAuthID(signInName));
        }

        /// <summary>
        /// Reports only whether the payments header preference row exists, never its value: a null
        /// from PrefData.Read prints "none". The connection is closed through the helper after each
        /// read.
        /// </summary>
        private static string TokenRow()
        {
            System.Data.EntityClient.EntityConnection connection;
            var helper = new DBConnectionHelper();
            helper.GetEntityConnection(out connection);
            string token = PrefData.Read(connection.StoreConnection, "Intuit:NetworkAdapter:PaymentsWebHeaderData");
            helper.CloseConnections(ref connection);
            return token != null ? "stored" : "none";
        }

        [HostCommand("payments-signin", "payments-signin <company file> <payments account e-mail> [prompt]",
            "022 payments sign-in (Deprecated.QBPaymentsSignIn): sign in (prompt: the sign-in window stand-in signs in the company e-mail, CompanyEmailID), keep the token in the company file's abmc_pref_data when PaymentsAutoLogin=1, then sign in again from the stored token; a token of another account is refused and removed")]
        private static int SignIn(string[] args)
        {
            OpenCompanyFile(args[0]);
            using (IdentityStandIn.Start())
            {
                SetPaymentsAccount(args[1]);
                var signIn = QBPayments.Deprecated.QBPaymentsSignIn.Instance;
                // The prompt flag is true only when the third argument is exactly "prompt".
                Console.WriteLine("signed in: {0}", signIn.SignIn(args.Length > 2 && args[2] == "prompt"));
                Console.WriteLine("token row: {0}", TokenRow());
                // The instance is cleared before Instance is read again, so the second SignIn runs
                // on the object returned after the clear, with the prompt flag false.
                signIn.ClearQBPaymentsInstance();
                Console.WriteLine("signed in from the stored token: {0}", QBPayments.Deprecated.QBPaymentsSignIn.Instance.SignIn(false));
                Console.WriteLine("token row: {0}", TokenRow());
            }
            return 0;
        }

        [HostCommand("payments-bridge", "payments-bridge <key>... | readbasicinfo | original <text> | SignOut <from> | AuthenticateUser <email>",
            "022 payments identity script bridge with no window: GetValueByKey for each key; readbasicinfo (GetBasicData) decoded as the payments server does; original: the text encoded for the company as the server does, then GetOriginal; SignOut (login state before and after); AuthenticateUser (needs the WPF window: failure here)")]
        private static int Bridge(string[] args)
        {
            using (IdentityStandIn.Start())
            {
                // The bridge receives null where a window would be passed.
                var bridge = new PaymentsIdentityScriptBridge(null);
                switch (args[0])
                {
                    case "readbasicinfo":
                        string data = bridge.GetValueByKey("readbasicinfo");
                        Console.WriteLine(data);
                        // The length of the skipped section is read from characters 3 to 5, and
                        // the Base64 payload starts after a six-character header plus that many
                        // characters. If those three characters are "032", the payload begins at
                        // index 6+32 = 38. A shorter string or a non-numeric length throws.
                        int hashLength = int.Parse(data.Substring(3, 3));
                        // The payload is decrypted with AES, using the ASCII bytes of the fixed
                        // string as the key.
                        Console.WriteLine(PaymentsCryptoDecodeFromServer.AESDecrypt(Convert.FromBase64String(data.Substring(6 + hashLength)), Encoding.ASCII.GetBytes("PW_HOLDR")));
                        break;
                    case "original":
                        // The key is built from the companyuid and licensenumber values that the
                        // bridge itself reports.
                        string key = PaymentsCryptoDecodeFromServer.GetKeyToDecodeOriginalData(bridge.GetValueByKey("companyuid"), bridge.GetValueByKey("licensenumber"));
                        // The text is encrypted with that key and prefixed with "1000"; passing
                        // the result to GetOriginal shows whether args[1] is recovered.
                        string encoded = "1000" + new PaymentsCrypto().AESEncryptToBase64(Encoding.UTF8.GetBytes(args[1]), Encoding.ASCII.GetBytes(key));
                        Console.WriteLine(encoded);
                        Console.WriteLine(bridge.GetOriginal(encoded));
                        break;
                    case "SignOut":
                        Console.WriteLine("loginstatus={0}", bridge.GetValueByKey("loginstatus"));
                        // ElementAtOrDefault passes null when no "from" value is given.
                        // loginstatus is printed both before and after the call.
                        Console.WriteLine("SignOut={0}", bridge.SignOut(args.ElementAtOrDefault(1)));
                        Console.WriteLine("loginstatus={0}", bridge.GetValueByKey("loginstatus"));
                        break;
                    case "AuthenticateUser":
                        Console.WriteLine(bridge.AuthenticateUser(args[1], false, false, "onSignedIn"));
                        break;
                    default:
                        // Any other first word is treated as a key, and so is every argument after
                        // it: "payments-bridge a b" prints "a=" and "b=" lines.
                        foreach (string name in args)
                            Console.WriteLine("{0}={1}", name, bridge.GetValueByKey(name));
                        break;
                }
            }
            return 0;
        }

        [HostCommand("payments-upload", "payments-upload <company file> <payments account e-mail> <pdf> <transaction id> [expired]",
            "022 document upload (DocumentServiceInteraction) of a payment receipt to the document service stand-in (environment's DOC_SERVICE_URL) with the company's payments session (signed in first); expired: the session is ended at the sign-in service first, so the upload gets 401, signs in again and retries")]
        private static int Upload(string[] args)
        {
            // The company file is set before anything else, so every later read of the connection
            // string sees it.
            OpenCompanyFile(args[0]);
            // The desktop runs with the user's locale (its region goes with the upload); a machine with none gets en-US.
            if (string.IsNullOrEmpty(Thread.CurrentThread.CurrentCulture.Name))
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            var environment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
            // Both base URLs come from the same environment object. Documents is read inside the
            // using block, before the service is disposed.
            using (IdentityStandIn.Start())
            using (var service = new DocumentService(environment.ReadBaseURLForKey("DOC_SERVICE_URL"), environment.ReadBaseURLForKey("SIGNIN")))
            {
                SetPaymentsAccount(args[1]);
                // The session must exist before "expired" can end it; the headers read next belong
                // to this session.
                Console.WriteLine("signed in: {0}", QBPaymentsSignInAdapter.Instance.SignIn(true, false));
                if (args.Length > 4 && args[4] == "expired")
                {
                    // The ticket is deleted as in the identity command, by dropping the first
                    // seven characters of Authorization. This happens before the upload, so the
                    // upload starts with an ended session.
                    System.Net.WebHeaderCollection headers;
                    QBPaymentsSignInAdapter.Instance.GetWebRequestHeaders(out headers);
                    using (var client = new System.Net.WebClient())
                        client.UploadString(environment.ReadBaseURLForKey("SIGNIN") + "/signin/v1/tickets/" + headers["Authorization"].Substring(7), "DELETE", string.Empty);
                }
                string result, docUri;
                // The payments auth ID set by SetPaymentsAccount is read back through ProxyToQb
                // and passed to the upload, and the result text and document URI come back through
                // out parameters.
                bool uploaded = DocumentServiceInteraction.Instance.UploadFileToDocService(args[2], args[3], new ManagedCommon.Utils.ProxyToQb().GetPaymentAuthId(), out result, out docUri);
                Console.WriteLine("uploaded: {0} {1} {2}", uploaded, result, docUri);
                // Lists what the document service holds after the upload, with each content length
                // in bytes.
                foreach (var document in service.Documents)
                    Console.WriteLine("document service: {0} {1} ({2} bytes) {3}", document.Uri, document.FileName, document.Content.Length, document.Metadata);
            }
            return 0;
        }

        /// <summary>The reader's events as the Host's payments page would see them; the issuer answers online processing.</summary>
        private sealed class PrintingListener : EmvEventsListener
        {
            /// <summary>
            /// Set before any event arrives; a null value sends an empty string as the issuer
            /// response.
            /// </summary>
            public string IssuerResponse;

            public override void onUsbConnected(EmvOperationType targetOperation) { Console.WriteLine("event: USB connected"); }
            public override void onSessionInitialized(EmvOperationType targetOperation) { Console.WriteLine("event: session initialized"); }
            public override void onError(Error errorState, string errorMessage, EmvOperationType operation) { Console.WriteLine("event: error {0} {1}", errorState, errorMessage); }
            public override void onWaitingForCard(CheckCardMode checkCardMode) { Console.WriteLine("event: waiting for card ({0})", checkCardMode); }
            public override void onReturnCheckCardResult(CheckCardResult checkCardResult, Dictionary<string, string> decodeData) { Console.WriteLine("event: check card result {0}", checkCardResult); }
            public override void onReturnUpdateCAPKResult(bool isSuccess) { Console.WriteLine("event: CAPK updated {0}", isSuccess); }
            public override void onReturnTransactionResult(TransactionResult transResult) { Console.WriteLine("event: transaction result {0}", transResult); }

            public override void onRequestOnlineProcess(string tlv, string cardData, string expiryDate, string cardNumber)
            {
                Console.WriteLine("event: online process requested");
                // The response is sent back from inside the event handler, through the same
                // EmvProcessor instance that the command uses.
                EmvProcessor.Instance().SendOnlineProcessResult(IssuerResponse ?? string.Empty);
            }
        }

        [HostCommand("emv", "emv <reader.json> connect | start <amount> [issuer response TLV] | capk <location> <rid> <index> <modulus> <exponent> <checksum>",
            "022 EMV card reader (EmvProcessor) on the card-reader stand-in described by the JSON file (Plugged, DeviceInfo, Capks, SwipeData or ChipTlv, BatchTlv, Result): connect; start a transaction (session with SBSSettings.EMV.VendorToken, amount, card data JSON, batch data, result); write a CAPK. Prints what the reader was sent")]
        private static int Emv(string[] args)
        {
            // The reader must be installed before EmvProcessor.Instance() is used for the first
            // time below.
            BBDeviceController.Reader = StandInReader.Load(args[0]);
            // The issuer response is args[3], which matters only for "start", where args[2] is the
            // amount. For "capk", args[3] is the rid but is used only if online processing is
            // requested.
            var listener = new PrintingListener { IssuerResponse = args.ElementAtOrDefault(3) };
            EmvProcessor emv = EmvProcessor.Instance();
            // The listener is registered under the name "HOST" before ConnectUsb, so connection
            // events are already printed.
            emv.RegisterCustomEmvEventsListener("HOST", listener);
            emv.ConnectUsb();
            Console.WriteLine("connected: {0} ({1})", emv.IsConnected(), emv.GetConnectionMode());
            // A missing operation word, "connect" or any other word stops after connecting and
            // then prints only the states and the commands sent.
            switch (args.ElementAtOrDefault(1))
            {
                case "start":
                    emv.getEmvDeviceInfo();
                    emv.InitializeSession();
                    // Device info is requested and the session initialised before StartEmv; the
                    // amount is passed on as the text given.
                    emv.StartEmv(args[2]);
                    Console.WriteLine("card data: {0}", emv.EMVGetCardParameters());
                    Console.WriteLine("batch data: {0}", emv.EMVGetBatchData());
                    break;
                case "capk":
                    // size is the modulus length in bits, written as four hex digits. A
                    // 256-character hex modulus is 128 bytes, and 128*8 = 1024 gives "0400". An
                    // odd trailing hex digit is dropped by the integer division.
                    emv.UpdateCapkInfo(new CAPK { location = args[2], rid = args[3], index = args[4], modulus = args[5], exponent = args[6], checksum = args[7], size = ((args[5].Length / 2) * 8).ToString("X4") });
                    break;
            }
            // Whatever the operation, the state transitions and every command sent to the reader
            // are printed.
            Console.WriteLine("states: {0}", emv.EmvWorkFlowState.GetStateTransition());
            foreach (string sent in BBDeviceController.Reader.Sent)
                Console.WriteLine("reader was sent: {0}", sent);
            return 0;
        }

        [HostCommand("emv-file-open", "emv-file-open <company file> <reader.json>",
            "022 EMV parameter download, queuing: the company file opens (FileOpenListener.OnFileOpen: with MASEnabled=1 and the EMV feature on, a reader-connection listener) and the reader connects; the listener queues the download task (PTQTask), which under Mono fails at its Entity Framework query (README)")]
        private static int FileOpen(string[] args)
        {
            OpenCompanyFile(args[0]);
            BBDeviceController.Reader = StandInReader.Load(args[1]);
            // OnFileOpen runs before the reader connects, so any listener it installs is in place
            // when the connection happens.
            FileOpenListener.OnFileOpen();
            // Any exception from ConnectUsb is printed instead of ending the command, so the task
            // count below is still reported.
            try
            {
                EmvProcessor.Instance().ConnectUsb();
            }
            catch (Exception ex)
            {
                Console.WriteLine("queuing failed: {0}", ex.Message);
            }
            System.Data.EntityClient.EntityConnection connection;
            var helper = new DBConnectionHelper();
            helper.GetEntityConnection(out connection);
            // The store connection is opened explicitly for the raw SQL, and tq_task_queue is
            // counted whole, not filtered by task type.
            connection.StoreConnection.Open();
            using (var command = connection.StoreConnection.CreateCommand())
            {
                command.CommandText = "SELECT COUNT(*) FROM tq_task_queue";
                Console.WriteLine("tasks queued: {0}", command.ExecuteScalar());
            }
            helper.CloseConnections(ref connection);
            return 0;
        }

        [HostCommand("emv-download", "emv-download <company file> <payments account e-mail> <reader.json> <parameter file>",
            "022 EMV parameter download: the download task queued (AddTask, as PTQTask queues it) and run by the task queue when due: the downloader fetches the parameter file from the parameter service stand-in (SBSSettings.EMV.ParameterDownload) with the company's payments session, the updater writes every CAPK slot of the reader")]
        private static int Download(string[] args)
        {
            OpenCompanyFile(args[0]);
            BBDeviceController.Reader = StandInReader.Load(args[2]);
            var environment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
            using (IdentityStandIn.Start())
            using (new EmvParameterService(QBProxy.GetSBSSettingsFor("EMV.ParameterDownload"), environment.ReadBaseURLForKey("SIGNIN"), args[3]))
            {
                SetPaymentsAccount(args[1]);
                DateTime now = DateTime.UtcNow;
                // The task uses the class's own data and retry count and is valid from now for
                // VALIDITY_DAYS days. Both times are UTC and formatted as yyyy-MM-dd HH:mm:ss.
                AddTask.AddMachineSpecificTask(TASK_TYPE.EMV_DOWNLOAD, EMVDownloadTaskGeneric.DUMMY_TQ_DATA, LINKED_ENTITY_TYPE.NONE, AddTask.GetMachineID(),
                    EMVDownloadTaskGeneric.RETRY_CNT, now.ToString("yyyy-MM-dd HH:mm:ss"), now.AddDays(EMVDownloadTaskGeneric.VALIDITY_DAYS).ToString("yyyy-MM-dd HH:mm:ss"));
                // Passing a time one second after the add time makes the task just added due; the
                // number of tasks run is printed.
                Console.WriteLine("tasks run: {0}", TaskProcessor.RunDueTasks(now.AddSeconds(1)));
                // Lists the reader's CAPK slots as they stand after the run.
                foreach (CAPK capk in BBDeviceController.Reader.Capks)
                    Console.WriteLine("reader CAPK {0}: {1} {2} {3}", capk.location, capk.rid, capk.index, capk.size);
            }
            return 0;
        }

        [HostCommand("qbdt-data", "qbdt-data <ReadQBDTData or WriteQBDTData method> [argument]...",
            "022 page-script bridges ReadQBDTData / WriteQBDTData: a method called as a page does (e.g. getEnvInfoJson \"\" 0 0, getMyCompanyInfoJson, putAutoLoginStatus 0 true, putRootId R1); reads from the AuthInfo stand-in (AuthInfo.*) and the host's values, writes kept or recorded by the host")]
        private static int QBDTData(string[] args)
        {
            // A method name found on ReadQBDTData selects that class, and any other name goes to
            // WriteQBDTData. A name found on neither makes method null, so the Invoke line throws
            // NullReferenceException.
            object bridge = typeof(QBPayments.BizInterOps.ReadQBDTData).GetMethod(args[0]) != null
                ? (object)new QBPayments.BizInterOps.ReadQBDTData() : new QBPayments.BizInterOps.WriteQBDTData();
            var method = bridge.GetType().GetMethod(args[0]);
            // The remaining arguments are converted, in order, to each parameter's type: for a
            // (string, bool) method, "x true" becomes "x" and true. Too few arguments throws, and
            // extra arguments are ignored.
            var values = method.GetParameters().Select((parameter, i) => Convert.ChangeType(args[i + 1], parameter.ParameterType)).ToArray();
            Console.WriteLine(method.Invoke(bridge, values));
            return 0;
        }

        [HostCommand("payments-db-connection", "payments-db-connection <connection string>",
            "022 company-file connection string (QBPayments.DataAccess.DbConnectionData): UID, PWD, ENG/SERVERNAME, DBF, the provider connection strings (from the host / not) and the data access layer's")]
        private static int DbConnection(string[] args)
        {
            // The same string is parsed twice, once with the flag true and once false, but the
            // fields printed next come only from the first parse.
            var fromHost = new DbConnectionData(args[0], true);
            var notFromHost = new DbConnectionData(args[0], false);
            Console.WriteLine("Uid={0} Password={1} DataEngine={2} FileName={3} IsValid={4}", fromHost.Uid, fromHost.Password, fromHost.DataEngine, fromHost.FileName, fromHost.IsValid);
            Console.WriteLine("from host: {0}", fromHost.SybaseConnection);
            Console.WriteLine("not from host: {0}", notFromHost.SybaseConnection);
            // The data access layer is built from the parse made with the flag set to true.
            Console.WriteLine("data access layer: {0}", new QBPaymentsDataAccessLayer(fromHost).Connection);
            return 0;
        }
    }
}
