/*
 * Prefixes each message with the logger's name and a colon, then hands it to the program's trace
 * log at debug, info or error level; callers hold it through ILogWrapper.
 */
using System;
using ManagedCommon.Utils.Tracing;

namespace Intuit.Applications.ProSeries.Utils.Logging
{
    public interface ILogWrapper
    {
        void Debug(string message);
        void Info(string message);
        void Error(string message, Exception ex);
    }

    /// <summary>
    /// A named logger over the program's log (TraceMessage): each message carries the logger's name.
    /// </summary>
    public class LogWrapper : ILogWrapper
    {
        private readonly string _Name;

        public LogWrapper(string name)
        {
            _Name = name;
        }

        public void Debug(string message)
        {
            TraceMessage.Debug(_Name + ": " + message);
        }

        public void Info(string message)
        {
            TraceMessage.Info(_Name + ": " + message);
        }

        public void Error(string message, Exception ex)
        {
            // Concatenation writes the exception's ToString text; a null exception leaves the
            // message ending in ": ".
            TraceMessage.Error(_Name + ": " + message + ": " + ex);
        }
    }
}
