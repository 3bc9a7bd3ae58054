/*
 * Two bookmark kinds: Topic aliases Article (0), Keyword aliases Search (1).
 */
namespace Intuit.Jalrato.Map.HelpSystem.QBHelpNativeShell.Utils
{
    public enum BookMarkType 
    {
        Article,
        Search,
        Topic = Article,
        Keyword = Search
    }
}
