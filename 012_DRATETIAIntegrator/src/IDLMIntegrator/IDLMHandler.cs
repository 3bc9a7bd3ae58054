/*
 * Implements the identity lifecycle interface over the IDLM wrapper: creating, reading and
 * updating a company account, reading persona lists, and checking whether any of the user's realms
 * has a grant for one fixed offering ID. Every method catches its own exceptions, logs the message
 * and returns null or false in place of a result.
 */
using System;
using System.Collections.Generic;
using System.Net;

using ManagedCommon.Utils.Tracing;
using IxroRel;
using IDLMWrapper.Account;
using IDLMWrapper.Grant;
using System.Threading.Tasks;
using IDLMWrapper.Profile;
using System.Linq;



namespace IDLMIntegrator
{
    public class IDLMHandler : DRATETIAIntegrator.IIdentityLifeCycleManagement
    {
        /// <summary>
        /// Sends the realm's email and display name as a new company account and converts the
        /// created realm into a dictionary through IDLMUtils.
        /// </summary>
        public IDictionary<string, string> CreateCompanyAccount(DRATETIAIntegrator.IRealm iRealm)
        {
           
            try
            {
                Account account = new Account(null);
                account.email = iRealm.email;
                account.companyName = iRealm.companyDisplayName;
                Realm rlm = ((IAccount)account).CreateCompanyAccount();
                return DRATETIAIntegrator.IDLMUtils.ConvertRealmToDictionary(rlm);
            }
            catch (Exception e)
            {
                TraceMessage.Error(string.Format("Create Account encountered issue for accountId={0},Exception={1}",iRealm.email,e.Message));               
            }
            return null;
        }
        /// <summary>
        /// The await sits inside the try, so failures of the asynchronous lookup are also caught
        /// and the task completes with null.
        /// </summary>
        public async Task<DRATETIAIntegrator.IRealm> ReadCompanyAccountInfo(  string accountId)
        {
            
            try
            {
                Account account = new Account(null);
                return new DRATETIAIntegrator.IRealm(await ((IAccount)account).GetCompanyAccountInfo(accountId));
            }
            catch (Exception e)
            {
                TraceMessage.Error(string.Format("Read Account info encountered issue for AccountId={0},Exception={1}", accountId, e.Message));
            }
            return null;
        }


        /// <summary>
        /// Upper bound on realm IDs per grant lookup; longer lists are split into batches of this
        /// size.
        /// </summary>
        private const int MAX_NO_OF_REALMS_IN_REQUEST = 250;
        private const string QBO_OFFERING_ID = "Intuit.sbe.salsa.default";
        /// <summary>
        /// Collects the non-null realm IDs from the current profile's company account list and
        /// queries grants for QBO_OFFERING_ID in batches, returning true as soon as one batch has
        /// any grant. For example, 600 IDs give Math.Ceiling(600 / 250.0) = 3 batches covering
        /// 0–249, 250–499 and 500–599; no IDs give 0 batches and false.
        /// </summary>
        public bool CheckForOfferingIdInRealms(string authId)
        {
            
            try
            {
                RealmList realms = ((IProfile)new Profile()).GetCompanyAccountList();

                if (realms == null)
                   return false;

                IGrant grant=new IDLMWrapper.Grant.Grant();
                List<string> list = new List<string>();
                foreach(Realm realm in realms.realm)
                {
                    if (realm.realmId != null)
                        list.Add(realm.realmId);
                }

                int totalSize = (int)Math.Ceiling(list.Count / (double)MAX_NO_OF_REALMS_IN_REQUEST);
                for (int i = 0, start = 0, end = MAX_NO_OF_REALMS_IN_REQUEST; i < totalSize; i++)
                {
                    // Clamps the last batch to the end of the list; start and end both advance by
                    // the batch size after each lookup.
                    end = Math.Min(list.Count, end);
                    string[] realmIds = list.GetRange(start, end - start).ToArray();
                    GrantListForGrant grants = grant.GetGrantList(realmIds, QBO_OFFERING_ID);
                    if (grants != null && grants.grant.Length > 0)
                        return true;

                    start += MAX_NO_OF_REALMS_IN_REQUEST;
                    end += MAX_NO_OF_REALMS_IN_REQUEST;
                }

                return false;
            }
            catch (Exception e)
            {
                TraceMessage.Error(string.Format("CheckForOfferingIdInRealms encountered issue for Exception={0}", e.Message));
            }
            return false;
           
        }

        /// <summary>
        /// Runs the persona lookup on a thread-pool task and blocks on Result; a failure then
        /// arrives wrapped in an AggregateException, and that wrapper's message is what gets
        /// logged.
        /// </summary>
        public PersonaList ReadUserProfileInfo(WebHeaderCollection webHeaders)
        {
            Profile prf;
            PersonaList personaList = null;
            try
            {
                prf=new Profile();
                personaList= Task.Run<PersonaList>(() =>
                {
                     return prf.GetPersonaList(new ProfilesClaimedBy(), webHeaders);
                }).Result;
            }
            catch (Exception e)
            {
                TraceMessage.Error(string.Format("ReadUserProfileInfo Call for IDLM is failed due to Exception={0}",e.Message));
            }
            return personaList;
        }


        /// <summary>
        /// Builds the wire Realm from irm (passing false to GetRealmFromIRealm), sets the account's
        /// email and company name, and returns the updated realm as a dictionary.
        /// </summary>
        public IDictionary<string, string>  UpdateCompanyAccountInfo(  DRATETIAIntegrator.IRealm irm)
        {
            try
            {
                Realm rlm = DRATETIAIntegrator.IDLMUtils.GetRealmFromIRealm(irm, false);
                Account account = new Account(null);
                account.email = irm.email;
                account.companyName = irm.companyDisplayName;
                Realm updatedRealm = ((IAccount)account).UpdateCompanyAccount(rlm);
                return DRATETIAIntegrator.IDLMUtils.ConvertRealmToDictionary(updatedRealm);
            }
            catch (Exception e)
            {
                TraceMessage.Error(string.Format("Update Account info encountered issue for AccountId={0},Exception={1}",irm.email,e.Message));          
            }
            return null;
            
        }


        /// <summary>
        /// Same blocking pattern as ReadUserProfileInfo, but lists personas by their relationship
        /// to realmId.
        /// </summary>
        public PersonaList GetPersonas(string realmId, string intuit_tid=null)
        {
            Profile prf;
            PersonaList personaList=null;
            try
            {
                prf = new Profile();
                personaList =Task.Run<PersonaList>(()=>
                {
                    return prf.GetPersonaList(new ProfilesRelationShip(), realmId);
                }).Result;
            }
            catch (Exception e)
            {
                TraceMessage.Error(string.Format("GetPersonas Call for IDLM is failed due to {0} for realmid:{1}", e.Message,realmId));
            }
            return personaList;
        }


    }
}
