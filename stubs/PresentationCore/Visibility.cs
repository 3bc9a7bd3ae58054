// Stand-in for PresentationCore's System.Windows.Visibility under Mono (see PresentationCore.csproj).
namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible,
        Hidden,
        Collapsed
    }
}
