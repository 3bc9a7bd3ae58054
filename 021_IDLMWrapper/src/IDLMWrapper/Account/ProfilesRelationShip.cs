/*
 * Narrows an account's profile query to active EMPLOYEE relationships, and maps the reply with the
 * one-argument ProfilesToPersonas overload.
 */
using System.Collections.Generic;
using System.Net.Http;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using ManagedCommon.Utils.Tracing;

namespace IDLMWrapper.Account
{   
    public class ProfilesRelationShip :ProfilesQuery
    {
        protected override Dictionary<string, dynamic> GetVariables(string accountId)
        {
            var input = new { accountId };
            // onlyActive true leaves out ended relationships, and the relationship type is sent as
            // the literal string.
            var filterBy = new { relationship = new { relationshipType = "EMPLOYEE", onlyActive = true } };

            return new Dictionary<string, dynamic>
             { 
                 { "input", input },
                 { "filterBy", filterBy }
             };
        }

        protected override IxroRel.PersonaList MapResponse(dynamic profile)
        {
            return ResponseMapper.AccountProfiles.ProfilesToPersonas(profile);
        }
    }
}
