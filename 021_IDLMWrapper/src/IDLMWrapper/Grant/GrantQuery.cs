/*
 * GrantQuery sets the grant-API auth header, then posts the realm ids and an optional offering
 * filter as JSON. The call blocks on the response. The body is read into the RealmGrants template
 * and mapped to a GrantListForGrant, and every failure gives null.
 */
using System;
using System.Net.Http;
using IxroRel;
using ManagedCommon.Utils.Tracing;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System.Text;
using IxroRel.Properties;

namespace IDLMWrapper.Grant
{
    public class GrantQuery : RequestStrategy
    {
        public GrantListForGrant GetGrantList(string[] realmIds, string offeringIdFilter = null)
        {
            try
            {

                // true selects the grant API; if header setup fails, the method returns null
                // without a request.
                if (!InitializeAuthHeader(true))
                {
                    return null;
                }

                // A null or empty filter sends offeringIds as an empty array, while "x" sends
                // ["x"].
                var filterByParams = new { realmIds, offeringIds = string.IsNullOrEmpty(offeringIdFilter) ? Array.Empty<string>() : new[] { offeringIdFilter } };

                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    Content = new StringContent( JsonConvert.SerializeObject(filterByParams), Encoding.UTF8, "application/json"),
                };

                dynamic grantList = null;

                // .Result blocks the calling thread until the response arrives, so this method
                // stays synchronous.
                using (var response = httpClient.SendAsync(request).Result)
                {
                    response.EnsureSuccessStatusCode();

                    var grants = response.Content.ReadAsStringAsync().Result;

                    dynamic anonymousObject = ResponseMapper.RealmGrants.getRealmGrants();

                    dynamic grantJson = JsonConvert.DeserializeAnonymousType(grants, anonymousObject);

                    // If the body deserializes to null, grantList stays null and null is returned.
                    if(grantJson!=null)
                    {
                        grantList = ResponseMapper.RealmGrants.RealmGrantsToGrantList(grantJson);
                    }                    
                } 
                
                return grantList;
            }
            catch (Exception ex)
            {
                // Only the message is traced, and the method then returns null.
                TraceMessage.Error($"GetGrantList failed with exception={ex.Message}");
            }
            return null;
        }
    }
}
