/*
 * Declares company-account operations on IRealm: create and update return string dictionaries,
 * reading by account ID is asynchronous, and other members check offerings and fetch personas.
 */
using System.Collections.Generic;
using System.Net;
using IxroRel;

namespace DRATETIAIntegrator
{
    public interface IIdentityLifeCycleManagement
    {


        IDictionary<string, string> CreateCompanyAccount(IRealm iRealm);


        System.Threading.Tasks.Task<IRealm> ReadCompanyAccountInfo(string accountId);


        IDictionary<string, string> UpdateCompanyAccountInfo(IRealm irm);

        bool CheckForOfferingIdInRealms(string authId);
        PersonaList ReadUserProfileInfo(WebHeaderCollection webHeaders);

        PersonaList GetPersonas(string realmId, string intuit_tid = null);
    }
}
