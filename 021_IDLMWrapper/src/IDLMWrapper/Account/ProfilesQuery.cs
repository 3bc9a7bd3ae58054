using IxroRel.IDLM;
using IDLMWrapper.Utils;
using IxroRel;
using IxroRel.Properties;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace IDLMWrapper.Account
{
    /// <summary>
    /// Subclasses choose the query variables and the mapping to a PersonaList; the query text and
    /// the HTTP handling are shared here.
    /// </summary>
    public abstract class ProfilesQuery: RequestStrategy
    {
        /// <summary>
        /// Active vs inactive profiles and limiting profiles by id
        /// </summary>
        ///
        /// <param name="realmId"></param>
        protected abstract Dictionary<string, object> GetVariables(string realmId);
        protected abstract PersonaList MapResponse(dynamic profile);


        /// <summary>
        /// Profile 
        /// </summary>
        /// <param name="realmId"></param>
        public async Task <PersonaList> ExecuteQuery(string realmId)  
        {
            try
            {
                var queryData = new IDLMQuery();
                queryData.query = Resources.queryAccountProfiles; 

                var variables = GetVariables(realmId);

                // The round trip through JSON turns each variable into plain JSON values, so the
                // posted variables hold only what serializes.
                queryData.variables = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(variables));

                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    Content = new StringContent(JsonConvert.SerializeObject(queryData), Encoding.UTF8, "application/json"),
                };

                PersonaList personaList = null;
                string intuit_tid = string.Empty;
                // The call blocks on .Result despite the async signature, so the caller's thread
                // waits for the reply. Failures arrive wrapped in AggregateException.
                using (var response = httpClient.SendAsync(request).Result)
                {
                    intuit_tid = IDLMWrapper.Utils.Utils.GetIntuitTidFromHeader(request);
                    response.EnsureSuccessStatusCode();

                    string responseString = response.Content.ReadAsStringAsync().Result;

                    // Deserialize the response string into the IDLM objects
                    dynamic accountData = JsonConvert.DeserializeAnonymousType(responseString, IDLMWrapper.ResponseMapper.AccountProfiles.getProfiles());

                    // Map the retrieved values into the PersonaList object which will be returned
                    if (accountData != null)
                    {
                        personaList = MapResponse(accountData);
                    }

                    // Return the response object
                    if (personaList == null)
                    {
                        // Unlike the account query, exceptions are not caught here. The rethrow
                        // leaves the logging to each GetPersonaList overload.
                        TraceMessage.Error($"ID20::ProfilesQuery::GetPersonaList: Request to GetPersonaList failed for realmId={realmId}, intuit_tid={intuit_tid}, errorMessage={responseString}");
                        return null;
                    }

                    TraceMessage.Info($"ID20::ProfilesQuery::GetPersonaList: Request to GetPersonaList Succeeded for realmdId={realmId}");
                }
                return personaList;
                
            }
            catch (Exception) 
            {
                throw;
            }
        }

        /// <summary>
        /// Return the Profile information for a realm for the current user
        /// NOTE: This call cannot handle null account IDs so this cannot be called on user creation reliably
        /// </summary>
        /// <param name="webHeader"></param>
        public async Task<PersonaList> GetPersonaList(WebHeaderCollection webHeader)
        {
            // check for null values in payment headers
            ProxyToQb proxy = new ProxyToQb();
            // The realm id comes from the payment headers, not from the caller. The user id is
            // stored in the inherited field and used in the failure log.
            string realmId = proxy.GetPaymentAuthId().ToString();
            userId = proxy.GetPaymentUserAuthId();

            // An empty payment user id is replaced by the id from the user info call. If that also
            // fails, null is returned before any query is sent.
            if (string.IsNullOrEmpty(userId))
            {
                // if the userId is missing, get the current userId from the user info
                IxroRelUnit wrapper = new IxroRelUnit(webHeader);
                User user = wrapper.GetUserInfo();
                if (user == null)
                {
                    TraceMessage.Error($"ID20::ProfilesQuery::GetPersonaList:Profiles(GetPersonas) GetUserInfo failed for realmId={realmId}");
                    return null;
                }
                userId = user.userId;
            }

            try
            {
                // The header is added to the shared client's default headers on each call.
                // Repeated calls on one instance therefore send the value more than once.
                if (!InitializeAuthHeader(webHeader))
                {
                    return null;
                }
                // this is needed because the API.WCP will return the requred initial setup for the first logged in user.
                httpClient.DefaultRequestHeaders.Add("intuit_return_legacy_id", "true");
                 return await ExecuteQuery(realmId);
            }
            catch (Exception ex)
            {
                TraceMessage.Error($"ID20::ProfilesQuery::GetPersonaList:Profiles(GetPersonas) query with claimedBy filter failed for realmId={realmId}, userId={userId} exception={ex.Message}");
            }

            return null;
        }

        /// <summary>
        /// Return the Profile information for the provided realm
        /// </summary>
        /// <param name="realmid"></param>
        public async Task<PersonaList> GetPersonaList(string realmid)
        {
            try
            {
                // This overload authorizes for the given realm and takes no user id, so the userId
                // field is not set here.
                if (!InitializeUpdateRealmAuthHeader(realmid))
                {
                    return null;
                }
                // this is needed because the API.WCP will return the requred initial setup for the first logged in user.
                httpClient.DefaultRequestHeaders.Add("intuit_return_legacy_id", "true");

                return await ExecuteQuery(realmid);
            }
            catch (Exception ex)
            {
                TraceMessage.Error($"ID20::ProfilesQuery::GetPersonaList:Profiles(GetPersonas) with relationship filter query failed for realmId={realmid}, exception={ex.Message}");
            }

            return null;
        }
    }
}
