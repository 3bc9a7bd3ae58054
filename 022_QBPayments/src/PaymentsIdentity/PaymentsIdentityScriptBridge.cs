/*
 * Lets script in the page hosted by a WPF window drive that window, start sign-in and ECR flows,
 * read host data, store preferences and launch host commands. The constructor keeps the window and
 * creates two proxies, and most lookups and commands go through them. AuthenticateUser has to run
 * before AuthenticateUserResponse, because it stores the handler that the later call navigates to
 * or invokes. GetValueByKey is the central lookup: the JSON builders call it once per key, and it
 * calls those builders back for aggregate keys, so those keys return a whole JSON string as their
 * value. Most failures are logged and turned into "failure", an empty string or a no-op instead of
 * reaching the script.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils;
using System.Text;
using System.Web;


namespace QBPayments.PaymentsIdentity
{
    /// <summary>
    /// COM visibility lets page script reach the public methods through COM interop, and the
    /// permission demand requires full trust of every caller in the stack.
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class PaymentsIdentityScriptBridge
    {
        /// <summary>
        /// The window that owns the browser. Window sizing, titles, flows, navigation, script
        /// invocation and closing all go through it.
        /// </summary>
        private PaymentsIdentityUI _wpfWindow;
        /// <summary>
        /// Set by AuthenticateUser and read by AuthenticateUserResponse. It stays null until the
        /// first AuthenticateUser call.
        /// </summary>
        private String _responseHandler;
        /// <summary>
        /// Serves nearly every host lookup, preference read or write, and command run in this
        /// class.
        /// </summary>
        private ProxyToQB proxyToQb;
        /// <summary>
        /// Used only for the companyrealmid key in GetValueByKey.
        /// </summary>
        private ProxyToQb managedProxy;
        /// <summary>
        /// Returned for the objectversion key, so it is written into the basic data JSON and tells
        /// the page which shape that data has.
        /// </summary>
        const String SCRIPT_DATA_VERSION = "3.0";

        // Constructor
        public PaymentsIdentityScriptBridge(PaymentsIdentityUI wpfWindow)
        {
            _wpfWindow = wpfWindow;
            proxyToQb = new ProxyToQB();
            managedProxy = new ProxyToQb();
        }

        /// <summary>
        /// A size that does not parse becomes 0 and is still passed on. For example, "800" and
        /// "abc" produce 800 x 0.
        /// </summary>
        public void SetWindowSize(String width, String height)
        {
            try
            {
                Double widthD, heightD;
                Double.TryParse(width, out widthD);
                Double.TryParse(height, out heightD);
                _wpfWindow.SetWindowSize(widthD, heightD);
                // Logs the raw strings as script sent them, not the parsed numbers.
                TraceMessage.Info("WASABI: Setting window size: (" + width + " x " + height + ")");
            }
            catch (Exception ex)
            {
                TraceMessage.Warning("WASABI: Setting window size failed" + ex.Message);
            }
        }

        public void SetWindowTitle(String title)
        {
            _wpfWindow.SetTitle(title);
        }

        /// <summary>
        /// The handler is stored before the sign-in control loads, so a response that arrives
        /// during the load can still find it. Script gets plain "success" or "failure" strings and
        /// never an exception.
        /// </summary>
        public String AuthenticateUser(String email, Boolean email_readonly, Boolean openWithSignUpPage, String responseHandler)
        {
            try
            {
                TraceMessage.Info("WASABI: Authenticate User Login: readonly:" + email_readonly.ToString() + " sign up:" + openWithSignUpPage.ToString());
                _responseHandler = responseHandler;
                _wpfWindow.LoadDRATETIAControl(email, email_readonly, openWithSignUpPage);
            }
            catch (Exception ex)
            {
                TraceMessage.Warning("WASABI: Loading DRATETIA Control failed :" + ex.Message);
                return "failure";
            }
            return "success";
        }

        public void ShowLoginWindowNonPaymentsAccount()
        {
            _wpfWindow.ShowLoginWindowNonPaymentsAccount();
        }

        /// <summary>
        /// Uses the same contract as AuthenticateUser: the URL goes to the window, and the result
        /// reaches script as "success" or "failure".
        /// </summary>
        public String ShowECRPage(String url)
        {
            try
            {
                TraceMessage.Info("WASABI: Initiating ECR Workflow");
                _wpfWindow.InitiateECRFlow(url);
            }
            catch (System.Exception ex)
            {
                TraceMessage.Warning("WASABI: Initiate ECR Workflow failed :" + ex.Message);
                return "failure";
            }
            return "success";
        }

        /// <summary>
        /// If the stored handler parses as an absolute URI, the window navigates there and the
        /// result is only logged. Otherwise the handler is taken as the name of a page script
        /// function and is called with the result as its only argument. For example, a handler of
        /// "onAuthDone" runs onAuthDone(result).
        /// </summary>
        public void AuthenticateUserResponse(String result)
        {
            try
            {
                Boolean isHandlerURL = Uri.IsWellFormedUriString(_responseHandler, UriKind.Absolute);
                if(isHandlerURL)
                {

                    TraceMessage.Info("WASABI: AuthenticateUserResponse :" + result);
                    _wpfWindow.NavigateToURL(_responseHandler);
                }
                else
                {
                    _wpfWindow.Browser.InvokeScript(_responseHandler, new Object[] { result });
                }
            }
            catch (System.Exception ex)
            {
                // Covers a failed navigation, a missing script function and a null handler. The
                // failure and the handler text are logged, and nothing goes back to script.
                TraceMessage.Warning("WASABI: Failed to Navigate: Exception: " + ex.Message +
                "Handler: " + _responseHandler);
            }
        }


        /// <summary>
        /// A null or empty source is logged as "none". The "From Script: " prefix tells the
        /// manager's sign-out record where the request came from, and the manager's integer result
        /// is returned unchanged.
        /// </summary>
        public int SignOut(string fromWhere)
        {
            String fromWhereStr = "none";
            if (fromWhere != null && fromWhere.Length > 0)
            {
                fromWhereStr = fromWhere;
            }
            ManagedCommon.Utils.Tracing.TraceMessage.Info("WASABI: Logging off current user. Triggered from: " + fromWhereStr);
            return PaymentsIdentityManager.Instance.PaymentsSignOut("From Script: " + fromWhereStr);
        }


        public void ClearSession()
        {
            TraceMessage.Info("WASABI: Clearing Session variables");
            PaymentsIdentityManager.Instance.ClearSession();
        }


        /// <summary>
        /// Builds a JSON object of five account values by looking each key up through
        /// GetValueByKey. A lookup that fails adds an empty string instead of stopping the build.
        /// The keys are fixed and distinct, so Dictionary.Add cannot throw on a duplicate.
        /// </summary>
        private String GetPaymentAccountCenterInfo()
        {           
            DateTime currentTime = DateTime.Now;
            Dictionary<String, String> dictionaryKeyValues = new Dictionary<string, string>();
            String key = "";
            key = "loginstatus";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            key = "paymentsidentitystatus";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            key = "hasrealmaccess";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            key = "ispaymentsaccountactive";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            key = "paymentsemailid";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            // The elapsed time covers all five lookups and is written to the trace log only.
            string timeTaken = (DateTime.Now.Subtract(currentTime)).TotalSeconds.ToString();
            TraceMessage.Info("WASABI: Time taken to execute GetPaymentAccountCenterInfo (in seconds) : " + timeTaken);
            return DictionaryExtensions.ToJsonString(dictionaryKeyValues);
        }

        /// <summary>
        /// Returns fixed ASCII bytes that GetBasicData passes as the key to PaymentsCrypto.GetHash.
        /// </summary>
        byte[] GetHashKey()
        {
            return System.Text.ASCIIEncoding.ASCII.GetBytes("KEY_PLACEHOLDER!");
        }

        /// <summary>
        /// Returns fixed ASCII bytes that GetBasicData passes as the password to
        /// AESEncryptToBase64.
        /// </summary>
        byte[] GetPw()
        {
            return System.Text.ASCIIEncoding.ASCII.GetBytes("PW_HOLDR");
        }

        /// <summary>
        /// Collects company, user and license values into JSON, and this is the plaintext that
        /// GetBasicData hashes and encrypts. Keys are looked up through GetValueByKey, so a failed
        /// lookup becomes an empty string.
        /// </summary>
        String GetBasicDataJson()
        {
            DateTime currentTime = DateTime.Now;
            Dictionary<String, String> dictionaryKeyValues = new Dictionary<string, string>();
            String key = "";
            key = "objectversion";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            key = "companyauthid";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            key = "companyrealmid";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            key = "companyfilename";
            // File name, company name and user name are free text.
            // HttpUtility.JavaScriptStringEncode escapes their quotes, backslashes and control
            // characters before they are stored.
            String value = HttpUtility.JavaScriptStringEncode(GetValueByKey(key));
            dictionaryKeyValues.Add(key, value); 
            key = "companyname";
            value = HttpUtility.JavaScriptStringEncode(GetValueByKey(key));
            dictionaryKeyValues.Add(key, value);
            key = "currentusername";
            value = HttpUtility.JavaScriptStringEncode(GetValueByKey(key));
            dictionaryKeyValues.Add(key, value);
            key = "companyuid";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            key = "licensenumber";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            key = "oauthenabledpaymentsactivation";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            // The key is mixed case, but GetValueByKey lowercases keys, so it still matches the
            // "isrealmmergeenabled" case.
            key = "isRealmMergeEnabled";
            dictionaryKeyValues.Add(key, GetValueByKey(key));     
            key = "getcoreauthid";
            dictionaryKeyValues.Add(key, GetValueByKey(key));    
            key = "currenttime";
            // The timestamp uses the current culture's short date and long time formats, so its
            // text depends on the machine's locale.
            dictionaryKeyValues.Add(key, currentTime.ToShortDateString() + " " + currentTime.ToLongTimeString());
            return DictionaryExtensions.ToJsonString(dictionaryKeyValues);
        }


        /// <summary>
        /// Produces the readbasicinfo blob: "100", then the length of the hash tail as three
        /// digits, then the tail, then base64 AES ciphertext of the JSON. Only the second half of
        /// the hash text is kept. A 64-character hash gives length 32, Substring(32) keeps 32
        /// characters, and the prefix is "100032". A 65-character hash keeps 33 characters, which
        /// gives "100033".
        /// </summary>
        String GetBasicData()
        {
            byte[] pw = GetPw();
            String jsonStr = GetBasicDataJson();
            // Only encryption needs an instance. The hash is computed through a static call.
            PaymentsCrypto crypto = new PaymentsCrypto();
            // ASCII encoding turns each non-ASCII character, for example in a company name, into
            // '?' before hashing and encryption.
            byte[] bytesToEncrypt = System.Text.ASCIIEncoding.ASCII.GetBytes(jsonStr);            
            String dataHash = PaymentsCrypto.GetHash(bytesToEncrypt, GetHashKey());
            int length = dataHash.Length;
            length = length/2;
            dataHash = dataHash.Substring(length);
            length = dataHash.Length;
            jsonStr = "100" + length.ToString("D3") + dataHash + crypto.AESEncryptToBase64(bytesToEncrypt, pw);
            return jsonStr;
        }


        /// <summary>
        /// Reads each shared and user token span once and derives both the date strings and the
        /// millisecond values from that same reading, so each date matches its millisecond value.
        /// Only the forced expiry date goes back through GetValueByKey. Here usertokenexpiry
        /// carries the formatted expiry date, while GetValueByKey returns the raw TimeSpan text for
        /// that key.
        /// </summary>
        String GetAllExpiryInfo()
        {
            DateTime currentTime = DateTime.Now;
            Dictionary<String, String> dictionaryKeyValues = new Dictionary<string, string>();
            String key = "";
            TimeSpan sharedTokenExpiryTimeSpan = QBPayments.Deprecated.QBPaymentsSignIn.Instance.GetSharedTokenExpiryTimeSpan();
            TimeSpan maxSharedTokenValidity = PaymentsIdentityManager.Instance.GetSharedTokenMaxValidity();
            String sharedTokenAutoExpiryTime_String = PaymentsIdentityManager.Instance.GetSharedTokenAutoExpiryTime_String(sharedTokenExpiryTimeSpan);
            String sharedTokenMaxValidityDate_String = PaymentsIdentityManager.Instance.GetSharedTokenMaxValidityDate_String(maxSharedTokenValidity);
            TimeSpan userTokenExpiryTimeSpan = PaymentsIdentityManager.Instance.GetTokenExpiryTimeSpan();
            String userTokenExpiryDateTime_String = PaymentsIdentityManager.Instance.GetTokenExpiryDateTime_String(userTokenExpiryTimeSpan);

            key = "sharedtokenexpiryinmilliseconds";
            dictionaryKeyValues.Add(key, maxSharedTokenValidity.TotalMilliseconds.ToString());
            key = "sharedtokenforcedexpirydate";
            dictionaryKeyValues.Add(key, GetValueByKey(key));
            key = "sharedtokenmaxvaliditydate";
            dictionaryKeyValues.Add(key, sharedTokenMaxValidityDate_String);
            key = "sharedtokenautoexpirydate";
            dictionaryKeyValues.Add(key, sharedTokenAutoExpiryTime_String);
            key = "sharedtokenautoexpiryinmilliseconds";
            dictionaryKeyValues.Add(key, sharedTokenExpiryTimeSpan.TotalMilliseconds.ToString());
            key = "usertokenexpiry";
            dictionaryKeyValues.Add(key, userTokenExpiryDateTime_String);
            key = "usertokenexpiryinmilliseconds";
            dictionaryKeyValues.Add(key, userTokenExpiryTimeSpan.TotalMilliseconds.ToString());
            DateTime now = System.DateTime.Now;
            TimeSpan timeTaken = now.Subtract(currentTime);
            string timeTakenStr = timeTaken.TotalSeconds.ToString();
            TraceMessage.Info("WASABI: Time taken to execute GetAllExpiryInfo (in seconds) : " + timeTakenStr);
            return DictionaryExtensions.ToJsonString(dictionaryKeyValues);
        }

        /// <summary>
        /// Maps a script key to a string value. Matching ignores case because the key is lowercased
        /// with the current culture. An unknown key logs a warning and returns "". A null key
        /// throws inside the try block and also returns "". An exception from any lookup is logged,
        /// and whatever value held at that moment is returned.
        /// </summary>
        public String GetValueByKey(String key)
        {
            TraceMessage.Info("WASABI: Executing GetValueByKey: " + key);
            String value = "";
            int skipCount = 0;
            try
            {
                String lower = key.ToLower();
                switch (lower)
                {
                    case "paymentsidentityswitch":
                        value = PaymentsIdentityConfiguration.Instance.IsFeatureEnabled().ToString() ?? "";
                        break;
                    case "loginstatus":
                        // The login state enum is returned as its integer value, for example "2"
                        // rather than the member name.
                        PaymentsLoginState loginStatus = PaymentsIdentitySignIn.Instance.LoginState(false);
                        value = ((int)loginStatus).ToString() ?? "";
                        break;
                    case "paymentsidentitystatus":
                        value = PaymentsIdentityManager.Instance.GetStatusFromCache();
                        break;
                    // Aggregate key: the value is a complete JSON string from GetAllExpiryInfo,
                    // not a single scalar.
                    case "alltokensexpiryinfo":
                        value = GetAllExpiryInfo();
                        break;
                    case "sharedtokenexpiryinmilliseconds":
                        value = PaymentsIdentityManager.Instance.GetSharedTokenMaxValidity().TotalMilliseconds.ToString();
                        break;
                    case "sharedtokenforcedexpirydate":
                        value = PaymentsIdentityConfiguration.Instance.GetSharedTokenForcedExpiry_AsString();
                        break;
                    case "sharedtokenmaxvaliditydate":
                        value = PaymentsIdentityManager.Instance.GetSharedTokenMaxValidityDate_String();
                        break;
                    case "sharedtokenautoexpirydate":
                        value = PaymentsIdentityManager.Instance.GetSharedTokenAutoExpiryTime_String(QBPayments.Deprecated.QBPaymentsSignIn.Instance.GetSharedTokenExpiryTimeSpan());
                        break;
                    case "sharedtokenautoexpiryinmilliseconds":
                        TimeSpan sharedTokenExpiryTimeSpan = QBPayments.Deprecated.QBPaymentsSignIn.Instance.GetSharedTokenExpiryTimeSpan();
                        value = sharedTokenExpiryTimeSpan.TotalMilliseconds.ToString();
                        break;
                    case "usertokenexpiry":
                        // Returns the TimeSpan's own text, such as "01:30:00", rather than a date.
                        value = PaymentsIdentityManager.Instance.GetTokenExpiryTimeSpan().ToString();
                        break;
                    case "usertokenexpirydate": 
                        value = PaymentsIdentityManager.Instance.GetTokenExpiryDateTime_String();
                        break;
                    case "usertokenexpiryinmilliseconds":
                        TimeSpan usertokenExpiryTimeSpan = PaymentsIdentityManager.Instance.GetTokenExpiryTimeSpan();
                        value = usertokenExpiryTimeSpan.TotalMilliseconds.ToString();
                        break;
                    case "hasrealmaccess":
                        // Starts at "0" and becomes "1" for any login state other than
                        // SIGNIN_NO_REALM. If LoginState throws, the catch block lets the "0"
                        // through.
                        value = "0";
                        if (PaymentsLoginState.SIGNIN_NO_REALM != PaymentsIdentitySignIn.Instance.LoginState(false))
                        {
                            value = "1";
                        }
                        break;
                    case "objectversion":
                        value = SCRIPT_DATA_VERSION;
                        break;
                    // Returns the encoded blob from GetBasicData, not readable JSON.
                    case "readbasicinfo":
                        value = GetBasicData();
                        break;
                    case "getcoreauthid":
                        value = PaymentsIdentityConfiguration.Instance.getCoreAuthID() ?? "";
                        break;
                    case "isdtuseradmin":
                        value = proxyToQb.IsAdminUser().ToString() ?? "";
                        break;
                    case "ddenabled":
                        value = proxyToQb.CheckDDEnabled(true).ToString() ?? "";
                        break;
                    case "ddenabledactive":
                        value = proxyToQb.CheckDDEnabled(false).ToString() ?? "";
                        break;
                    case "companyemailid":
                        value = proxyToQb.GetCompanyEmailID();
                        break;
                    case "ipnemailid":
                        value = proxyToQb.GetIPNEmail();
                        break;
                    case "paymentsemailid":
                        value = PaymentsIdentityManager.Instance.GetPaymentsUserEmailId();
                        break;
                    case "ippemailid":
                        value = proxyToQb.GetIPPEmail();
                        break;
                    case "licensenumber":
                        // Reads the license number through the proxy's ACE value lookup, using the
                        // fixed path string.
                        value = proxyToQb.GetACEValue(@"Application.LicenseNumber");
                        break;
                    case "paymentsidentitysetupaccesspoint":
                        value = PaymentsIdentityManager.Instance.AccessPoint;
                        break;
                    case "companyfilename":
                        value = proxyToQb.GetCompanyFileName();
                        break;
                    case "companyname":
                        value = proxyToQb.GetCompanyName();
                        break;
                    case "companyinfo":
                        value = proxyToQb.GetCompanyInfo();
                        break;
                    case "currentusername":
                        value = proxyToQb.GetCurrentUserName();
                        break;
                    case "companyuid":
                        value = proxyToQb.GetCompanyUID();
                        break;
                    case "companyauthid":
                        value = proxyToQb.GetAuthId();
                        break;
                    case "companyrealmid":
                        // The only lookup that goes through managedProxy instead of proxyToQb.
                        value = managedProxy.GetDRATETIARealmId();
                        break;
                    case "psid":
                        value = proxyToQb.GetPSID();
                        break;
                    case "maxskipcount":
                        // skipCount is shared with the next case, and each case overwrites it
                        // before use.
                        skipCount = PaymentsIdentityManager.Instance.GetMaxSkipCount();
                        value = skipCount.ToString() ?? "";
                        break;
                    case "skipcount":
                        skipCount = PaymentsIdentityManager.Instance.GetRemainingSkipCount();
                        value = skipCount.ToString() ?? "";
                        break;
                    case "ispaymentsaccountactive":
                        value = PaymentsIdentityManager.Instance.IsPaymentsAccountActive().ToString() ?? "";
                        break;
                    case "paymentsaccountstatus":
                        int paymentsAccountStatus = PaymentsIdentityManager.Instance.GetPaymentsAccountStatus();
                        value = paymentsAccountStatus.ToString() ?? "";
                        break;
                    case "usepaymentsidentity":
                        value = PaymentsIdentityConfiguration.Instance.UsePaymentsIdentity().ToString() ?? "";
                        break;
                    // Aggregate key: GetPaymentAccountCenterInfo calls back into this method for
                    // each of its five keys.
                    case "paymentaccountinfo":
                        value = GetPaymentAccountCenterInfo();
                        break;
                    case "oauthenabledpaymentsactivation":
                        value = ReadOAuthEnabledPaymentsActivation();
                        break;
                    case "isrealmmergeenabled":
                        value = PaymentsIdentityConfiguration.Instance.isRealmMergeLinkingEnabled() ?? "";
                        break;
                    case "isrealmmergeenabledforpaaf":
                        value = PaymentsIdentityConfiguration.Instance.isRealmMergePAAFEnabled() ?? "";
                        break;
                    case "paymentscompanyhasrealmma":
                        value = PaymentsIdentityManager.Instance.IsRealUserAsMMAMode().ToString() ?? "";
                        break;
                    default:
                        // The original key is logged, not the lowercased one, so the log shows the
                        // caller's spelling.
                        TraceMessage.Warning("Unknown Key specified while executing GetValueByKey : Key = " + key);
                        break;
                }
            }

            catch (System.Exception ex)
            {
                TraceMessage.Warning("Error while executing GetValueByKey : Key = " + key + ":  Exception" + ex.Message);
            }
            return value;
        }

        /// <summary>
        /// Decodes data sent for this company. The AES key comes from the companyuid and
        /// licensenumber values, so input encoded for another company file or license does not
        /// decode correctly. Input shorter than four characters, invalid base64 or a failed
        /// decryption is logged, and "" is returned.
        /// </summary>
        public String GetOriginal( String inData)
        {
            String value;
            try
            {
                String hashKeyToDecrypt = PaymentsCryptoDecodeFromServer.GetKeyToDecodeOriginalData(GetValueByKey("companyuid"), GetValueByKey("licensenumber"));
                string filter = inData.Substring(0, 4);
                // Everything after the first four characters is treated as base64 ciphertext.
                String base64String = inData.Substring(4);
                byte[] base64ByteArray = Convert.FromBase64String(base64String);
                string decryptedString = PaymentsCryptoDecodeFromServer.AESDecrypt(base64ByteArray, ASCIIEncoding.ASCII.GetBytes(hashKeyToDecrypt));
                value = decryptedString;
            }
            catch(Exception ex)
            {
                TraceMessage.Error("WASABI: Failed to get [Original]. Exception = " + ex);
                value = "";
            }
            return value;
        }

        /// <summary>
        /// The command text is appended to the browser scheme as it is. The tag only appears in the
        /// log.
        /// </summary>
        public bool LaunchNewBrowserWindowEx(String tag, String command)
        {
            TraceMessage.Info("WASABI: Launch new browser window Ex: Tag = " + tag);
           
            String url = "qbw:browser?" + command;
            return proxyToQb.RunQBCommand(url);
        }

        /// <summary>
        /// Builds a browser command with fixed flags and optional modal, title and size options,
        /// then passes it to the host. Preset sizes map as follows: small 400x300, medium 600x450,
        /// large 800x600, xlarge 1024x768, xllarge 1200x900. For example, windowDims "medium"
        /// appends "&amp;Width=600&amp;Height=450".
        /// </summary>
        public bool LaunchNewBrowserWindow(String tag, String url, String windowTitle, string windowDims, string windowWidth, string windowHeight, string modal)
        {
            TraceMessage.Info("WASABI: Launch new browser window: Tag = " + tag
                + ", URL = " + url + ", Window Dimensions = " + windowDims + ", Window width = " + windowWidth
               + ", windowHeight = " + windowHeight);
            // Every command carries unique, center and HideURL. The URL is appended without
            // encoding.
            String command = "qbw:browser?" + "url=" + url + "&unique=y&center=y&HideURL=y";
            if (modal != null)
            {
                // Only the word "modal", in any letter case, adds the modal flag.
                if (modal.Equals("modal", StringComparison.OrdinalIgnoreCase))
                {
                    command = command + "&Modal=y";
                }
            }
            if (windowTitle != null)
            {
                // A title is added only if it is longer than one character, so a one-character
                // title is left out.
                if (windowTitle.Length > 1)
                {
                    command = command + "&title=" + windowTitle;
                }
            }
            if (windowDims != null)
            {
                // A windowDims value longer than one character that matches no preset adds no
                // size. Explicit sizes are also skipped then, because they need windowDims to be
                // null or empty.
                if (windowDims.Length > 1)
                {
                    if (windowDims.Equals("small", StringComparison.OrdinalIgnoreCase))
                    {
                        command = command + "&Width=" + "400";
                        command = command + "&Height=" + "300";
                    }
                    else if (windowDims.Equals("medium", StringComparison.OrdinalIgnoreCase))
                    {
                        command = command + "&Width=" + "600";
                        command = command + "&Height=" + "450";
                    }
                    else if (windowDims.Equals("large", StringComparison.OrdinalIgnoreCase))
                    {
                        command = command + "&Width=" + "800";
                        command = command + "&Height=" + "600";
                    }
                    else if (windowDims.Equals("xlarge", StringComparison.OrdinalIgnoreCase))
                    {
                        command = command + "&Width=" + "1024";
                        command = command + "&Height=" + "768";
                    }
                    else if (windowDims.Equals("xllarge", StringComparison.OrdinalIgnoreCase))
                    {
                        command = command + "&Width=" + "1200";
                        command = command + "&Height=" + "900";
                    }
                }
            }



            // An explicit width and height apply only when both are given and windowDims is null
            // or empty. A one-character windowDims matches neither a preset nor this branch, so
            // the window gets no size option.
            if (windowWidth != null && windowHeight != null)
            {
                if ((windowDims == null) || (windowDims.Length < 1))
                {
                    command = command + "&Width=" + windowWidth;
                    command = command + "&Height=" + windowHeight;
                }
            }

            return proxyToQb.RunQBCommand(command);
        }

        /// <summary>
        /// Hands the status to the manager unchanged, after logging it.
        /// </summary>
        public void SetPaymentsIdentitySetupStatus(String status)
        {
            TraceMessage.Info("WASABI: Setting Status: " + status);
            PaymentsIdentityManager.Instance.SetStatus(status);
        }

        /// <summary>
        /// Hands the MMA status to the manager unchanged, after logging it.
        /// </summary>
        public void SetMMAStatus(String status)
        {
            TraceMessage.Info("WASABI: Setting MMA Status: " + status);
            PaymentsIdentityManager.Instance.SetMMAStatus(status);
        }

        /// <summary>
        /// Acts only when the current user is an admin and status equals "true", ignoring case. A
        /// non-admin short-circuits before status is read. The tracking event is recorded before
        /// the update runs.
        /// </summary>
        public void UpdateCoreRealmandAuth(String status)
        {
            if (proxyToQb.IsAdminUser() && status.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                TraceMessage.Info("PaymentsLinking: Setting Core Realm & Auth");
                PaymentsIdentityManager.Instance.TrackOIIRealmMergeEvent("UpdateCoreRealmandAuth", "UpdateCoreAuthRealmTriggered");
                PaymentsIdentityManager.Instance.UpdateCoreRealmandAuth();
            }
        }        

        /// <summary>
        /// Passes the status through to the manager so it can refresh the linking icon.
        /// </summary>
        public void RefreshPaymentsLinkingPICStatus(String status)
        {
            TraceMessage.Info("PaymentsLinking: Refreshing ICON Status: " + status);
            PaymentsIdentityManager.Instance.RefreshPaymentsLinkingPICStatus(status);
        }

        /// <summary>
        /// Asks the manager to refresh the login icon, with no argument from script.
        /// </summary>
        public void RefreshPaymentsIdentityLoginStatus()
        {
            TraceMessage.Info("WASABI: Force refreshing ICON status");
            PaymentsIdentityManager.Instance.RefreshPaymentsIdentityLoginStatus();
        }

        /// <summary>
        /// Closes the window first and then tells the manager that linking finished, with the fixed
        /// "SERVER_POSTLINKING" source.
        /// </summary>
        public void LinkedPaymentsAccount()
        {
            _wpfWindow.Close();
            PaymentsIdentityManager.Instance.LinkedPaymentsAccount( "SERVER_POSTLINKING");
        }

        /// <summary>
        /// Leaves the skip logic to the manager. The counts it affects can be read back through the
        /// maxskipcount and skipcount keys.
        /// </summary>
        public void Skip()
        {
            TraceMessage.Info("WASABI: Skiping Payments Identiy Setup for now");
            PaymentsIdentityManager.Instance.Skip();
        }

        /// <summary>
        /// Only the key is logged, not the value, and both are passed as strings to the user
        /// preference store.
        /// </summary>
        public void SetUserPref(String key, String value)
        {
            TraceMessage.Info("WASABI: Setting User Pref: " + key);
            proxyToQb.SetUserPreferences_String(key, value);
        }

        /// <summary>
        /// Returns the proxy's string for the key unchanged, so its handling of a missing key
        /// decides the result.
        /// </summary>
        public String GetUserPref(String key)
        {
            TraceMessage.Info("WASABI: Get User Pref: " + key);
            return proxyToQb.GetUserPreferences_String(key);
        }

        /// <summary>
        /// Company preferences mirror the user preference pair, and only the key is logged.
        /// </summary>
        public void SetCompanyPref(String key, String value)
        {
            TraceMessage.Info("WASABI: Setting Company Pref: " + key);
            proxyToQb.SetCompanyPreferences_String(key, value);
        }

        public String GetCompanyPref(String key)
        {
            TraceMessage.Info("WASABI: Get Company Pref: " + key);
            return proxyToQb.GetCompanyPreferences_String(key);
        }       

        /// <summary>
        /// The oauthenabledpaymentsactivation key in GetValueByKey and GetBasicDataJson also reads
        /// through this method.
        /// </summary>
        public String ReadOAuthEnabledPaymentsActivation()
        {
            TraceMessage.Info("WASABI: Reading OAuth Enabled Payments Activation");
            return PaymentsIdentityManager.Instance.ReadOAuthEnabledPaymentsActivationFromDB();
        }

        public void WriteOAuthEnabledPaymentsActivation(String value)
        {
            TraceMessage.Info("WASABI: Writing OAuth Enabled Payments Activation: " + value);
            PaymentsIdentityManager.Instance.WriteOAuthEnabledPaymentsActivationToDB(value);
        }

        /// <summary>
        /// Reads and writes of MMA completion go to PaymentsIdentityStorage, not to the manager.
        /// </summary>
        public String ReadMMACompletedSetup()
        {
            TraceMessage.Info("WASABI: Reading MMA Completed Setup");
            return PaymentsIdentityStorage.Instance.ReadMMACompletedSetupFromDB();
        }

        public void WriteMMACompletedSetup(String value)
        {
            TraceMessage.Info("WASABI: Writing MMA Completed Setup: " + value);
            PaymentsIdentityStorage.Instance.WriteMMACompletedSetupToDB(value);
        }

        /// <summary>
        /// Closes the host window from script, after logging.
        /// </summary>
        public void CloseWindow()
        {
            TraceMessage.Info("WASABI: Closing window");
            _wpfWindow.Close();
        }

        public void ShowCloseButton()
        {
            TraceMessage.Info("WASABI: Show close button");
            _wpfWindow.ShowCloseButton();
        }
        public void HideCloseButton()
        {
            TraceMessage.Info("WASABI: Hide close button");
            _wpfWindow.HideCloseButton();
        }

        /// <summary>
        /// Calls the page's onROAhelperBack function with no arguments. A missing function or a
        /// script error is logged instead of being thrown.
        /// </summary>
        public void GoBackToPAAF()
        {
            try
            {
                _wpfWindow.Browser.InvokeScript("onROAhelperBack");
            }
            catch(Exception ex)
            {
                TraceMessage.Error("Error while going back to PAAF: " + ex.Message);
            }
        }
        /// <summary>
        /// Switches to the browser grid first so the page is showing when its back function runs.
        /// GoBackToPAAF catches its own errors, so this catch block mainly covers SwitchToGrid.
        /// </summary>
        public void back_button_clicked()
        {
            try
            {
                _wpfWindow.SwitchToGrid(_wpfWindow.WebBrowser_Grid);
                GoBackToPAAF();
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error while going back to PAAF: " + ex.Message);
            }
        }

        /// <summary>
        /// Passes the command to the host unchanged and returns the proxy's success flag.
        /// </summary>
        public bool RunQBCommand(String command)
        {
            TraceMessage.Info("WASABI: RunQBCommand" + command);
            return proxyToQb.RunQBCommand(command);
        }

        /// <summary>
        /// Same as RunQBCommand, but goes through the proxy's delayed path.
        /// </summary>
        public bool RunQBCommandDelayed(String command)
        {
            TraceMessage.Info("WASABI: RunQBCommandDelayed" + command);
            return proxyToQb.RunQBCommandDelayed(command);
        }
    }
}
