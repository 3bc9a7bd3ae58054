using System;

namespace Intuit.FenriVex.FactsEngine
{
    /// <summary>
    /// Adds no behaviour beyond Exception; the ToString override only forwards to the base.
    /// </summary>
    class FactNotFoundException : Exception
    {
        /// <summary>
        /// FactNotFoundException (constructor) - called to create exception when Fact if not loaded.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="innerException"></param>
        public FactNotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// ToString() Method - Exposing the ToString method of the base Exception class (to get insight and details about the exception).
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
