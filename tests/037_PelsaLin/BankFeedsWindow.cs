/*
 * Opens the bank-feeds control for a test. It copies the data files into a fresh temp folder,
 * points the host variables there, can reset the saved layout settings, builds the control from
 * downloaded.xml and shows it in a form. A 50 ms timer finds any open message box, records its
 * text and clicks the queued answer or else the first button, so modal prompts do not block a
 * test. Dispose disposes the form and the timer and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using PelsaLin;

namespace Tests.PelsaLinTests
{
    /// <summary>
    /// The bank-feeds window as the Host opens it, over a copy of tests/037_PelsaLin/data, with its own host log; and
    /// the answers a test gives the window's message boxes.
    /// </summary>
    internal sealed class BankFeedsWindow : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "bankfeeds-" + Guid.NewGuid().ToString("N"));
        public readonly UIMasterContorller Controller = new UIMasterContorller();
        public readonly UICtrl_PelsaLin Ctrl;
        public readonly Form Form;

        public BankFeedsWindow(bool bResetLayout = true)
        {
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "037_PelsaLin", "data")))
                File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
            Environment.SetEnvironmentVariable("QBHOST_PelsaLinDataFolder", Folder);
            Environment.SetEnvironmentVariable("QBHOST_LOG", Path.Combine(Folder, "host.log"));
            // Cleared so that a failure switch set by an earlier test does not carry over.
            Environment.SetEnvironmentVariable("QBHOST_PelsaLinFail", null);
            if (bResetLayout)
            {
                // Each setting is put back to its default, parsed from its invariant string, so
                // any layout saved by an earlier window is gone. Passing false keeps that layout,
                // as the restore test does.
                foreach (SettingsProperty property in Settings.Properties)
                    Settings[property.Name] = property.DefaultValue == null ? null : System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)property.DefaultValue);
                Settings.Save();
            }
            Ctrl = Controller.Initialize(File.ReadAllText(Path.Combine(Folder, "downloaded.xml")));
            // The timer starts before the form is shown, so boxes raised while the form loads are
            // answered too.
            m_BoxTimer.Tick += AnswerMessageBox;
            m_BoxTimer.Start();
            Form = new Form { ClientSize = Ctrl.Size };
            Form.Controls.Add(Ctrl);
            Ctrl.GetHandle();
            Form.Show();
            // Pumps messages so that events raised while loading have run before the test starts.
            Application.DoEvents();
        }

        public static ApplicationSettingsBase Settings
        {
            // The Settings class is not public, so its Default is read through reflection.
            get { return (ApplicationSettingsBase)typeof(UICtrl_PelsaLin).Assembly.GetType("PelsaLin.Properties.Settings").GetProperty("Default").GetValue(null); }
        }

        /// <summary>The host commands recorded so far, one per line.</summary>
        public string HostLog
        {
            // Empty until the first host command is logged.
            get { string path = Path.Combine(Folder, "host.log"); return File.Exists(path) ? File.ReadAllText(path) : string.Empty; }
        }

        public DataGridView List { get { return Ctrl.m_ctrlDownloadedTransactions.m_DataGridView; } }

        public string[] ListedIDs
        {
            // Row IDs in display order, read from the ID column, which the user does not see.
            get { return List.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ID"].Value.ToString()).ToArray(); }
        }

        /// <summary>The user clicks the transaction in the list.</summary>
        public void Select(string strID)
        {
            // Setting CurrentCell to the row's Date cell stands for the click. Single throws
            // unless the ID is listed exactly once.
            List.CurrentCell = List.Rows.Cast<DataGridViewRow>().Single(r => r.Cells["ID"].Value.Equals(strID)).Cells["Date"];
            Application.DoEvents();
        }

        public object Call(string strMethod, params object[] args)
        {
            // The binding flags also reach non-public methods such as ProcessCmdKey.
            return typeof(UICtrl_PelsaLin).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Ctrl, args);
        }

        /// <summary>Tab (or Shift+Tab) as the window gets it.</summary>
        public bool Tab(bool bForward = true)
        {
            Message msg = new Message();
            // Shift+Tab is passed as Tab with the Shift flag added.
            return (bool)Call("ProcessCmdKey", msg, bForward ? Keys.Tab : Keys.Tab | Keys.Shift);
        }

        /// <summary>The buttons (by text) the next message boxes are answered with; past them, the first button.</summary>
        public readonly Queue<string> Answers = new Queue<string>();
        /// <summary>The text of every message box shown, in order.</summary>
        public readonly List<string> Messages = new List<string>();
        private readonly Timer m_BoxTimer = new Timer { Interval = 50 };

        private void AnswerMessageBox(object sender, EventArgs e)
        {
            // The box is found by its type name among the open forms.
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            if (box == null)
                return;
            // The first private string field whose name contains "text" is read as the box's
            // message.
            FieldInfo text = box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).First(f => f.FieldType == typeof(string) && f.Name.Contains("text"));
            Messages.Add((string)text.GetValue(box));
            string strAnswer = Answers.Count > 0 ? Answers.Dequeue() : null;
            // Ampersands are removed from the button text before comparing. With no queued answer
            // the first button is clicked, and First throws if no button matches.
            box.Controls.OfType<Button>().First(b => strAnswer == null || b.Text.Replace("&", "") == strAnswer).PerformClick();
        }

        public void Dispose()
        {
            Form.Dispose();
            m_BoxTimer.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
