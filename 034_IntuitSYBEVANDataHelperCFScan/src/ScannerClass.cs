/*
 * Declares delegate signatures for scanner events: a finished scan passes an ArrayList of changes,
 * and a folder change passes the folder path.
 */
using System.Collections;


namespace Intuit.SYBEVAN.DataHelper.CFScan
{
    // Event handle delegates for scanner.
    public delegate void ScanCompleteHandler(object sender, ArrayList ChangedList);

    public delegate void ScannerFolderChangeHandler(object sender, string Folder);

    public delegate void ScannerFolderChangeDelayedHandler(object sender, string Folder);
}
