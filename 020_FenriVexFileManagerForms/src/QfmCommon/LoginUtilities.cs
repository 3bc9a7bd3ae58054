using System.Drawing;
using System.Windows.Forms;
using QfmModel;

namespace QfmCommon.Utilities
{
    /// <summary>
    /// Asks the user to log in to the file manager again before a stored login is shown.
    /// </summary>
    public class LoginUtilities
    {
        /// <summary>
        /// Shows the login dialog and checks what is entered against the open vault's own login. Cancelled, wrong,
        /// or no vault login to check against: false.
        /// </summary>
        public bool ChallengeLogin()
        {
            var vault = Vault.Current;
            using (var form = new Form())
            {
                var userName = new TextBox { Name = "UserNameTextBox", Location = new Point(110, 16), Width = 180 };
                var password = new TextBox { Name = "PasswordTextBox", Location = new Point(110, 46), Width = 180, PasswordChar = '*' };
                var ok = new Button { Text = "OK", Location = new Point(130, 82), DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", Location = new Point(215, 82), DialogResult = DialogResult.Cancel };
                form.Text = "Log In";
                form.ClientSize = new Size(310, 120);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MaximizeBox = form.MinimizeBox = false;
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.Controls.AddRange(new Control[]
                {
                    new Label { Text = "User name", Location = new Point(12, 19), AutoSize = true }, userName,
                    new Label { Text = "Password", Location = new Point(12, 49), AutoSize = true }, password, ok, cancel
                });

                if (form.ShowDialog() != DialogResult.OK || vault == null || string.IsNullOrEmpty(vault.Password))
                {
                    return false;
                }

                var isValid = userName.Text == vault.UserName &&
                    FenriVexSecureContentEngine.HashFenriVexCompanyFilePassword(userName.Text, password.Text, 28) == vault.Password;
                if (!isValid)
                {
                    QfmLogger.LogMessage("Login challenge failed for user " + userName.Text);
                }
                return isValid;
            }
        }
    }
}
