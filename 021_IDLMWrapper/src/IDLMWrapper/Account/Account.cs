/*
 * Account keeps the profiles it was built with and hands each company-account operation to a new
 * AccountMutation or AccountQuery object, passing its own companyName and email where they are
 * needed. User details come from UserAccountQuery. That class sets the auth header, posts a query
 * from the resources as JSON, reads the reply into an anonymous-type template and maps it to a
 * User. It returns null on any failure instead of throwing.
 */
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using IDLMWrapper.Profile;

using IxroRel;
using IxroRel.IDLM.Account;
using IxroRel.IDLM;
using IxroRel.IDLM.ResponseMapper;


namespace IDLMWrapper.Account
{
    /// <summary>
    /// Account contains account info (or profile admin info and list of profiles). 
    /// Account inherits IAccount interface
    /// </summary>
    public class Account : IAccount
    {
        private int id { get; set; }          
        private IDLMEnums.Utils.AccountType accountType { get; set; }            
        private List<IProfile> profile { get; set; }        
        private List<Grant.IGrant> grant { get; set; }

        public string companyName { get; set; }
        public string email { get; set; }

        /// <summary>
        /// The profile list is created here, so the given profile becomes its first and only entry.
        /// </summary>
        public Account(IProfile profile)
        {
            if(this.profile == null)
            {
                this.profile = new List<IProfile>();
            }
            this.profile.Add(profile);
        }

        /// <summary>
        /// companyName and email must be set before this call, because the mutation is built from
        /// them.
        /// </summary>
        public IxroRel.Realm CreateCompanyAccount()
        {
             return new AccountMutation().CreateCompanyAccount(this.companyName,this.email);            
        }
        public async Task<IxroRel.Realm> GetCompanyAccountInfo(string accountId)
        {
            return await new AccountQuery().GetCompanyAccountInfo(accountId);
        }

        public RealmList GetCompanyAccountList()
        {    
            return null;
        }

        public Realm UpdateCompanyAccount(Realm realmData)
        {
            return new AccountMutation().UpdateCompanyAccount(realmData);
        }

        public async Task<User> GetUserAccountInfo()
        {
            return await new UserAccountQuery().GetUserAccountInfo();
        }        
    }

    public class UserAccountQuery : RequestStrategy
    {
        public async Task<User> GetUserAccountInfo()
        {
            try
            {
                // isGrantAPI false picks the non-grant auth setup; if it fails, nothing is sent
                // and the caller gets null.
                if (!InitializeAuthHeader(isGrantAPI: false))
                {
                    return null;
                }

                var idlmQuery = new IDLMQuery();
                idlmQuery.query = IxroRel.Properties.Resources.queryUserAccountProfile;


                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Post,
                    Content = new StringContent(JsonConvert.SerializeObject(idlmQuery), System.Text.Encoding.UTF8, "application/json"),
                };

                User usr = null;
                string intuit_tid = string.Empty;

                using (var response = await httpClient.SendAsync(request))
                {
                    // The tid is taken from the request headers so that the failure trace below
                    // can be matched to this call.
                    intuit_tid = Utils.Utils.GetIntuitTidFromHeader(request);
                    // A non-success status throws HttpRequestException here, which the first catch
                    // turns into a null result.
                    response.EnsureSuccessStatusCode();                   

                    var UserAccount = await response.Content.ReadAsStringAsync();
                    // The object from getUserProfile only serves as the shape; the JSON is read
                    // into a new object of that anonymous type.
                    dynamic userjson = JsonConvert.DeserializeAnonymousType(UserAccount, UserProfile.getUserProfile());

                    if (userjson != null)
                    {
                        usr = UserProfile.UserProfileToUser(userjson);
                    }
                    // usr stays null either when deserialization yields null or when the mapper
                    // returns null, and the raw body is logged for both.
                    if(usr==null)
                    {
                        ManagedCommon.Utils.Tracing.TraceMessage.Error($"ID20::UserAccountQuery::GetUserAccountInfo: Request to GetUserAccountInfo failed, intuit_tid={intuit_tid}, errorMessage={UserAccount}");
                        return null;
                    }

                    ManagedCommon.Utils.Tracing.TraceMessage.Info($"ID20::UserAccountQuery::GetUserAccountInfo: GetUserAccountInfo Succeeded.");
                }
                
                return usr;
            }
            catch (HttpRequestException e)
            {
                // Transport errors and non-success statuses end up here.
                ManagedCommon.Utils.Tracing.TraceMessage.Error($"ID20::UserAccountQuery::GetUserAccountInfo: User Account query failed for account={userId}, exception={e.Message}");
                return null;
            }
            catch (Exception e)
            {
                // Any other exception, such as a JSON parsing error, is logged and falls through
                // to the final return null.
                ManagedCommon.Utils.Tracing.TraceMessage.Error($"ID20::UserAccountQuery::GetUserAccountInfo: User Account query failed for account={userId}, exception={e.Message}");
            }
            return null;
        }
    }    
}
