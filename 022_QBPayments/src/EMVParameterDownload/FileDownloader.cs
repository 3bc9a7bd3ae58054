/*
 * Downloads the EMV parameter file for one device type from an endpoint read from settings, and
 * saves the response body under the user's application-data folder. It reports the outcome as an
 * UpdateStatus. Callers read the saved location from FilePath after a DOWNLOAD_SUCCEEDED result.
 * Any earlier file at that path is deleted before the request, so a failed download does not leave
 * an older file there. A 401 response triggers one auth-cache refresh and a single retry; 304 maps
 * to FILE_NOT_MODIFIED and any other non-200 status to DOWNLOAD_FAILED.
 */
using System;
using System.IO;


using TaskQueue.PTQTaskFactory;
using TaskQueue;

using ManagedCommon.Utils.Tracing;

namespace QBPayments.EMVParameterDownload
{
    public class FileDownloader
    {
        public string FilePath
        {
            get;
            set;
        }



        /// <summary>
        /// lastUpdateTime goes into the request body's lastUpdated field; a null or empty value is
        /// replaced by a fixed placeholder string.
        /// </summary>
        public virtual UpdateStatus DownloadAndSaveParameterFile(string lastUpdateTime)
        {
            // note: only one file param update file is there for merchant, 
            // if the device changes download wil be triggered again

            FilePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData, System.Environment.SpecialFolderOption.Create);
            FilePath += "\\emv-param-file-BBPOS-BT21";

            if (File.Exists(FilePath))
            {
                File.Delete(FilePath);
            }



            RESTRequestModel config = RESTRequestModel.GetRequestModel(SERVICE_AUTHORIZATION.AUTH_MSO_SDK);

            config.BaseURI = QBProxy.GetSBSSettingsFor("EMV.ParameterDownload");
            config.Method = "POST";
            // below is required with content-type in server
            config.Accept = "application/json,text/plain";

            // not in the spec!
            config.RequestHeaders.Add("Company-Id", QBProxy.GetCompanyFileAuthId());

            // Doubled braces are literal braces in string.Format, so with lastUpdateTime "abc" the
            // body becomes {"lastUpdated":"abc" ,"deviceType":"BBPOS_BT21"}.
            config.Body = string.Format(@"{{""lastUpdated"":""{1}"" ,""deviceType"":""BBPOS_BT21""}}", 0, (lastUpdateTime != null && lastUpdateTime != "" ? lastUpdateTime : "12345678"));

            RESTResponseModel response = null;
            int retry_once = 0;
            // process the request
            RESTApiWrapper client = new RESTApiWrapper();
            // Runs at most twice: the first 401 sets retry_once to 1 and repeats the request,
            // while a second 401 or any other status leaves the loop with that response.
            do
            {
                response = client.GetRESTResponse(ref config);

                if (response.StatusCode == 401 && retry_once == 0)
                {
                    //Retry the api one more time after refreshing payments auth cache
                    QBProxy.Instance.InitalizePaymentAuthCache();
                    QBProxy.Instance.IsUserSignedinToPayments(false);
                    ++retry_once;
                }
                else
                {
                    retry_once = 0;
                    break;
                }
            } while (true);

            
            if (response.StatusCode == 304)
            {
                TraceMessage.Info("No update available to download.");

                // no update period
                return UpdateStatus.FILE_NOT_MODIFIED;

            }
            else if (response.StatusCode != 200)
            {
                TraceMessage.Error(string.Format("Failed to download emv parameter file. Status code = {0}", response.StatusCode));

                return UpdateStatus.DOWNLOAD_FAILED;
            }

            try
            {
                // OpenOrCreate does not truncate, but the file was deleted above, so the body is
                // written into an empty file.
                FileStream fs = new FileStream(FilePath, FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);

                sw.Write(response.Body);
                sw.Flush();
                

                fs.Close();
            }
            catch (Exception ex)
            {
                TraceMessage.Error(string.Format("Failed to save EMV parameter file to disk : {0}", ex.Message));
                return UpdateStatus.DOWNLOAD_FAILED;
            }


            return UpdateStatus.DOWNLOAD_SUCCEEDED;
        }
    }
}
