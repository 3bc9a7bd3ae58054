using System;
using System.Net;
using System.Threading.Tasks;
using System.Collections.Generic;
using IxroRel;
using ManagedCommon.Utils.Tracing;
using System.Management;

namespace DRATETIAIntegrator
{
    /// <summary>
    /// Forwards identity calls to IxroRel. The create, read and update calls need a non-null
    /// wrapper, while the offering check and GetPersonas return false or null without one. The read
    /// runs synchronously and is returned as an already completed task.
    /// </summary>
    class DRATETIAAdapter : IIdentityLifeCycleManagement
    {
        private const string QBO_OFFERING_ID = "Intuit.sbe.salsa.default";
        // ALL -- will trigger checking all the realms for the user
        private const string REALMID_FILTER = "ALL";
        private const string ACTIVE_GRANT_STATUS = "ACTIVE";

        private IxroRel.IxroRel m_ixroRel;

        public DRATETIAAdapter(IxroRel.IxroRel ixroRel)
        {
            m_ixroRel = ixroRel;
        }

        public IDictionary<String, String> CreateCompanyAccount(IRealm iRealm)
        {
            return m_ixroRel.CreateRealm(iRealm);
        }

        public Task<IRealm> ReadCompanyAccountInfo(String accountId)
        {
            return Task.FromResult(m_ixroRel.ReadRealmInfo(accountId));
        }

        public IDictionary<String, String> UpdateCompanyAccountInfo(IRealm iRealm)
        {
            return m_ixroRel.UpdateRealm(iRealm);
        }

        /// <summary>
        /// Always returns null.
        /// </summary>
        public PersonaList ReadUserProfileInfo(WebHeaderCollection webHeaders)
        {
            return null;
        }

        /// <summary>
        /// Asks whether any of the user's realms holds the offering with an active grant.
        /// </summary>
        public bool CheckForOfferingIdInRealms(string authId)
        {
            return m_ixroRel != null ? m_ixroRel.CheckForOfferingIdInRealms(
                                            authId,
                                            REALMID_FILTER,
                                            QBO_OFFERING_ID,
                                            ACTIVE_GRANT_STATUS) : false;
        }

        public PersonaList GetPersonas(string realmId, string intuit_tid = null)
        {
            if (m_ixroRel == null)
            {
                return null;
            }

            return m_ixroRel.GetPersonas(realmId, intuit_tid);
        }
    }
}
