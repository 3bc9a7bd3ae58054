/*
 * Profile passes each profile request to a new ProfileQuery, or to the ProfilesQuery the caller
 * supplies.
 */
using System;
using System.Threading.Tasks;
using System.Net;
using IDLMWrapper.Account;
using IxroRel;

namespace IDLMWrapper.Profile
{
    public class Profile : IProfile
    {
        public void CreateProfile()
        {
        }

        public RealmList GetCompanyAccountList()
        {
            return new ProfileQuery().GetCompanyAccountList();
        }
                
        public async Task<User> GetProfileInfo(WebHeaderCollection webHeaders = null)
        {            
            return await new ProfileQuery().GetProfileInfo(webHeaders);
        }

        /// <summary>
        /// The caller chooses the filter by passing a subclass such as ProfilesClaimedBy or
        /// ProfilesRelationShip.
        /// </summary>
        public async Task<PersonaList> GetPersonaList(ProfilesQuery pq, string realmid)
        {
            return await pq.GetPersonaList(realmid);
        }
        /// <summary>
        /// This overload uses the given headers instead of a realm id.
        /// </summary>
        public async Task<PersonaList> GetPersonaList(ProfilesQuery pq, WebHeaderCollection webHeader)
        {
            return await pq.GetPersonaList(webHeader);
        }
    }
}
