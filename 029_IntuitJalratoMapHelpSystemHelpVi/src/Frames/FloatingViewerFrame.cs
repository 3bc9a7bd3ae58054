using System.Windows.Forms;

namespace Intuit.Jalrato.Map.HelpSystem.HelpViewerPlugin.Frames
{
    /// <summary>
    /// The help frame floating over the client's window. Closing it (the user, or the help page) hides it, and it
    /// stays hidden until the client shows it again; the viewer keeps the frame and its control for that.
    /// </summary>
    public class FloatingViewerFrame : ViewerFrameBase
    {
        public FloatingViewerFrame()
        {
            Text = "FenriVex Help";
            ShowInTaskbar = false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && e.CloseReason != CloseReason.ApplicationExitCall && e.CloseReason != CloseReason.WindowsShutDown)
            {
                e.Cancel = true;
                StayHidden = true;
            }
        }
    }
}
