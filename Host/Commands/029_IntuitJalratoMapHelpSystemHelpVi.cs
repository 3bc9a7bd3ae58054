using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using UserControl = System.Windows.Controls.UserControl;
using BrowserCore;
using Intuit.Jalrato.Map.HelpSystem.HelpInterfaces;
using Intuit.Jalrato.Map.HelpSystem.HelpUtilities.TelemetryProviders;
using Intuit.Jalrato.Map.HelpSystem.HelpViewerPlugin;
using Intuit.Jalrato.Map.HelpSystem.HelpViewerPlugin.Frames;
using Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Model;
using WindowsDesktopNativeShell.View;

namespace Host.Commands
{
    /// <summary>
    /// The help viewer as the program drives it: the viewer (its own thread), then the host's calls, each one step.
    /// Steps: frame, layout, topic:&lt;hap id&gt;, hapid:&lt;hap id&gt;, show, hide,
    /// size:&lt;left&gt;,&lt;top&gt;,&lt;width&gt;,&lt;height&gt;,normal|minimized|maximized, close (the page's close
    /// button), release (of the client), shutdown, wait:&lt;ms&gt;. The values it reads are the help settings
    /// (QBHelp.settings or QBHELP_SETTINGS).
    /// </summary>
    public static class HelpViewerHost
    {
        /// <summary>
        /// Creates the viewer and waits until its thread's window can take calls: the viewer's Load hides it and takes
        /// it off the taskbar, which makes a new window; under Mono, Load then runs once more and the window is made
        /// a third time, and shown (Load hid it only the first time). The viewer is ready when its window, after Load,
        /// has stood for a while (200 ms); the Host only looks until then, as a call marshalled while the window is
        /// remade can make it on the Host's thread, where no message loop runs. The Host then hides it, as Load meant.
        /// </summary>
        public static Viewer Start(IHelpSystemClient client)
        {
            Viewer viewer = new Viewer();
            for (int ready = 0; ready < 10; Thread.Sleep(20))
            {
                ready = viewer.IsHandleCreated && !viewer.ShowInTaskbar ? ready + 1 : 0;
            }
            viewer.Invoke((Action)viewer.Hide);
            viewer.SetClient(client, IntPtr.Zero);
            return viewer;
        }

        public static void Apply(Viewer viewer, string step)
        {
            string[] parts = step.Split(new[] { ':' }, 2);
            string value = parts.Length > 1 ? parts[1] : null;
            switch (parts[0])
            {
                case "frame":
                    viewer.SetFrameStyle();
                    break;
                case "layout":
                    viewer.SetPanelLayout();
                    break;
                case "topic":
                    viewer.SelectTopic(value);
                    break;
                case "hapid":
                    viewer.SendHapId(value);
                    break;
                case "show":
                case "hide":
                    viewer.SetVisible(parts[0] == "show");
                    break;
                case "size":
                    string[] size = value.Split(',');
                    FrameWindowState state = (FrameWindowState)Enum.Parse(typeof(FrameWindowState), "FrameWindowState_" + size[4], true);
                    viewer.SetSizeAndPosition(int.Parse(size[0]), int.Parse(size[1]), int.Parse(size[2]), int.Parse(size[3]), 0, state);
                    break;
                case "close":
                    // The page calls its script object on the viewer's thread.
                    viewer.Invoke((Action)(() => QBHelpLogic.Instance.CloseQBHelp()));
                    break;
                case "release":
                    viewer.ReleaseClient();
                    break;
                case "shutdown":
                    viewer.Shutdown();
                    break;
                case "wait":
                    // Time to look at the windows.
                    Thread.Sleep(int.Parse(value));
                    break;
                default:
                    throw new ArgumentException("Unknown step " + step);
            }
            // Waits for the calls the viewer queued on its thread.
            viewer.Invoke((Action)(() => { }));
        }

        /// <summary>The viewer's frame, once it has been shown (a window of the viewer's thread); else null.</summary>
        public static ViewerFrameBase Frame(Viewer viewer)
        {
            return (ViewerFrameBase)viewer.Invoke((Func<ViewerFrameBase>)(() => Application.OpenForms.OfType<ViewerFrameBase>().FirstOrDefault(f => !f.IsDisposed)));
        }

        /// <summary>The help page's browser control in a frame: the frame's element host, its panel's first child.</summary>
        public static UserControl BrowserControl(ViewerFrameBase frame)
        {
            ElementHost host = frame == null ? null : frame.Controls.OfType<ElementHost>().FirstOrDefault();
            DockPanel panel = host == null ? null : host.Child as DockPanel;
            return panel == null || panel.Children.Count == 0 ? null : panel.Children[0] as UserControl;
        }

        /// <summary>The address the control loaded and the script calls (and reloads) it received.</summary>
        public static Tuple<string, List<string>> PageOf(UserControl control)
        {
            WebBrowserControl shell = control as WebBrowserControl;
            if (shell != null)
            {
                return Tuple.Create(shell.Url, shell.Calls);
            }
            BrowserCoreControl core = (BrowserCoreControl)control;
            return Tuple.Create(core.Url, core.Calls);
        }

        /// <summary>Shuts the viewer down and ends its thread.</summary>
        public static void Stop(Viewer viewer)
        {
            viewer.Shutdown();
            viewer.Invoke((Action)viewer.Close);
        }

        private class PrintingClient : IHelpSystemClient
        {
            public void OnViewerFrameChanged(FrameWindowState state, int left, int top, int width, int height, bool visible)
            {
                Console.WriteLine("  client told: {0} {1},{2} {3}x{4}{5}", state, left, top, width, height, visible ? " visible" : " hidden");
            }
        }

        [HostCommand("help-viewer", "help-viewer [frame|layout|topic:<hap id>|hapid:<hap id>|show|hide|size:<l>,<t>,<w>,<h>,<state>|close|release|shutdown|wait:<ms>]...", "024/029 help viewer: the viewer's frame, layout (V1 or V2 by SelfHelpV1State), topics, context, window and shutdown")]
        private static int HelpViewer(string[] args)
        {
            Viewer viewer = Start(new PrintingClient());
            int tracked = HelpTracking.TrackingInstance.RecordedEvents.Count;
            int calls = 0;
            try
            {
                foreach (string step in args)
                {
                    Console.WriteLine(step);
                    Apply(viewer, step);
                    List<string> events = HelpTracking.TrackingInstance.RecordedEvents;
                    foreach (string e in events.Skip(tracked))
                    {
                        Console.WriteLine("  tracked: " + e);
                    }
                    tracked = events.Count;

                    ViewerFrameBase frame = Frame(viewer);
                    if (frame == null)
                    {
                        Console.WriteLine("  frame: not shown");
                        continue;
                    }
                    bool shown = viewer.IsVisibleOrMinimized();
                    viewer.Invoke((Action)(() =>
                    {
                        Console.WriteLine("  frame: {0}, {1} {2},{3} {4}x{5}, \"{6}\"", shown ? "visible" : "hidden or minimized", frame.FrameState, frame.Left, frame.Top, frame.Width, frame.Height, frame.Text);
                        UserControl control = BrowserControl(frame);
                        if (control != null)
                        {
                            Tuple<string, List<string>> page = PageOf(control);
                            Console.WriteLine("  page: {0} {1}", control.GetType().Name, page.Item1);
                            foreach (string call in page.Item2.Skip(calls))
                            {
                                Console.WriteLine("  page call: " + call);
                            }
                            calls = page.Item2.Count;
                        }
                    }));
                }
                Console.WriteLine("product data: " + QBHelpLogic.Instance.getProductData());
                Console.WriteLine("bookmark: {0} ({1})", QBHelpLogic.Instance.getBookMarkTopic(), QBHelpLogic.Instance.getBookMarkType());
            }
            finally
            {
                Stop(viewer);
            }
            return 0;
        }
    }
}
