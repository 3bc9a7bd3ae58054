/*
 * Supplies a shared guard that throws ArgumentNullException, naming the given argument, when a
 * value is null.
 */
using System;

namespace Intuit.FenriVex.EventUploader
{
    /// <summary>
    /// Common helper methods
    /// </summary>
    internal abstract class CommonUtils
    {
        public static void EnsureNotNull<T>(T obj, string objName)
        {
            if ((object)obj == null)
            {
                throw new ArgumentNullException(objName);
            }
        }
    }
}
