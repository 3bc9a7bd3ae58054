/*
 * Narrows an account's profile query to profiles whose claimer id equals the inherited userId, and
 * maps the reply with ProfilesToPersonas, passing false.
 */
using System.Collections.Generic;
using System.Net.Http;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using ManagedCommon.Utils.Tracing;

namespace IDLMWrapper.Account
{   
    public class ProfilesClaimedBy : ProfilesQuery
    {
        protected override Dictionary<string, dynamic> GetVariables(string accountId)
        {
            var input = new { accountId };
            // The nesting claimerId.id.equals is serialized as given into the filterBy variable.
            var filterBy = new { claimerId = new { id = new { equals = userId } } };

            return new Dictionary<string, dynamic> 
            { 
                { "input", input },
                { "filterBy", filterBy }
            };
        }

        protected override IxroRel.PersonaList MapResponse(dynamic profile)
        {
            return ResponseMapper.AccountProfiles.ProfilesToPersonas(profile, false);
        }
    }
}
