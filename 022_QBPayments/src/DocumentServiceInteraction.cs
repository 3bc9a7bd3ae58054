/*
 * Uploads a PDF payment receipt to a document service as a multipart POST and returns the document
 * URI that the service puts in its Location header. A single instance is created lazily and reads
 * the service URL and request timeout from configuration once, keeping built-in defaults if that
 * fails. UploadFileToDocService first stores the transaction and auth ids, which later feed both
 * the tracking messages and the JSON metadata part. It then gets auth headers from the sign-in
 * adapter and hands off to PostPaymentTxnPDFToDocService. That method sends the request, retries
 * once after refreshing sign-in on a 401, and maps the outcome to a DOC_UPLOAD_* status string
 * that becomes the tracked event state.
 */
using System;
using System.Text;
using System.Web;
using System.Net;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Data;
using System.Linq;

using Newtonsoft.Json;

using PaymentGateway;
using PaymentGateway.PaymentsMTL;

using QBPayments;

using ManagedCommon.Utils.Tracing;

namespace QBPayments
{
    //
    // Summary:
    //     This class is used to upload the payments receipts to the document service
    //
    internal class DocumentServiceInteraction
    {
        #region private members
        /// <summary>
        /// Holds the one instance handed out by Instance; it is created on first access and then
        /// reused, so configuration is read only once for its lifetime.
        /// </summary>
        private static DocumentServiceInteraction m_interaction = null;
        /// <summary>
        /// Request timeout in milliseconds, as HttpWebRequest.Timeout expects, so 120000 is two
        /// minutes; it stays in effect when configuration cannot supply a value.
        /// </summary>
        private const int                         DEFAULTTIMEOUT = 120000;
        private const string                      _defaultUrl = "https://financialdocument.platform.example/v2/documents";
        /// <summary>
        /// Group and key names passed to the configuration helpers; the same group is used for both
        /// the URL and the timeout lookups.
        /// </summary>
        private const string   PAYMENTS_MTL_DCE_GROUP_KEY = "QBDT_PAYMENTS_MTL";
        private const string   DOC_SERVICE_DCE_KEY        = "DocServiceUrl";
        private const string   DOC_SERVICE_REQUEST_TIMEOUT = "DocServiceTimeOut";
        private const string   DOC_SERVICE_CSE_KEY        = "DOC_SERVICE_URL";
        
        private string _baseDocServiceUrl;
        private int _requestTimeout;
        /// <summary>
        /// File name given to the JSON metadata part of the multipart body.
        /// </summary>
        private string _metaFileName;

        /// <summary>
        /// Per-upload state shared by the tracking messages and the metadata JSON; each call to
        /// UploadFileToDocService overwrites it, so the instance only ever holds the latest
        /// upload's values.
        /// </summary>
        private string _transactionID;
        private string _paymentsAuthId;
        /// <summary>
        /// Cleared at the start of each upload and set to a fresh GUID each time a request is
        /// built, so events tracked before the first request carry no tid.
        /// </summary>
        private string _tid;

        private ProxyToQB _proxyToQB;
        #endregion

        #region public members
        /// <summary>
        /// Returns the shared instance and constructs it on first use; the constructor is
        /// protected, so callers outside the type hierarchy go through here.
        /// </summary>
        public static DocumentServiceInteraction Instance
        {
            get
            {
                if (m_interaction == null)
                {
                    m_interaction = new DocumentServiceInteraction();
                }
                return m_interaction;
            }
        }
        #endregion

        #region protected members
        //
        // default constructor
        //
        protected DocumentServiceInteraction()
        {
            // Defaults are assigned before InitializeConfiguration runs, so any value it fails to
            // read keeps its default; for example, if the URL lookup throws, both the URL and the
            // timeout stay at their defaults.
            _metaFileName = "metadata.json";
            _baseDocServiceUrl = _defaultUrl;
            _requestTimeout = DEFAULTTIMEOUT;

            _proxyToQB = new ProxyToQB();

            InitializeConfiguration();
        }

        //
        // Summary:
        //     This method initializes the configuration of the request
        //     URL and get it from the DCE for now
        //
        private void InitializeConfiguration()
        {
            try
            {
                _baseDocServiceUrl = URLHelper.GetWebURL(DOC_SERVICE_CSE_KEY, PAYMENTS_MTL_DCE_GROUP_KEY, DOC_SERVICE_DCE_KEY);
                
                // A null or empty lookup result falls back to the default URL.
                if (string.IsNullOrEmpty(_baseDocServiceUrl))
                {
                    _baseDocServiceUrl = _defaultUrl;
                    TraceMessage.Info("DocumentServiceInteraction: URL Value Read from default value");
                }
                
                // If this call throws after the URL was read, the URL keeps its configured value
                // while the timeout stays at its default.
                _requestTimeout = ConfigHelper.GetDCEValue<int>(PAYMENTS_MTL_DCE_GROUP_KEY, DOC_SERVICE_REQUEST_TIMEOUT, DEFAULTTIMEOUT);
                TraceMessage.Info(string.Format("DocumentServiceInteraction: Maximum timeout for the requests is: {0}", _requestTimeout.ToString()));
            } catch (Exception ex)
            {
                // Failures are only logged, so configuration problems never make construction
                // fail.
                TraceMessage.Info(string.Format("DocumentServiceInteraction: Exception while reading the configuration - {0}", ex.Message));
            }
        }

        //
        // Summary:
        //     This method sets the common parameters that will be used for tracking
        //
        private void InitializeCommonLogParams(string transactionID, string paymentsAuthId)
        {
            _transactionID   = transactionID;
            _paymentsAuthId  = paymentsAuthId;
            // Resetting _tid keeps the previous upload's request id out of this upload's early
            // events.
            _tid             = "";
        }

        //
        // Summary:
        //     This method track the event
        //
        private void TrackPaymentsEvent(string state, string message)
        {
            try
            {
                string trackResult = null;

                // The two formats differ only in whether a tid field is included, and it is
                // present once ExecuteUploadPostRequest has built a request.
                if (!string.IsNullOrEmpty(_tid))
                {
                    trackResult =
                        string.Format(@"Feature=PaymentsMTLReceipt, action_type=DocumentServiceInteraction, state={0}, transactionid={1}, payments_auth_id={2}, tid={3}, action_message={4}", state, _transactionID, _paymentsAuthId, _tid, message);
                }
                else
                {
                    trackResult =
                        string.Format(@"Feature=PaymentsMTLReceipt, action_type=DocumentServiceInteraction, state={0}, transactionid={1}, payments_auth_id={2}, action_message={3}", state, _transactionID, _paymentsAuthId, message);
                }

                // Any exception from forwarding or tracing is caught below, so tracking never
                // interrupts the upload flow.
                _proxyToQB.TrackPaymentsEvent(trackResult);
                TraceMessage.Info(trackResult);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error while tracking Exception:" + ex?.ToString());
            }            
        }
        #endregion

        #region public methods
        // Summary:
        //      This method does POST and uploads the received QBDT PDF Receipt for Payments MTL transactions to Document Service.
        //      The Document URI returned by the Document Service in response to the POST Request is given back in docUri
        //
        public bool UploadFileToDocService(string pdfPath, string txnId, string authId, out string result, out string docUri)
        {
            // store credentials in object level variable for logging.
            InitializeCommonLogParams(txnId, authId);
            // retVal starts true and is cleared on each failure path; both out values start empty
            // so they are defined on every return.
            bool retVal = true;
            WebResponse httpResponse = null;
            result = string.Empty;
            docUri = string.Empty;
            
            try
            {
                TraceMessage.Info(string.Format("Uploading the TransactionId={0}, ReceiptLocation={1}", txnId, pdfPath));
                WebHeaderCollection webHeaders = null;

                if ( GetWebRequestHeaders(out webHeaders) )
                {
                    // On failure, result holds the DOC_UPLOAD_* code from the post and docUri may
                    // be empty.
                    if ( ! PostPaymentTxnPDFToDocService(webHeaders, pdfPath, out httpResponse, out result, out docUri) )
                    {
                        string responseText = String.Empty;
                        // The response body is read only for the error trace; httpResponse is null
                        // when the failure produced no HTTP response, such as a connection error
                        // or a non-web exception.
                        if (httpResponse != null) responseText = new StreamReader(httpResponse.GetResponseStream()).ReadToEnd();
                        TraceMessage.Error(String.Format("Error Interacting with Doc Service (UploadPaymentTxnPDF) TransactionId={0}, Exception={1}", txnId, responseText));
                        retVal = false;
                    }
                    // The event is tracked only when headers were obtained; if
                    // GetWebRequestHeaders fails, the method returns false with an empty result and
                    // empty docUri.
                    TrackPaymentsEvent(result, string.Format("Upload payment receipt completed with status = {0}", retVal));
                }
                else
                {
                    retVal = false;
                }
            }
            catch (Exception ex)
            {
                // Unlike the other failure paths, result here holds the exception message rather
                // than a DOC_UPLOAD_* code.
                result = ex.Message;
                TrackPaymentsEvent("DOC_UPLOAD_EXCEPTION2", string.Format("Exception Interacting with Doc Service Exception={0}", ex.Message));
                retVal = false;
            }
            finally
            {
                // Closes whichever final response the post produced, whether success or error.
                if (httpResponse != null) httpResponse.Close();
            }

            return retVal;
        }
        #endregion

        #region private HTTP Interaction
        //
        // Summary:
        //      Gets the web server credentials for Payments MTL service URL
        //
        private bool GetWebRequestHeaders(out WebHeaderCollection webHeaders)
        {
            // Delegates to the sign-in adapter; a false return stops the upload before any request
            // is sent.
            return QBPaymentsSignInAdapter.Instance.GetWebRequestHeaders(out webHeaders);
        }

        /// <summary>
        /// Maps a response to a status code and a success flag, checking specific codes before the
        /// 5xx and 4xx ranges: 201 gives DOC_UPLOAD_SUCCESS and true, 503 gives
        /// DOC_UPLOAD_SERVER_ERROR and false, 404 gives DOC_UPLOAD_CLIENT_ERROR and false.
        /// </summary>
        private bool PrepareResponse(HttpWebResponse resp, out string taskStatusMsg)
        {
            taskStatusMsg = string.Empty;

            if (resp == null)
            {
                taskStatusMsg = "DOC_UPLOAD_INVALID_RESP";
                return false;
            }

            if (resp.StatusCode == HttpStatusCode.Created || resp.StatusCode == HttpStatusCode.OK)
            {
                taskStatusMsg = "DOC_UPLOAD_SUCCESS";
                return true;
            }

            if (resp.StatusCode == HttpStatusCode.Unauthorized)
            {
                taskStatusMsg = "DOC_UPLOAD_INVALID_AUTH";
                return false;
            }

            if(resp.StatusCode == HttpStatusCode.BadRequest)
            {
                taskStatusMsg = "DOC_UPLOAD_BAD_REQUEST";
                return false;
            }

            if (resp.StatusCode == HttpStatusCode.RequestEntityTooLarge)
            {
                taskStatusMsg = "DOC_UPLOAD_REQUEST_ENTITY_TOO_LARGE";
                return false;
            }

            if (resp.StatusCode == HttpStatusCode.InternalServerError)
            {
                taskStatusMsg = "DOC_UPLOAD_INTERNAL_SERVER_ERROR";
                return false;
            }

            if ((int)resp.StatusCode >= 500)
            {
                taskStatusMsg = "DOC_UPLOAD_SERVER_ERROR";
                return false;
            }

            if ((int)resp.StatusCode >= 400)
            {
                taskStatusMsg = "DOC_UPLOAD_CLIENT_ERROR";
                return false;
            }
            
            // Any remaining status below 400 counts as success, with the enum name appended; for
            // example, 202 gives DOC_UPLOAD_Accepted and true.
            taskStatusMsg = "DOC_UPLOAD_" + resp.StatusCode.ToString();
            return true;
        }

        //
        // Summary:
        //     This method send the HTTP request to the Document Service to upload the PDF 
        //     
        private bool PostPaymentTxnPDFToDocService(WebHeaderCollection webHeaders, string pdfPath, out WebResponse response, out string result, out string docId)
        {
            string responseText = string.Empty;

            result = string.Empty;
            docId = string.Empty;

            try
            {
                // Assigned inside the try so the out parameter is set before any attempt; the
                // catches below also set it on their paths.
                response = null;
                HttpWebResponse httpResponse = null;
                // Allows exactly one retry, and only after a 401.
                int retryCount = 0;
                TrackPaymentsEvent("DOC_UPLOAD_STARTED", "Upload document service request started");

                /*
                 * Will either get the docId or the error message in the response
                 * If error, means already refreshed the token and retried and got the error response
                 *  For any other error, dont expect retry helps
                 */
                while (true)
                {
                    // Only WebException is caught per attempt; any other exception leaves the loop
                    // and reaches the general catch at the end.
                    try
                    {
                        // post the receipt to document service
                        docId = ExecuteUploadPostRequest(webHeaders, pdfPath, out response);
                    }
                    catch (WebException ex)
                    {
                        // HttpWebRequest.GetResponse throws WebException for error statuses with
                        // the error response attached, which is how a 401 reaches the check below;
                        // docId stays empty on this path.
                        response = ex.Response;
                        result = "DOC_UPLOAD_FAILED";
                        TrackPaymentsEvent("DOC_UPLOAD_WEB_EXCEPTION3", string.Format("Web Exception while interacting with the Doc Service: {0}", ex.Message));
                    }

                    httpResponse = response as HttpWebResponse;

                    // Trace: the first attempt gets a 401 with retryCount 0, sign-in is refreshed,
                    // retryCount becomes 1 and the loop repeats; a second 401 then fails this test
                    // and the loop exits with that response.
                    if (response != null && httpResponse != null && httpResponse.StatusCode == HttpStatusCode.Unauthorized && retryCount == 0)
                    {
                        TrackPaymentsEvent("DOC_UPLOAD_AUTH_FAILURE", "Upload document service failed with unauthorized error");

                        // refresh the oauth header values
                        QBPaymentsSignInAdapter.Instance.InitalizePaymentCache();
                        bool isFirstTime = false;
                        QBPaymentsSignInAdapter.Instance.SignIn(false, isFirstTime);

                        TrackPaymentsEvent("DOC_UPLOAD_RETRY_STARTED", "Refreshed payment auth headers to upload the payments receipt");
                        retryCount++;
                        continue;
                    }

                    retryCount = 0;
                    break;
                }

                // Checked before PrepareResponse, so any attempt that ended in a WebException, and
                // so left docId empty, reports DOC_UPLOAD_INVALID_DOC_URI rather than
                // DOC_UPLOAD_FAILED or a status-specific code; a success response without a
                // Location header ends here too.
                if (string.IsNullOrEmpty(docId))
                {
                    result = "DOC_UPLOAD_INVALID_DOC_URI";
                    return false;
                }


                // Reached only with a document URI, so this mainly separates 200 and 201 from
                // other non-error statuses that still returned a Location.
                return PrepareResponse(httpResponse, out result);
            }
            catch (WebException wex)
            {
                // The outer catches also set response, so the caller can read and close any error
                // response.
                response = wex.Response;
                result = "DOC_UPLOAD_FAILED";
                TrackPaymentsEvent("DOC_UPLOAD_WEB_EXCEPTION", string.Format("Web Exception while interacting with the Doc Service: {0}", wex.Message));
                return false;
            }
            catch (Exception ex)
            {
                response = null;
                result = "DOC_UPLOAD_FAILED";
                TrackPaymentsEvent("DOC_UPLOAD_EXCEPTION", string.Format("Exception while interacting with the Doc Service: {0}", ex.Message));
                return false;
            }
        }

        //
        // Summary:
        //     Returns string with the MetaData to be used in the body of the request
        //
        private string GetMetaDataForReceipt(string fileName)
        {
            // Builds nested dictionaries so Json.NET emits commonAttributes with name,
            // documentType, is7216, an offeringAttributes array holding the offering id and two
            // name/value pairs, and a tags array.
            Dictionary<string, object> commonAttributes = new Dictionary<string, object>();
            commonAttributes.Add("name", fileName);
            commonAttributes.Add("documentType", "Receipt");
            commonAttributes.Add("is7216", false);

            Dictionary<string, object> offeringAttributes = new Dictionary<string, object>();
            offeringAttributes.Add("offeringId", "Intuit.sbg.fenrivex-win-us");
            Dictionary<string, object> nameValueTxn = new Dictionary<string, object>();
            nameValueTxn.Add("name", "transactionid");
            // These values come from InitializeCommonLogParams, so this method must run after
            // UploadFileToDocService has stored them.
            nameValueTxn.Add("value", _transactionID);
            Dictionary<string, object> nameValueCompAuth = new Dictionary<string, object>();
            nameValueCompAuth.Add("name", "companyauthid");
            nameValueCompAuth.Add("value", _paymentsAuthId);
            offeringAttributes.Add("nameValues", new object[] { nameValueTxn, nameValueCompAuth});

            commonAttributes.Add("offeringAttributes", new object[] { offeringAttributes });
            commonAttributes.Add("tags", new string[] { "QBDT_MTL" });

            Dictionary<string, object> metaData = new Dictionary<string, object>();
            metaData.Add("commonAttributes", commonAttributes);
            return JsonConvert.SerializeObject(metaData);
        }

        //
        // Summary:
        //      This method does POST and uploads the received QBDT PDF GCR Receipt to Document Service.
        //      Return string is the Document URI returned by the Document Service in response to the POST Request
        //
        private string ExecuteUploadPostRequest(WebHeaderCollection headers, string pdfFilePath, out WebResponse webResponse)
        {
            string requestUri = _baseDocServiceUrl;
            // The query is appended with '?', so the configured base URL is expected to carry no
            // query string of its own.
            requestUri += "?extraction-not-required=true";

            // set to NULL
            webResponse = null;

            // initialize the file information
            FileInfo pdfFileInfo = new FileInfo(pdfFilePath);

            const string contentType = "application/pdf";
            const string metaDataContentType = "application/json";
            const string fileParameterName = "file";
            const string docParameterName = "doc";
            
            // Setup http Request
            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(requestUri);
            // Auth headers from the sign-in adapter are copied onto the request before the
            // tracking headers are set.
            httpRequest.Headers.Add(headers);

            // add tid, locale and country header properties
            _tid = Guid.NewGuid().ToString();
            // A new id is made per request, so a retry is traced under a different tid from the
            // first attempt, and later tracked events include it.
            httpRequest.Headers["intuit_tid"] = _tid;
            httpRequest.Headers["intuit_locale"] = System.Threading.Thread.CurrentThread.CurrentCulture.ToString();
            // If RegionInfo rejects the culture name, the exception is not a WebException, so it
            // bypasses the retry loop and ends in the general catch of
            // PostPaymentTxnPDFToDocService.
            httpRequest.Headers["intuit_country"] = new RegionInfo(System.Threading.Thread.CurrentThread.CurrentCulture.Name).TwoLetterISORegionName;

            httpRequest.Method = "POST";
            httpRequest.Timeout = _requestTimeout;
            httpRequest.KeepAlive = true;

            // The same boundary separates the parts and must match the one named in the
            // Content-Type header.
            string boundryChars = QBPaymentsHttpUtil.CreateFormDataBoundary();

            httpRequest.ContentType = "multipart/form-data; boundary=" + boundryChars;
            // Headers and content type are all set before the request stream is opened.
            Stream reqStream = httpRequest.GetRequestStream();

            // write the metadata first
            string metaString = GetMetaDataForReceipt(pdfFileInfo.Name);
            // The metadata part is written first under the form name doc, then the PDF under the
            // form name file.
            QBPaymentsHttpUtil.WriteMultipartFileStreamData(metaString, _metaFileName, reqStream, boundryChars, metaDataContentType, docParameterName);

            // write the file
            QBPaymentsHttpUtil.WriteMultipartFileData(pdfFileInfo, reqStream, boundryChars, contentType, fileParameterName);

            // The closing boundary ends with two extra dashes to end the multipart body, and the
            // stream is closed before GetResponse is called.
            byte[] endBoundaryBytes = Encoding.UTF8.GetBytes("--" + boundryChars + "--");
            reqStream.Write(endBoundaryBytes, 0, endBoundaryBytes.Length);
            reqStream.Close();

            // Error statuses throw WebException here, so reaching the next line means a non-error
            // response.
            webResponse = httpRequest.GetResponse();

            if (webResponse != null)
            {
                TraceMessage.Info(string.Format("Receipt uploaded successfully into document service. Document URI :{0}", webResponse.Headers["Location"]));
                // The Location header value becomes docId; it is null if the header is missing,
                // which the caller reports as DOC_UPLOAD_INVALID_DOC_URI.
                return webResponse.Headers["Location"];
            }

            return null;
        }
        #endregion
    }
}
