/*
 * Sends JSON POST requests to a profile service and maps the replies into a RealmList or a User;
 * each body holds a query text from the resources plus a variables object. GetCompanyAccountList
 * checks the inherited auth header and userId, then runs ExecuteProfileSearch and passes the reply
 * to ProfileSearchMapper. GetProfileInfo first sets userId from ProxyToQb, builds its variables
 * with GetVariables, and maps the reply with ProfileInfo.ProfileInfoToUser. The three request
 * methods catch exceptions, log them and return null.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using IxroRel;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;

namespace IDLMWrapper.Account
{
    public class ProfileQuery : RequestStrategy
    {
        /// <summary>
        /// Sent as page.first. GetCompanyAccountList asks for a single page of this size from the
        /// start, with after set to null, and requests no further pages.
        /// </summary>
        private const int PROFILE_SEARCH_PAGE_SIZE = 250;

        public RealmList GetCompanyAccountList()
        {
            try
            {
                if (!InitializeAuthHeader(false))
                    return null;

                if (string.IsNullOrEmpty(userId))
                {
                    TraceMessage.Error("ID20::ProfileQuery::GetCompanyAccountList: userId is null");
                    return null;
                }

                dynamic response = ExecuteProfileSearch(userId, PROFILE_SEARCH_PAGE_SIZE, null);
                if (response == null)
                    return null;

                var realms = IDLMWrapper.ResponseMapper.ProfileSearchMapper.ProfileSearchToRealmList(response);

                if (realms == null)
                    TraceMessage.Error("ID20::ProfileQuery::GetCompanyAccountList: ProfileSearchToRealmList returned null");
                else
                    TraceMessage.Info("ID20::ProfileQuery::GetCompanyAccountList: Request to GetCompanyAccountList Succeeded.");

                return realms;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("ID20::ProfileQuery::GetCompanyAccountList: query failed with exception=" + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// claimedByAuthId fills the eq filter, first is the page size and after is passed through
        /// as page.after. For example, ("123", 250, null) posts {"query": ..., "variables":
        /// {"filters": {"claimedByAuthId": {"eq": "123"}}, "page": {"first": 250, "after": null}}}.
        /// A null or empty id returns null and sends nothing.
        /// </summary>
        public object ExecuteProfileSearch(string claimedByAuthId, int first, string after)
        {
            if (string.IsNullOrEmpty(claimedByAuthId))
                return null;

            try
            {
                var variables = new
                {
                    filters = new
                    {
                        claimedByAuthId = new
                        {
                            eq = claimedByAuthId
                        }
                    },
                    page = new
                    {
                        first = first,
                        after = (object)after
                    }
                };

                var query = new
                {
                    query = IxroRel.Properties.Resources.queryProfileSearch,
                    variables = variables
                };

                // No RequestUri is set, so HttpClient sends the request to its BaseAddress.
                var httpMsg = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    Content = new StringContent(JsonConvert.SerializeObject(query), Encoding.UTF8, "application/json")
                };

                using (var response = httpClient.SendAsync(httpMsg).Result)
                {
                    // A non-2xx status throws HttpRequestException here, and the catch below turns
                    // it into a logged null.
                    response.EnsureSuccessStatusCode();
                    var responseBody = response.Content.ReadAsStringAsync().Result;
                    // The body is read into the anonymous shape that the mapper supplies, and
                    // Json.NET ignores JSON members that the shape lacks.
                    dynamic responseShape = IDLMWrapper.ResponseMapper.ProfileSearchMapper.GetProfileSearchShape();
                    return JsonConvert.DeserializeAnonymousType(responseBody, responseShape);
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error("ID20::ProfileQuery::ExecuteProfileSearch failed: " + ex.Message);
            }
            return null;
        }
        /// <summary>
        /// Builds the input object for the user-profile query and puts the same id under both keys:
        /// "42" yields {accountId: "42", profileId: "42"}.
        /// </summary>
        public Dictionary<string, string> GetVariables(String accountId)
        {
            var variables = new Dictionary<string, string>
            {
                { "accountId", accountId },
                { "profileId", accountId }
            };

            return variables;
        }

        public async Task<User> GetProfileInfo(WebHeaderCollection webHeader = null)
        {
            try
            {
                ProxyToQb proxyToQb = new ProxyToQb();
                // userId is overwritten on every call with the payment auth id, which then feeds
                // the query variables and every log line below.
                userId = proxyToQb.GetPaymentAuthId().ToString();

                if (!InitializeAuthHeader(webHeader))
                    return null;

                var idlmRequest = new IxroRel.IDLM.IDLMQuery();
                idlmRequest.query = IxroRel.Properties.Resources.queryUserProfile;
                var variables = new { input = GetVariables(userId) };
                // The JSON round trip turns the anonymous {input: {...}} object into a
                // Dictionary<string, object>, and the nested input becomes a JObject.
                idlmRequest.variables = JsonConvert.DeserializeObject<Dictionary<string, object>>(JsonConvert.SerializeObject(variables));
                var httpMsg = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    Content = new StringContent(JsonConvert.SerializeObject(idlmRequest), Encoding.UTF8, "application/json")
                };

                User user = null;
                string intuit_tid = string.Empty;
                string content = string.Empty;
                using (var response = httpClient.SendAsync(httpMsg).Result)
                {
                    intuit_tid = IDLMWrapper.Utils.Utils.GetIntuitTidFromHeader(httpMsg);
                    // Unlike ExecuteProfileSearch, this method logs a failed status and returns
                    // null instead of throwing.
                    if (!response.IsSuccessStatusCode)
                    {
                        TraceMessage.Error($"ID20::ProfileQuery::GetProfileInfo: Request to GetProfileInfo failed for intuit_tid={intuit_tid}, userId={userId}");
                        return null;
                    }

                    content = response.Content.ReadAsStringAsync().Result;
                    var responseBody = await response.Content.ReadAsStringAsync();
                    dynamic responseShape = IxroRel.IDLM.ResponseMapper.ProfileInfo.getProfile();
                    var json = JsonConvert.DeserializeAnonymousType(responseBody, responseShape);

                    // If either deserialization or mapping yields null, user stays null, and the
                    // raw response body is logged before returning null.
                    if (json != null)
                        user = IxroRel.IDLM.ResponseMapper.ProfileInfo.ProfileInfoToUser(json);

                    if (user == null)
                    {
                        TraceMessage.Error($"ID20::ProfileQuery::GetProfileInfo: Request to GetProfileInfo failed for intuit_tid={intuit_tid}, userId={userId}, errorMessage={responseBody}");
                        return null;
                    }
                    // LogMessage also forwards the text to the native TrackLoginSync as well as to
                    // the trace.
                    ProxyToQB.LogMessage("ID20::ProfileQuery::GetProfileInfo: Request to GetProfileInfo succeeded.");
                }

                return user;
            }
            catch (Exception ex)
            {
                TraceMessage.Error($"ID20::ProfileQuery::GetProfileInfo: Request to GetProfileInfo failed for account={userId}, exception={ex.ToString()}");
            }
            return null;
        }
    }
}
