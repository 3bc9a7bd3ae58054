using System;
using System.Drawing;
using System.Windows.Forms;
using Intuit.Jalrato.Map.HelpSystem.HelpInterfaces;

namespace Intuit.Jalrato.Map.HelpSystem.HelpViewerPlugin.Frames
{
    /// <summary>
    /// The window that shows the help control. It tells its client of each move, size, state or visibility change
    /// but those made while DisableClientNotification is set (the changes the client asked for itself), also when the
    /// window system reports them later.
    /// </summary>
    public class ViewerFrameBase : Form
    {
        private bool mStayHidden;
        private bool mDisableClientNotification;
        private Tuple<FrameWindowState, Rectangle, bool> mToldState;

        public IHelpSystemClient HelpSystemClient { get; set; }

        /// <summary>The client's top window and owner window (native handles).</summary>
        public IntPtr ClientsTopWindow { get; set; }

        public IntPtr ClientsOwnerWindow { get; set; }

        public bool InitializationNeeded { get; set; }

        public bool DisableClientNotification
        {
            get { return mDisableClientNotification; }
            set
            {
                mDisableClientNotification = value;
                if (!value)
                {
                    mToldState = CurrentState();
                }
            }
        }

        /// <summary>While set, the frame is not shown.</summary>
        public bool StayHidden
        {
            get { return mStayHidden; }
            set
            {
                mStayHidden = value;
                if (value)
                {
                    Visible = false;
                }
            }
        }

        public FrameWindowState FrameState
        {
            get
            {
                switch (WindowState)
                {
                    case FormWindowState.Minimized:
                        return FrameWindowState.FrameWindowState_Minimized;
                    case FormWindowState.Maximized:
                        return FrameWindowState.FrameWindowState_Maximized;
                    default:
                        return FrameWindowState.FrameWindowState_Normal;
                }
            }
        }

        /// <summary>Brings a shown frame to the front, activating it when asked.</summary>
        public void BringToTop(bool activate)
        {
            if (!Visible)
            {
                return;
            }

            if (activate)
            {
                Activate();
            }
            else
            {
                BringToFront();
            }
        }

        /// <summary>Minimizes the frame, to be restored at the given bounds.</summary>
        public void Minimize(int left, int top, int width, int height)
        {
            WindowState = FormWindowState.Normal;
            Bounds = new Rectangle(left, top, width, height);
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>Maximizes the frame, to be restored at the given bounds.</summary>
        public void Maximize(int left, int top, int width, int height)
        {
            WindowState = FormWindowState.Normal;
            Bounds = new Rectangle(left, top, width, height);
            WindowState = FormWindowState.Maximized;
        }

        public void Restore()
        {
            WindowState = FormWindowState.Normal;
        }

        /// <summary>The help frame's look: its caption and background.</summary>
        public void ApplySkin()
        {
            Text = "FenriVex Help";
            BackColor = SystemColors.Window;
        }

        protected override void SetVisibleCore(bool value)
        {
            base.SetVisibleCore(value && !mStayHidden);
        }

        protected override void OnMove(EventArgs e)
        {
            base.OnMove(e);
            NotifyClient();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            NotifyClient();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            NotifyClient();
        }

        private Tuple<FrameWindowState, Rectangle, bool> CurrentState()
        {
            return Tuple.Create(FrameState, Bounds, Visible);
        }

        private void NotifyClient()
        {
            if (mDisableClientNotification || HelpSystemClient == null || CurrentState().Equals(mToldState))
            {
                return;
            }
            mToldState = CurrentState();
            HelpSystemClient.OnViewerFrameChanged(FrameState, Left, Top, Width, Height, Visible);
        }
    }
}
