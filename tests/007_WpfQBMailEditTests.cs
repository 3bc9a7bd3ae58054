/*
 * Tests the mail editor's helpers. AddTokens splits recipient lists into TokenizerEmail entries
 * and FormStringFromTokens joins them back. Other tests cover feature flags read from QBHOST_
 * environment variables, the file icon lookup, and the estimate of time to send attachments.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using WpfQBMailEdit;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The QBHost collection keeps these tests from running alongside other tests in that
    /// collection, because they change process-wide environment variables.
    /// </summary>
    [Collection("QBHost")]
    public class WpfQBMailEditTests
    {
        [Fact]
        public void TokensAreSplitDeduplicatedAndOnlyActiveOnesJoined()
        {
            var tokens = new ObservableCollection<TokenizerEmail>();
            MultipleCustomerContactHelper.AddTokens(tokens, "a@x.com; B@x.com,a@X.com", "b@x.com;;c@x.com", " , d@x.com");

            Assert.Equal(new[] { "a@x.com", "B@x.com", "c@x.com", "d@x.com" }, tokens.Select(t => t.Email));
            Assert.Equal(new[] { true, true, false, false }, tokens.Select(t => t.IsActive));
            // Only active emails are joined, with a bare semicolon between them.
            Assert.Equal("a@x.com;B@x.com", MultipleCustomerContactHelper.FormStringFromTokens(tokens));

            // After a call with no first list, no token is active and the joined string is empty.
            MultipleCustomerContactHelper.AddTokens(tokens, null, "c@x.com", null);
            Assert.Equal("", MultipleCustomerContactHelper.FormStringFromTokens(tokens));
        }

        [Fact]
        public void FeatureFlagsComeFromTheHost()
        {
            Environment.SetEnvironmentVariable("QBHOST_IsChooseFromMutipleCustomerContactEnble", "1");
            Environment.SetEnvironmentVariable("QBHOST_IsEmailEnhancementUsabilityEnabled", "0");
            try
            {
                MultipleCustomerContactHelper.CheckMutipleCustomerContactFeatureEnable();
                Assert.True(MultipleCustomerContactHelper.IsMutipleCustomerContactFeatureEnable());
                Assert.False(MultipleCustomerContactHelper.IsEmailEnhancementFeatureEnable());
            }
            finally
            {
                // Clearing the variables in finally keeps the flags from leaking into later tests
                // in the same process.
                Environment.SetEnvironmentVariable("QBHOST_IsChooseFromMutipleCustomerContactEnble", null);
                Environment.SetEnvironmentVariable("QBHOST_IsEmailEnhancementUsabilityEnabled", null);
            }
        }

        [Fact]
        public void AttachmentIconIsTheFilesAndAMissingFileFails()
        {
            // GetTempFileName creates an empty file, so the icon is looked up for a file that
            // exists.
            string path = Path.GetTempFileName();
            try
            {
                Assert.NotNull(IconExtractor.GetFileIcon(path));
            }
            finally
            {
                File.Delete(path);
            }
            // Once the file is deleted, the lookup throws FileNotFoundException rather than
            // returning null.
            Assert.Throws<FileNotFoundException>(() => IconExtractor.GetFileIcon(path));
        }

        [Fact]
        public void TimeToSendGrowsWithCountAndSizeAndResetClearsTheSize()
        {
            var msg = new EmailMessage { FileSize = 2.5 };
            Assert.Equal("1 minute", msg.CalculateTimetoSendFiles(1, msg.FileSize));
            Assert.Equal("11 minutes", msg.CalculateTimetoSendFiles(120, 35.5));
            Assert.Equal("1 hour 4 minutes", msg.CalculateTimetoSendFiles(1000, 100));
            // A size of zero still takes two hours for 2400 files, so the count alone adds time; a
            // whole number of hours drops the minutes part.
            Assert.Equal("2 hours", msg.CalculateTimetoSendFiles(2400, 0));
            // ResetEmailMessage puts FileSize back to 0.
            msg.ResetEmailMessage();
            Assert.Equal(0, msg.FileSize);
        }
    }
}
