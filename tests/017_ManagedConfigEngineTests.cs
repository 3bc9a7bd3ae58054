/*
 * Runs the config downloader against a local file server. The served metadata.json lists
 * config.json with a version, and a download replaces the cached config only when that version
 * differs or a forced download is requested. When the host reports no internet connection, the
 * cached values stay. After each step the GrantURL value is read through the config engine to see
 * which file is in effect.
 */
using System;
using System.IO;
using Host;
using ManagedConfigEngine;
using ManagedConfigEngine.Utils.Downloader;
using Xunit;

namespace Tests
{
    [Collection("host settings")]
    public class ManagedConfigEngineTests
    {
        private static void Serve(string folder, string version, string value)
        {
            File.WriteAllText(Path.Combine(folder, "metadata.json"), "{ \"fileMetaData\": [ { \"Name\": \"config.json\", \"Version\": \"" + version + "\" } ] }");
            File.WriteAllText(Path.Combine(folder, "config.json"), "{ \"Version\": \"" + version + "\", \"GrantService\": { \"GrantURL\": \"" + value + "\" } }");
        }

        [Fact]
        public void DownloadsWhenTheVersionChangesOrForcedAndFallsBackOffline()
        {
            // The DCE address for the current environment points at a free local URL, and major
            // version 17 makes the downloader ask for files under the "17" folder.
            string dceUrl = TestHost.FreeLocalUrl("/dce/");
            TestHost.Set("QBEnvironment", TestHost.Environment);
            TestHost.Set(TestHost.Environment + ".DCE", dceUrl);
            TestHost.Set("QBMajorVersion", "17");
            string root = Path.Combine(Path.GetTempPath(), "dce" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(root, "17");
            Directory.CreateDirectory(folder);
            // The cached config.json is deleted first, so the first download is never skipped
            // because of a file left by an earlier run.
            File.Delete(Path.Combine(FileDownload.MajorVersionFolder, FileDownload.CONFIG_JSON));
            FileDownload download = FileDownload.Instance;
            Func<string> grantUrl = () => ManagedConfigEngine.ConfigEngine.Instance.GetValue("GrantService", "GrantURL");
            using (new Stubs.FileServer.FileServer(dceUrl, root))
            {
                Serve(folder, "1", "first");
                PendingWork.Run(download.DownloadFile);
                Assert.Equal("first", grantUrl());

                // The content changes but version "1" does not, so no download happens and "first"
                // stays.
                Serve(folder, "1", "same version");
                PendingWork.Run(download.DownloadFile);
                Assert.Equal("first", grantUrl());

                download.IsScheduledDownloadForced = true;
                PendingWork.Run(download.DownloadFile);
                // The flag is reset at once so the later steps go back to comparing versions.
                download.IsScheduledDownloadForced = false;
                Assert.Equal("same version", grantUrl());

                Serve(folder, "2", "offline");
                TestHost.Set("InternetConnected", "0");
                try
                {
                    PendingWork.Run(download.DownloadFile);
                }
                finally
                {
                    // This is cleared in finally because host settings are shared, and a throwing
                    // download must not leave the host offline for other tests.
                    TestHost.Set("InternetConnected", null);
                }
                // Version "2" is served but not fetched while offline, so the cached "same
                // version" value remains.
                Assert.Equal("same version", grantUrl());
            }
            Directory.Delete(root, true);
            // An unknown key yields an empty string, not null or an exception.
            Assert.Equal(string.Empty, ManagedConfigEngine.ConfigEngine.Instance.GetValue("GrantService", "NoSuchKey"));
        }
    }
}
