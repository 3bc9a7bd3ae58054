using System;
using System.Collections.Generic;

namespace Intuit.FenriVex.FactsEngine.Interfaces
{
    /// <summary>
    /// What the engines of all users of a company file share through its database: the time of the last
    /// evaluation (UTC) and the facts it stored.
    /// </summary>
    public interface IMUSupport
    {
        DateTime GetFactEngineRunDBTimeStamp();

        void SetFactEngineRunDBTimeStamp(DateTime timeStamp);

        void PersistFacts(List<AbmcCFFacts> facts);

        List<AbmcCFFacts> GetPersistedFacts();
    }
}
