/*
 * Fetches a company account profile and returns it as a Realm. It sets up the auth header, posts a
 * JSON body holding a query text from resources, reads the reply against a template shape, and
 * maps it into a Realm. Any failure is logged and returns null instead of throwing, so callers
 * must check for null.
 */
using IxroRel;
using ManagedCommon.Utils.Tracing;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using IxroRel.Properties;
using IDLMWrapper.Utils;

namespace IDLMWrapper.Account
{
    public class AccountQuery:RequestStrategy
    {
        /// <summary>
        /// For a given accountId, get the company profile response
        /// </summary>
        public async Task<Realm> GetCompanyAccountInfo(string accountId)
        {

            try
            {
                // A false result stops the call before any request is built or sent.
                if (!InitializeAuthHeader(false))
                {
                    return null;
                }

                var queryData = new
                {
                    query = Resources.queryAccountProfile,
                };

                // No RequestUri is set, so the target comes from the shared httpClient's
                // BaseAddress.
                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    Content = new StringContent(JsonConvert.SerializeObject(queryData), Encoding.UTF8, "application/json"),
                };

                Realm realm = null;
                string intuit_tid = string.Empty;
                using (var response = await httpClient.SendAsync(request))
                {
                    // The tid is read from the request's headers, not the response's, and kept
                    // only for the failure log.
                    intuit_tid = IDLMWrapper.Utils.Utils.GetIntuitTidFromHeader(request); 
                    // A non-success status throws here. The catch below logs it and returns null.
                    response.EnsureSuccessStatusCode();

                    string responseString = await response.Content.ReadAsStringAsync();

                    // Deserialize the response string into the IDLM objects
                    dynamic accountData = JsonConvert.DeserializeAnonymousType(responseString, IDLMWrapper.ResponseMapper.AccountProfile.getAccountProfile());

                    // Map the retrieved values into the Realm object which will be returned
                    if (accountData != null)
                    {
                        realm = IDLMWrapper.ResponseMapper.AccountProfile.AccountProfileToRealm(accountData);
                    }

                    // Return the response object
                    if (realm == null)
                    {
                        // The raw response body goes into the log as the error message, since
                        // mapping gave no Realm.
                        TraceMessage.Error($"ID20::AccountQuery::GetCompanyAccountInfo: Request to GetCompanyAccountInfo failed for accountId={accountId}, intuit_tid={intuit_tid}, errorMessage={responseString}");
                        return null;
                    }
                    TraceMessage.Info($"ID20::AccountQuery::GetCompanyAccountInfo: GetCompanyAccountInfo Succeeded for accountId={accountId}");
                }
                return realm;
            }
            catch (Exception ex)
            {
                // Setup, HTTP and deserialization exceptions all end here and are not rethrown.
                TraceMessage.Error($"ID20::AccountQuery::GetCompanyAccountInfo:Account query failed for account={accountId}, exception={ex.Message}");
            }

            return null;
        }
    }
}
