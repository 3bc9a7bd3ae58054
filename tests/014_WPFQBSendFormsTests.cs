/*
 * Checks that setting a send-form row's check flag sends a command to the host, which writes one
 * line per command to the file named by QBHOST_LOG. The reply configured in
 * QBHOST_SendFormCmdResult decides whether the new value sticks. The command ID separates check
 * (1), uncheck (2) and check-all (13), and ExecuteTotalListCopy follows the static CopyAllFlag.
 */
using System;
using System.IO;
using WPFQBSendForms;
using Xunit;

namespace Tests
{
    [Collection("QBHost")]
    public class WPFQBSendFormsTests : IDisposable
    {
        private readonly string m_log = Path.GetTempFileName();

        public WPFQBSendFormsTests()
        {
            Environment.SetEnvironmentVariable("QBHOST_LOG", m_log);
        }

        /// <summary>
        /// Both variables and the static flag outlive this instance, so they are reset here to keep
        /// them out of other tests.
        /// </summary>
        public void Dispose()
        {
            Environment.SetEnvironmentVariable("QBHOST_LOG", null);
            Environment.SetEnvironmentVariable("QBHOST_SendFormCmdResult", null);
            SendFormInfo.CopyAllFlag = false;
            File.Delete(m_log);
        }

        /// <summary>
        /// The reply is set before the assignment so that it answers this very command; the flag is
        /// read back after the host has decided.
        /// </summary>
        private static bool Set(SendFormInfo row, bool value, string hostReply)
        {
            Environment.SetEnvironmentVariable("QBHOST_SendFormCmdResult", hostReply);
            row.Data_Check = value;
            return row.Data_Check;
        }

        [Fact]
        public void CheckAndUncheckReachTheHostAndARefusalKeepsTheRow()
        {
            var row = new SendFormInfo { Data_Index = 3 };
            // A null reply keeps the check, a "-1" reply refuses the uncheck so the row stays
            // checked, and with CopyAllFlag set a "0" reply lets the uncheck through.
            Assert.True(Set(row, true, null));
            Assert.True(Set(row, false, "-1"));
            SendFormInfo.CopyAllFlag = true;
            Assert.False(Set(row, false, "0"));
            Assert.Equal(new[] { "qbw:SendFormCmd?ID=1&SelectedItem=3&ExecuteTotalListCopy=1",
                                 "qbw:SendFormCmd?ID=2&SelectedItem=3&ExecuteTotalListCopy=0",
                                 "qbw:SendFormCmd?ID=2&SelectedItem=3&ExecuteTotalListCopy=1" }, File.ReadAllLines(m_log));
        }

        [Fact]
        public void CheckAllTakesOnlyTheHostsYes()
        {
            var row = new SendFormInfo { Data_Index = 7, Data_CheckAll = true };
            Assert.False(Set(row, true, "0"));
            Assert.True(Set(row, true, "1"));
            Assert.Equal("qbw:SendFormCmd?ID=13&SelectedItem=7&ExecuteTotalListCopy=0", File.ReadAllLines(m_log)[1]);
        }
    }
}
