/*
 * Wraps an error text as event data; the text is fixed at construction and cannot change
 * afterward.
 */
using System;

namespace Intuit.QBDT.Webconnector.Communication
{
    public class ErrorMessageEventArgs : EventArgs
    {
        public ErrorMessageEventArgs(string error)
        {
            Error = error;
        }
        public string Error { get; }
    }
}
