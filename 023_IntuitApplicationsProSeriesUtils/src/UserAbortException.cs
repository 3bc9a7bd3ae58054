using System;

namespace Intuit.Applications.ProSeries.Utils.UI
{
    /// <summary>
    /// The user cancelled a dialog that the caller needs finished.
    /// </summary>
    public class UserAbortException : Exception
    {
        public UserAbortException(string message) : base(message)
        {
        }
    }
}
