/*
 * Shows a chip card's applications in a list box that fills the form, with Select and Cancel
 * buttons docked below it. Display fills the list and blocks in ShowDialog until the form closes,
 * and the caller then reads the outcome from the public exitState and selectedIndex fields.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace QBPayments
{
    /// <summary>Asks which of a chip card's applications pays: the list, Select or Cancel.</summary>
    public class SelectApplicationForm : Form
    {
        public enum ExitState
        {
            NONE,
            SET,
            CANCEL
        }

        private readonly ListBox m_applications = new ListBox { Dock = DockStyle.Fill };

        /// <summary>
        /// Stays NONE, with selectedIndex at -1, when the form closes some other way, such as
        /// through the title bar's close button.
        /// </summary>
        public ExitState exitState = ExitState.NONE;
        public int selectedIndex = -1;

        public SelectApplicationForm()
        {
            Text = "Select Application";
            var select = new Button { Text = "Select", Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom };
            select.Click += (sender, e) =>
            {
                // With nothing selected, Select (or Enter, through AcceptButton) does nothing and
                // the form stays open.
                if (m_applications.SelectedIndex < 0)
                    return;
                selectedIndex = m_applications.SelectedIndex;
                exitState = ExitState.SET;
                Close();
            };
            cancel.Click += (sender, e) =>
            {
                // Escape also gets here, through CancelButton.
                exitState = ExitState.CANCEL;
                Close();
            };
            Controls.Add(m_applications);
            Controls.Add(select);
            Controls.Add(cancel);
            AcceptButton = select;
            CancelButton = cancel;
        }

        /// <summary>Shows the applications and waits for the user's choice.</summary>
        public void Display(List<string> applications)
        {
            // Clearing first means a reused form shows only the new applications; a null list
            // shows an empty one.
            m_applications.Items.Clear();
            if (applications != null)
                foreach (string application in applications)
                    m_applications.Items.Add(application);
            ShowDialog();
        }
    }
}
