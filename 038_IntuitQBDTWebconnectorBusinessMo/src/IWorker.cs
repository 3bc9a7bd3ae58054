using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core
{
    /// <summary>
    /// Worker interface definition for worker components 
    /// </summary>
    public interface IWorker : IDisposable
    {
        /// <summary>
        /// Start runs the worker; Dispose, from IDisposable, ends it.
        /// </summary>
        void Start();
    }

    /// <summary>
    /// QBSDK Errors
    /// </summary>
    public static class SDKErrorConstants
    {
        /// <summary>
        /// unchecked is needed because 0x80040408 exceeds int.MaxValue; the constant is negative as
        /// an int.
        /// </summary>
        public const int CouldNotOpenFenriVex = unchecked((int) 0x80040408);
        public const int MultipleInstanceOfFenriVexRunning = unchecked((int) 0x80040438);
    }
}
