/*
 * Drives the password edit dialog over a temporary vault XML file. WriteVault writes the vault,
 * Open loads the client and its files into the form, and each test then changes controls, clicks
 * OK and reopens the vault to check what was saved. Stored passwords are hex SHA-1 and SHA-256 of
 * the user name followed by the password, which Hex reproduces. Invalid input leaves DialogResult
 * at None and puts the error on the offending text box or grid cell.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using FenriVexFileManager.Forms;
using QfmModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The edit-passwords dialog over a vault file, driven through its own controls and handlers (under Xvfb). Each
    /// modal dialog it opens (log-in challenge, upgrade notice) is recorded and answered from m_answers, else cancelled.
    /// </summary>
    public class FenriVexFileManagerFormsTests : IDisposable
    {
        private const string VaultLogin = "admin";
        private const string VaultPassword = "open sesame";
        /// <summary>
        /// The per-instance GUID gives each test its own vault file, because xUnit creates a new
        /// instance for every test.
        /// </summary>
        private readonly string m_vaultPath = Path.Combine(Path.GetTempPath(), "vault-" + Guid.NewGuid().ToString("N") + ".xml");
        private readonly List<string> m_dialogs = new List<string>();
        private readonly Queue<Action<Form>> m_answers = new Queue<Action<Form>>();
        /// <summary>
        /// HashSet.Add returns false for a form already seen, so a dialog that stays open across
        /// several ticks is recorded and answered only once.
        /// </summary>
        private readonly HashSet<Form> m_answered = new HashSet<Form>();
        /// <summary>
        /// A Windows Forms timer ticks through the message loop, so it keeps firing while a modal
        /// dialog runs its own loop; this is how blocking dialogs get answered.
        /// </summary>
        private readonly Timer m_timer = new Timer { Interval = 100 };

        public FenriVexFileManagerFormsTests()
        {
            m_timer.Tick += (s, e) =>
            {
                // ToList copies the open forms first, because answering one can close it and
                // change Application.OpenForms during the loop.
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && m_answered.Add(f)).ToList())
                {
                    m_dialogs.Add(dialog.GetType().Name);
                    if (m_answers.Count > 0)
                        m_answers.Dequeue()(dialog);
                    else
                        dialog.DialogResult = DialogResult.Cancel;
                }
            };
            m_timer.Start();
        }

        public void Dispose()
        {
            m_timer.Dispose();
            File.Delete(m_vaultPath);
        }

        private static string Hex(HashAlgorithm algorithm, string text)
        {
            // The result is lowercase hex with two characters per byte, so a SHA-256 digest
            // becomes 64 characters and a SHA-1 digest 40.
            return string.Concat(algorithm.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        private void WriteVault(string clientAttributes, params string[] files)
        {
            // The vault login hash is SHA-256 of the login and password joined with no separator.
            // "&amp;" is the XML escape for the "Harbor & Co" that FindClient looks up. File i
            // gets the name Fi, the location /data/Fi.QBW and its own extra attributes.
            File.WriteAllText(m_vaultPath, "<Vault UserName=\"" + VaultLogin + "\" Password=\"" + Hex(SHA256.Create(), VaultLogin + VaultPassword) + "\">"
                + "<Client Name=\"Harbor &amp; Co\" " + clientAttributes + ">"
                + string.Concat(files.Select((f, i) => "<File Name=\"F" + i + "\" Location=\"/data/F" + i + ".QBW\" " + f + "/>"))
                + "</Client></Vault>");
        }

        /// <summary>
        /// What the Host does: the client and its files from the vault, the dialog shown.
        /// </summary>
        private PasswordEditForm Open()
        {
            Vault.ClientEntry entry = Vault.Open(m_vaultPath).FindClient("Harbor & Co");
            var form = new PasswordEditForm { SelectedClient = new Client(entry.ClientName, entry.Files.Select(f => new ClientFile(f.Name, f.Location, f.Version))) };
            form.Show();
            // DoEvents lets the form's load and shown handlers run before the test touches its
            // controls.
            Application.DoEvents();
            return form;
        }

        private static T Get<T>(Form form, string name)
        {
            // A control that has been renamed gives a null field here and a
            // NullReferenceException, so the names in the tests must follow the form.
            var field = form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            return (T)field.GetValue(form);
        }

        private static void EditCell(DataGridView grid, int row, int column, string text)
        {
            // The edit goes through the grid's editing control, so cell validation and change
            // handlers run as they would for typing.
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
        }

        private static void SetClientLogin(Form form, string userName, string password, string confirm)
        {
            Get<RadioButton>(form, "SameRadio").Checked = true;
            Get<TextBox>(form, "UsernameTextBox").Text = userName;
            Get<TextBox>(form, "PasswordTextBox").Text = password;
            Get<TextBox>(form, "VerifyTextBox").Text = confirm;
        }

        private void AnswerChallenge(string password)
        {
            m_answers.Enqueue(dialog =>
            {
                // The challenge dialog's boxes are found by control name, filled with the vault
                // login, and the dialog is closed with OK.
                dialog.Controls["UserNameTextBox"].Text = VaultLogin;
                dialog.Controls["PasswordTextBox"].Text = password;
                dialog.DialogResult = DialogResult.OK;
            });
        }

        [Fact]
        public void SharedLoginIsSavedHashedAndKeptWhenConfirmedUnchanged()
        {
            // Both files are at release 34 or later, so no upgrade notice opens; the empty
            // m_dialogs at the end confirms that.
            WriteVault("", "Version=\"34.0 R5\"", "Version=\"35.0 R1\"");
            using (var form = Open())
            {
                SetClientLogin(form, "bob", "pw1", "pw1");
                Get<Button>(form, "ButtonOk").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Vault.ClientEntry saved = Vault.Open(m_vaultPath).FindClient("Harbor & Co");
            Assert.True(saved.IsDefaultLogin);
            Assert.Equal("bob", saved.UserName);
            // The hashes cover "bob" followed by "pw1", and no file overrides the client login.
            Assert.Equal(Hex(SHA1.Create(), "bobpw1"), saved.Password);
            Assert.Equal(Hex(SHA256.Create(), "bobpw1"), saved.PasswordSHA2);
            Assert.All(saved.Files, f => Assert.False(f.OverridesClient));

            // On reopening, the shared-login choice is restored, and OK with the password boxes as
            // loaded keeps the saved SHA-256 hash.
            using (var form = Open())
            {
                Assert.True(Get<RadioButton>(form, "SameRadio").Checked);
                Get<Button>(form, "ButtonOk").PerformClick();
            }
            Assert.Equal(Hex(SHA256.Create(), "bobpw1"), Vault.Open(m_vaultPath).FindClient("Harbor & Co").PasswordSHA2);
            Assert.Empty(m_dialogs);
        }

        [Fact]
        public void PerFileLoginsAreSavedHashedAndShownMasked()
        {
            WriteVault("", "Version=\"34.0 R5\"", "Version=\"34.0 R5\"");
            using (var form = Open())
            {
                var grid = Get<DataGridView>(form, "PasswordGridView");
                // With no client login in the vault, the dialog opens in per-file mode.
                Assert.True(Get<RadioButton>(form, "VaryRadio").Checked);
                // Grid columns 3, 4 and 5 hold the user name, the password and its confirmation.
                EditCell(grid, 1, 3, "alice");
                EditCell(grid, 1, 4, "s3cret");
                EditCell(grid, 1, 5, "s3cret");
                // Once entered, the user name cell shows a mask instead of the name.
                Assert.Equal("********", grid.Rows[1].Cells[3].Value);
                Get<Button>(form, "ButtonOk").PerformClick();
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            Vault.ClientEntry saved = Vault.Open(m_vaultPath).FindClient("Harbor & Co");
            Assert.False(saved.IsDefaultLogin);
            Vault.FileEntry file = saved.Files[1];
            Assert.Equal("alice", file.UserName);
            Assert.True(file.OverridesClient);
            Assert.Equal(Hex(SHA1.Create(), "alices3cret"), file.Password);
            Assert.Equal(Hex(SHA256.Create(), "alices3cret"), file.PasswordSHA2);
            // The file that was not edited still has no user name.
            Assert.Null(saved.Files[0].UserName);

            // the user name edited again without the password: the saved hashes stay as they are
            using (var form = Open())
            {
                EditCell(Get<DataGridView>(form, "PasswordGridView"), 1, 3, "alice");
                Get<Button>(form, "ButtonOk").PerformClick();
            }
            file = Vault.Open(m_vaultPath).FindClient("Harbor & Co").Files[1];
            Assert.Equal(Hex(SHA1.Create(), "alices3cret"), file.Password);
            Assert.Equal(Hex(SHA256.Create(), "alices3cret"), file.PasswordSHA2);
        }

        /// <summary>
        /// Each row gives the three inputs, the text box that should carry the error, and its
        /// message.
        /// </summary>
        [Theory]
        [InlineData("", "pw", "pw", "UsernameTextBox", "Enter a login name.")]
        [InlineData("bob", "pw", "px", "VerifyTextBox", "The passwords do not match.")]
        [InlineData("bob", "", "", "PasswordTextBox", "Enter a password.")]
        public void InvalidSharedLoginIsMarkedAndNotSaved(string userName, string password, string confirm, string box, string error)
        {
            WriteVault("");
            string before = File.ReadAllText(m_vaultPath);
            using (var form = Open())
            {
                SetClientLogin(form, userName, password, confirm);
                Get<Button>(form, "ButtonOk").PerformClick();
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.Equal(error, Get<ErrorProvider>(form, "ClientErrorProvider").GetError(Get<TextBox>(form, box)));
            }
            // The vault file is byte-for-byte unchanged after the rejected OK.
            Assert.Equal(before, File.ReadAllText(m_vaultPath));
        }

        [Theory]
        [InlineData("", "pw", "pw", 3, "Enter a login name.")]
        [InlineData("alice", "pw", "px", 5, "The passwords do not match.")]
        [InlineData("alice", "", "", 4, "Enter a password.")]
        public void InvalidFileLoginIsMarkedInItsRow(string userName, string password, string confirm, int column, string error)
        {
            // The column argument is the grid cell that should carry the error text.
            WriteVault("", "Version=\"34.0 R5\"");
            using (var form = Open())
            {
                var grid = Get<DataGridView>(form, "PasswordGridView");
                EditCell(grid, 0, 3, userName);
                EditCell(grid, 0, 4, password);
                EditCell(grid, 0, 5, confirm);
                Get<Button>(form, "ButtonOk").PerformClick();
                Assert.Equal(DialogResult.None, form.DialogResult);
                Assert.Equal(error, grid.Rows[0].Cells[column].ErrorText);
            }
        }

        [Fact]
        public void StoredLoginIsRevealedOnlyAfterTheVaultLogin()
        {
            // The client's stored user name is carol, and the file stores its own login, alice,
            // with OverridesClient set.
            WriteVault("UserName=\"carol\"", "Version=\"34.0 R5\" UserName=\"alice\" Password=\"x\" OverridesClient=\"true\"");
            using (var form = Open())
            {
                var grid = Get<DataGridView>(form, "PasswordGridView");
                var row = (FileLoginInfo)grid.Rows[0].DataBoundItem;
                // The private hover handler is called for cell (3, 0) before the grid's context
                // menu is used, as a mouse pointer entering that cell would trigger it.
                form.GetType().GetMethod("PasswordGridView_CellMouseEnter", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(form, new object[] { grid, new DataGridViewCellEventArgs(3, 0) });

                // After a wrong vault password the challenge closes with OK, but the value stays
                // masked.
                AnswerChallenge("wrong");
                grid.ContextMenuStrip.Items[0].PerformClick();
                Assert.Equal("********", row.UserName);

                AnswerChallenge(VaultPassword);
                grid.ContextMenuStrip.Items[0].PerformClick();
                Assert.Equal("alice", row.UserName);

                var clientUserName = Get<TextBox>(form, "UsernameTextBox");
                Assert.Equal("********", clientUserName.Text);
                // Revealing the client login asks for the vault login again, so the test makes
                // three challenges in all.
                AnswerChallenge(VaultPassword);
                clientUserName.ContextMenuStrip.Items[0].PerformClick();
                Assert.Equal("carol", clientUserName.Text);
            }
            // The challenge dialog is a plain Form, so each of the three challenges is recorded as
            // "Form".
            Assert.Equal(new[] { "Form", "Form", "Form" }, m_dialogs);
        }

        [Fact]
        public void UpgradeNoticeOpensForFilesBelowRelease34()
        {
            // The file at 33.0 R12 is below release 34, so the form raises the upgrade notice.
            WriteVault("", "Version=\"34.0 R5\"", "Version=\"33.0 R12\"");
            using (var form = Open())
            {
                // The notice can appear after the form is shown, so the test polls up to ten times
                // at 100 ms, pumping messages so the timer can see it.
                for (int i = 0; i < 10 && m_dialogs.Count == 0; i++)
                {
                    System.Threading.Thread.Sleep(100);
                    Application.DoEvents();
                }
                Assert.Equal("33.0 R12", Get<DataGridView>(form, "PasswordGridView").Rows[1].Cells[2].Value);
            }
            Assert.Equal(new[] { "UpgradeInfo" }, m_dialogs);
        }
    }
}
