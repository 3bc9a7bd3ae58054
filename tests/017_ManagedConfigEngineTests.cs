using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Host;
using ManagedConfigEngine;
using ManagedConfigEngine.Utils.Downloader;
using Xunit;

namespace Tests
{
    public class ManagedConfigEngineTests
    {
        private static string FreeLocalUrl(string path)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + path;
        }

        private static void Serve(string folder, string version, string value)
        {
            File.WriteAllText(Path.Combine(folder, "metadata.json"), "{ \"fileMetaData\": [ { \"Name\": \"config.json\", \"Version\": \"" + version + "\" } ] }");
            File.WriteAllText(Path.Combine(folder, "config.json"), "{ \"Version\": \"" + version + "\", \"GrantService\": { \"GrantURL\": \"" + value + "\" } }");
        }

        [Fact]
        public void DownloadsWhenTheVersionChangesOrForcedAndFallsBackOffline()
        {
            string dceUrl = FreeLocalUrl("/dce/");
            Environment.SetEnvironmentVariable("QBHOST_QBEnvironment", "cfgtest");
            Environment.SetEnvironmentVariable("QBHOST_cfgtest.DCE", dceUrl);
            Environment.SetEnvironmentVariable("QBHOST_QBMajorVersion", "17");
            string root = Path.Combine(Path.GetTempPath(), "dce" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(root, "17");
            Directory.CreateDirectory(folder);
            File.Delete(Path.Combine(FileDownload.MajorVersionFolder, FileDownload.CONFIG_JSON));
            FileDownload download = FileDownload.Instance;
            Func<string> grantUrl = () => ConfigEngine.Instance.GetValue("GrantService", "GrantURL");
            using (new Stubs.FileServer.FileServer(dceUrl, root))
            {
                Serve(folder, "1", "first");
                PendingWork.Run(download.DownloadFile);
                Assert.Equal("first", grantUrl());

                Serve(folder, "1", "same version");
                PendingWork.Run(download.DownloadFile);
                Assert.Equal("first", grantUrl());

                download.IsScheduledDownloadForced = true;
                PendingWork.Run(download.DownloadFile);
                download.IsScheduledDownloadForced = false;
                Assert.Equal("same version", grantUrl());

                Serve(folder, "2", "offline");
                Environment.SetEnvironmentVariable("QBHOST_InternetConnected", "0");
                try
                {
                    PendingWork.Run(download.DownloadFile);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("QBHOST_InternetConnected", null);
                }
                Assert.Equal("same version", grantUrl());
            }
            Directory.Delete(root, true);
            Assert.Equal(string.Empty, ConfigEngine.Instance.GetValue("GrantService", "NoSuchKey"));
        }
    }
}
