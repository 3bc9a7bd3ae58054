namespace Intuit.Jalrato.Map.HelpSystem.HelpInterfaces
{
    /// <summary>
    /// The program that hosts the help viewer (handed in through Viewer.SetClient): told when the user moves, sizes,
    /// minimizes, maximizes, shows or hides the help frame.
    /// </summary>
    public interface IHelpSystemClient
    {
        void OnViewerFrameChanged(FrameWindowState state, int left, int top, int width, int height, bool visible);
    }

    public enum FrameWindowState
    {
        FrameWindowState_Normal,
        FrameWindowState_Minimized,
        FrameWindowState_Maximized
    }
}
