using System;

namespace Intuit.QBDT.Webconnector.BusinessModel.Core.Storage
{
    /// <summary>
    /// Generic persistent store
    /// </summary>
    public interface IStorage<T>
    {
        /// <summary>
        /// Storing under an existing key replaces its content.
        /// </summary>
        void Store(String key, T content); // Set
        T Get(String key); // Get
    }
}
