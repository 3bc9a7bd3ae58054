using System.Windows;

namespace olbu
{
    /// <summary>The dialog in which the user picks the folders of the custom file set (opened by the purge page).</summary>
    public class CustomFolder : Window
    {
        public CustomFolder()
        {
            Width = 480;
            Height = 360;
        }
    }
}
