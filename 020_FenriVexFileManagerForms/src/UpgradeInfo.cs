/*
 * Builds in code a fixed-size notice with one line of text and a single OK button that closes it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FenriVexFileManager.Forms
{
    /// <summary>
    /// The notice the edit-passwords dialog shows when a client's company file is from a release before 34.
    /// </summary>
    public class UpgradeInfo : Form
    {
        public UpgradeInfo()
        {
            var ok = new Button { Text = "OK", Location = new Point(300, 84), DialogResult = DialogResult.OK };
            Text = "Upgrade Company Files";
            ClientSize = new Size(390, 120);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = false;
            // One button serves as both accept and cancel button, so Enter and Escape both close
            // the notice with DialogResult.OK.
            AcceptButton = CancelButton = ok;
            // The label spans 12 to 378 of the 390-wide client area and ends at 72, above the
            // button at 84.
            Controls.Add(new Label
            {
                Text = "One or more of this client's company files are from a release before 34. Upgrade them to a current release.",
                Location = new Point(12, 12),
                Size = new Size(366, 60)
            });
            Controls.Add(ok);
        }
    }
}
