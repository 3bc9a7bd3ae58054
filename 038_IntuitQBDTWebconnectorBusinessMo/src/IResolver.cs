using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core
{
    /// <summary>
    /// Service locator pattern 
    /// </summary>
    public interface IResolver
    {
        /// <summary>
        /// The args are passed to whatever the resolved type is built from.
        /// </summary>
        T Resolve<T>(params Object[] args); // typed injection / factory method 
        /// <summary>
        /// The name selects among several registrations of the same T.
        /// </summary>
        T Resolve<T>(string name, params Object[] args); // named injection / factory method
    }
}
