using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Text;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils;
using ManagedCommon.QBEnvironment;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace ManagedConfigEngine.Utils.Downloader
{
    /// <summary>
    /// Singleton that decides whether config.json must be fetched again and then hands the chosen
    /// file path to the config engine.
    /// </summary>
    public sealed class FileDownload
    {
        #region Variables

        public const string CONFIG_JSON = "config.json";

        public const string METADATA_JSON = "metadata.json";

        private static FileDownload _downloadInstance = null;

        public bool IsScheduledDownloadForced = false;

        //---------HTTP Download configurations----------------------------//
        private readonly string ServerUrl = "https://http-download.intuit.com/http.intuit/QBDT_DCE/";

        #region constructor
        /// <summary>
        /// Folders are created from the outermost level inward; CreateDirectory also builds any
        /// missing parents, so the checks only skip work.
        /// </summary>
        private FileDownload()
        {
            //create document folder if not exists
            if (!Directory.Exists(FileDownload.QBDocumentPath))
            {
                Directory.CreateDirectory(FileDownload.QBDocumentPath);
            }

            //create config folder if not exists
            if (!Directory.Exists(FileDownload.ConfigPath))
            {
                Directory.CreateDirectory(FileDownload.ConfigPath);
            }

            if (!Directory.Exists(FileDownload.MajorVersionFolder))
            {
                Directory.CreateDirectory(FileDownload.MajorVersionFolder);
            }

            // Make sure qbd folder is not marked as read - This is to ensure that the Metadata is downloaded during the first install of a new QBD Release
            // As part of QBSetup, the config / metadata json is copied to Major version Folder. We will check the version number after downloading the latest version.
            File.SetAttributes(FileDownload.MajorVersionFolder, FileAttributes.Normal);
            
            //check if any environment has been setup
            //if yes then we will download from there
            TraceMessage.Info("Try to see if any environment is set");
            // Per-environment base URL; it falls back to the built-in server URL when there is no
            // environment or its DCE key is empty.
            QBEnvironment qbEnvironment = QBEnvironment.CreateQBEnvironment();
            string dceBaseURL = ServerUrl;  
            
            if (qbEnvironment != null)
            {
                //The environment may provide its own base URL for DCE
                TraceMessage.Info("qbEnvironment is not null.So it will try to find out the value from the config file");
                dceBaseURL = qbEnvironment.ReadBaseURLForKey("DCE");

                //case when we are in dev enviornment but config managed does not have any key
                //then default to the real one
                if (string.IsNullOrEmpty(dceBaseURL))
                {
                    TraceMessage.Info("config environment is set but no value for DCE. We will switch to the Prod URL");
                    dceBaseURL = ServerUrl;
                }
            }
            
            ProxyToQb p = new ProxyToQb();
            string version = p.GetQBMajorVersion().ToString();
            // The major version is appended as a path segment, so every file is fetched from
            // "<base><major>/".
            ServerUrl = string.Concat(dceBaseURL , version , "/");
            IsScheduledDownloadForced = false;
        }
        #endregion

        #region public
        /// <summary>
        /// Lazy creation without a lock; two threads reaching this at the same time could each
        /// build an instance and each run the constructor.
        /// </summary>
        public static FileDownload Instance
        {
            get
            {
                if (_downloadInstance == null)
                {
                    _downloadInstance = new FileDownload();
                }
                return _downloadInstance;
            }
        }

        public static string QBDocumentPath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonDocuments) ,
                    Path.Combine("Intuit", "FenriVex"));
            }
        }

        /// <summary>
        /// Builds a new ProxyToQb and asks it for the major version on every read.
        /// </summary>
        public static string MajorVersionFolder
        {
            get
            {
                ProxyToQb qb = new ProxyToQb();
                string version = qb.GetQBMajorVersion().ToString();
                return Path.Combine(ConfigPath, version);
            }
        }

        public static string ConfigPath
        {
            get
            {
                return Path.Combine(QBDocumentPath, "Config");
            }
        }
        #endregion

        #region private
        private void InitConfigFile(string configFilePath, bool isInternetConnected)
        {            
            TraceMessage.Info("Inside InitConfigFile");
            ConfigEngine.Instance.InitConfigFile(configFilePath, isInternetConnected);
        }

        /// <summary>
        /// Downloads metadata file from the server and returns its content
        /// </summary>
        private async Task<string> DownloadMetadataFile()
        {
            TraceMessage.Info("Inside DownloadMetaDataFile");

            // Stays empty when the request fails, and callers read empty as "version unknown".
            string metadataJsonStr = string.Empty;
            try
            {
                using (WebClient wClient = new WebClient())
                {
                    string metadataFileUrl = ServerUrl + METADATA_JSON;
                    Uri url = new Uri(metadataFileUrl);

                    byte[] metadataBuffer = await wClient.DownloadDataTaskAsync(url);
                    // Decoded as ASCII, so any byte above 127 turns into '?' before the JSON is
                    // parsed.
                    metadataJsonStr = Encoding.ASCII.GetString(metadataBuffer);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("An exception has occured in DownloadMetadataFile function. " + e.ToString());
            }

            return metadataJsonStr;
        }

        /// <summary>
        /// Downloads any file using the file name as a suffix to the global 'ServerURL'
        /// </summary>
        /// <param name="fileName">Name of the file to be downloaded</param>
        public async Task Download(string fileName)
        {
            try
            {
                TraceMessage.Info("Inside Download");
                // Writes straight over the local copy; an error is only logged, and the file
                // already on disk is left as the download left it.
                string downloadPath = Path.Combine(MajorVersionFolder, fileName);
                using (WebClient wClient = new WebClient())
                {
                    string configFileUrl = ServerUrl + fileName;
                    Uri url = new Uri(configFileUrl);
                    await wClient.DownloadFileTaskAsync(url, downloadPath);
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("An exception has occured in Download function. " + e.ToString());
            }
        }

        /// <summary>
        /// async void: callers cannot await it or observe when it finishes, so every failure has to
        /// be caught here.
        /// </summary>
        public async void DownloadFile()
        {            
            try
            {
                TraceMessage.Info("Inside DownloadFile");
                string configFilePath = Path.Combine(MajorVersionFolder, CONFIG_JSON);
                bool isInternetConnected = true;
                
                ProxyToQb p = new ProxyToQb();
                if (p.IsInternetConnected())
                {
                    TraceMessage.Info("Internet is available");
                    // Forcing skips the version comparison, but IsDownloadRequired still runs
                    // first and always fetches the metadata.
                    if (await IsDownloadRequired() || IsScheduledDownloadForced)
                    { 
                        // Even when the download fails, the path still points at the major-version
                        // copy and is passed on as is.
                        await Download(CONFIG_JSON);
                    }
                }
                else
                {
                    // No Internet Connection. Load it from local disk.
                    isInternetConnected = false;
                    TraceMessage.Info("Internet is not available");
                    //We dont have the config file in the local disk. 
                    if (!File.Exists(configFilePath))
                    {
                        TraceMessage.Info("Local config file is not available");
                        string installDir = p.GetStartupDirectory();
                        string configInstallFile = Path.Combine(installDir, CONFIG_JSON);
                        if (File.Exists(configInstallFile))
                        {
                            TraceMessage.Info("Using the installed location file");
                            configFilePath = configInstallFile;
                        }
                        else
                        {
                            TraceMessage.Info("Installed file is also not present. Don't do anything");
                            return;
                        }
                    }
                }
                // Reached both online and offline; the flag tells the engine which case the path
                // came from.
                InitConfigFile(configFilePath, isInternetConnected);
            }
            catch (Exception e)
            {
                TraceMessage.Error("An exception has occured in DownloadFile function. " + e.ToString());
            }
        }

        /// <summary>
        /// This function returns the version specified in the metadata json file that was downloaded from the server.
        /// </summary>
        private async Task<string> GetMetaDataVersion()
        {
            TraceMessage.Info("Inside GetMetaDataVersion");
            string metadataJsonStr = string.Empty;
            try
            {
                metadataJsonStr = await DownloadMetadataFile();

                // Empty means the metadata download failed; nothing is parsed and the method falls
                // through to return empty.
                if (!metadataJsonStr.Equals(string.Empty))
                {
                    MetadataContent mdContent = JsonConvert.DeserializeObject<MetadataContent>(metadataJsonStr);
                    List<FileMetaData> fileMetadataList = mdContent.fileMetaData;
                    // A null list, a null entry or a null Name throws and is caught below, so the
                    // result is empty just like when no entry matches.
                    foreach (FileMetaData fileMetadata in fileMetadataList)
                    {
                        // Matched by exact, case-sensitive name; the first matching entry wins.
                        if (fileMetadata.Name.Equals(CONFIG_JSON))
                        {
                            return fileMetadata.Version;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("An exception has occured in GetMetaDataVersion function. " + e.ToString());
            }

            return string.Empty;
        }
        
        /// <summary>
        /// Checks the version of config.json in fenrivex\Config\{MAJORVERSION} folder.
        /// </summary>
        private string GetConfigVersion()
        {
            TraceMessage.Info("Inside GetConfigVersion");
            try
            {
                string configFilePath = Path.Combine(MajorVersionFolder, CONFIG_JSON);
                if (File.Exists(configFilePath))
                {
                    string configJsonStr = Helper.ReadJsonFile(configFilePath);
                    if (!Helper.IsNullOrEmpty(configJsonStr))
                    {
                        Dictionary<string, Object> configJsonMap = Helper.GetJsonContent(configJsonStr);
                        // Dictionary indexing throws KeyNotFoundException when the key is missing;
                        // the catch then returns empty, which forces a download.
                        if (configJsonMap["Version"] != null)
                        {
                            return configJsonMap["Version"].ToString();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceMessage.Error("An exception has occured in GetConfigVersion function. " + e.ToString());
            }

            return string.Empty;
        }
        
        /// <summary>
        /// This function checks if an update to config.json is available. This is done by comparing the metadata version and config version. 
        /// If both are different we return true.
        /// </summary>
        public async Task<bool> IsDownloadRequired()
        {
            TraceMessage.Info("Inside IsDownloadRequired");
            string metadataVersion = await GetMetaDataVersion();
            string configVersion = GetConfigVersion();

            // An unknown version on either side counts as stale, so a failed metadata fetch still
            // triggers a config download.
            if (metadataVersion.Equals(string.Empty) || configVersion.Equals(string.Empty))
            { return true;  }

            // Ordinal string equality, not a numeric comparison: "1.0" against "1.00" counts as
            // different, and an older server version also triggers a download.
            if (metadataVersion.Equals(configVersion))
            { return false;  }
            return true;
        }
        #endregion

        /// <summary>
        /// Its shape follows one entry of metadata.json's fileMetaData array, which Json.NET maps
        /// by property name.
        /// </summary>
        public class FileMetaData
        {
          public string Name { get; set; }
          public string Version { get; set; }
        }

        public class MetadataContent
        {
          public List<FileMetaData> fileMetaData { get; set; }
        }

        #endregion
    }
}
