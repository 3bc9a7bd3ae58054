/*
 * Declares profile operations: creating a profile, listing company accounts, fetching profile
 * info, and two asynchronous GetPersonaList overloads, one keyed by realm ID, one by web headers.
 */
using System;
using System.Threading.Tasks;
using IxroRel;
using IDLMWrapper.Utils;
using System.Net;
using IDLMEnums.Utils;
using IDLMWrapper.Account;

namespace IDLMWrapper.Profile
{
    public interface IProfile
    {
        void CreateProfile();

        RealmList GetCompanyAccountList();

        Task<PersonaList> GetPersonaList(ProfilesQuery pq, String realmid);

        /// <summary>
        /// The headers argument defaults to null, so callers may omit it.
        /// </summary>
        Task<User> GetProfileInfo(WebHeaderCollection webHeaders = null);

        Task<PersonaList> GetPersonaList(ProfilesQuery pq, WebHeaderCollection webHeader);
    }
}
