/*
 * Names the four color bar kinds and the callback a bar's host implements to learn which bar was
 * clicked.
 */
namespace OLBUICustomControlLibrary.WPF
{
    public enum BarTypes
    {
        Unmatched, 
        Renamed, 
        AutoMatched, 
        Reviewed, 
    }
    public interface IColorBarContainer 
    {
        void OnBarClicked(BarTypes clickedItem);
    }
}
