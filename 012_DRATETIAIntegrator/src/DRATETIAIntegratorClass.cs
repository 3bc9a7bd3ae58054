using System;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Net;
using IxroRel;
using ECONEDWrapper;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using ManagedCommon.Utils;
using ManagedCommon.Utils.Tracing;

using ROAHelper.Utils;
using System.Linq;

namespace DRATETIAIntegrator
{  
    /// <summary>
    /// Keeps one shared instance that links the company file to the identity service. All grant and
    /// realm writes are gated on connectivity, OAuth2 headers and admin rights.
    /// </summary>
    public class DRATETIAIntegratorClass
    {        
        // This variable keeps the details of the grant associated with the app
        // incase, the app has already created one for the given realmId
        // this is to avoid multiple LookUpGrant calls
        // It is made a static variable so that it can be shared between different instances
        // of DRATETIAIntegratorClass. This helps in re-use of this variable when this piece of 
        // code is handling a SubscriptionArrival use-case
        static Dictionary<string, string> offeringIdDictionary = null;

        #region Private Variables
        /// <summary>
        /// m_dratetiaIntegrator to create object of this class
        /// </summary>
        private static DRATETIAIntegratorClass m_dratetiaIntegrator = null;
        /// <summary>
        /// Variable ecoNedWrapper is the wrapper class which can help in reading or writing into the company file.
        /// This instance is created only for the first time. The other instances will use the same ecoNedWrapper    
        /// </summary>
        private ECONEDWrapper.ECONEDWrapper m_ecoNedWrapper;
        /// <summary>
        /// This variable stores the oauthTokens.
        /// The instances created later will not have the oauthTokens. This variable is used in those cases to set the wrapper
        /// after setting the oauth token
        /// </summary>
        private OAuthCredential m_oauthTokens;
        /// <summary>
        /// Variable to store the OAuth2 headers for the request to call DRATETIA Server
        /// </summary>
        private WebHeaderCollection m_oAuth2Headers = null;
        /// <summary>
        /// IxroRel object variable
        /// </summary>
        private IxroRel.IxroRel m_ixroRel;
        /// <summary>
        /// AuthZ object variable
        /// </summary>
        private AuthZRequestHandler m_authZRequestHandler = null;
        private bool m_isUpgradeFlow = false;
        /// <summary>
        /// Use this flag to ignore the checks with the DB stored value.
        /// Set it to true when it's required to ignore the existing grants in the company file and 
        /// hard fetch them from the server 
        /// </summary>
        private bool m_ignoreGrantStoredInDB = false;
        /// <summary>
        /// QBO License status
        /// </summary>
        private const string LICENSE_STATUS = "ACTIVE";
        /// <summary>
        /// QBDT OfferingID
        /// </summary>
        private const string QBDT_OFFERING_ID = "Intuit.smallbusiness.qbdtwin.oauth2";
        /// <summary>
        /// QBDT Old OfferingID
        /// </summary>
        private const string QBDT_OLD_OFFERING_ID = "Intuit.sbg.fenrivex-win-us";

        /// <summary>
        /// Payroll OfferingID
        /// </summary>
        private const string PAYROLL_OFFERING_ID = "Intuit.ems.ews";
        /// <summary>
        /// Grant Type for QBDT
        /// </summary>
        private const string GRANT_TYPE = "OFFERING_APP_GRANT";
        private readonly string MMA_USER = "MMa";
        private readonly string CA_USER = "CAa";
        #endregion

        #region Track Analytics

        /// <summary>
        /// Use this method to track sync selection
        /// </summary>
        /// <returns></returns>
        [DllImport(@"FeaturesBridge.DLL")]
        public static extern void TrackUserSelection(string code);

        #endregion

        #region Internet Connection Check APIs

        const string googleDNS = @"www.google.com";

        #endregion

        #region Constructor

        /// <summary>
        /// Function to create IxroRel object from other classes
        /// A singleton class object is returned
        /// </summary>
        /// <returns></returns>
        public static  DRATETIAIntegratorClass CreateDRATETIAIntegrator(bool upgradeFlow)
        {
            // Only the first call creates the instance, so its upgradeFlow value is kept. Later
            // calls' arguments are ignored.
            if (m_dratetiaIntegrator == null)
            {
                m_dratetiaIntegrator = new DRATETIAIntegratorClass(upgradeFlow);
            }

            return m_dratetiaIntegrator;
        }

        /// <summary>
        /// Private constructor for singleton class
        /// EcoNed instance is created only when the object is created for the first time.
        /// In multi-instance class, all instances will reuse this instance     
        /// </summary>
        private DRATETIAIntegratorClass(bool upgradeFlow)
        {
            // The company-file wrapper is created once here and shared by every caller of the
            // singleton.
            m_ecoNedWrapper = new ECONEDWrapper.ECONEDWrapper();
            m_isUpgradeFlow = upgradeFlow;

            m_authZRequestHandler = new AuthZRequestHandler();
        }
        #endregion        

        /// <summary>
        /// Creates DRATETIA wrapper if the auth token is available.
        /// This checks if the internet connection and the oauth token are available for us to contact the server
        /// </summary>
        private void createIxroRel()
        {
            if (CanWriteToDRATETIAServer())
            {
                m_ixroRel = new IxroRel.IxroRel(m_oauthTokens);
                IDLMFactory.m_ixroRel = m_ixroRel;
            }
        }

        private void createIxroRelOAuth2()
        {
            if (CanWriteToDRATETIAServer())
            {
                m_ixroRel = new IxroRel.IxroRel(m_oAuth2Headers);
                IDLMFactory.m_ixroRel = m_ixroRel;
            }
        }

        /// <summary>
        /// Check if the user is the company admin (user of the company that owns the realm)
        /// </summary>
        /// <returns></returns>
        public bool isAdmin()
        {
            bool isAdmin = false;

            // The user is treated as admin when the guest user workflow is disabled
            if (ROAHelper.Utils.ProxyToQb.IsGuestUserWorkflowDisabledFromDCE())
            {
                // When the guest user workflow is disabled, every user is treated as admin without
                // contacting the server.
                return true;
            }

            string curRealmId = ROAHelper.Utils.ProxyToQb.GetRealmId();

            // With no realm id there is nothing to check against, so the user is not admin.
            if (!string.IsNullOrEmpty(curRealmId))
            {
                isAdmin = IsUserAdminOfRealm(curRealmId);
            }
            return isAdmin;
        }

        /// <summary>
        /// This API is used to check if the server cab be contacted to perform any operations
        /// It checks if the the user has internet connection and has valid oauth token
        /// </summary>
        /// <returns>
        /// true if both the above conditions are met
        /// false otherwise
        /// </returns>
        public bool CanWriteToDRATETIAServer()
        {
            bool Result = false;
            // DNS is checked first. The token check looks only at OAuth2 headers, so after
            // setOAuthToken alone this stays false and no OAuth1 wrapper is created.
            if (IsInternetConnectionAvailable() && IsOAuthTokenAvailable())
            {
                Result = true;
            }
            return Result;
        }

        public void setOAuthToken(OAuthCredential userOAuthTokens)
        {
            if (userOAuthTokens != null)
            {
                m_oauthTokens = new OAuthCredential();
                m_oauthTokens.ConsumerKey = userOAuthTokens.ConsumerKey;
                m_oauthTokens.ConsumerKeySecret = userOAuthTokens.ConsumerKeySecret;
                m_oauthTokens.AccessKeySecret = userOAuthTokens.AccessKeySecret;
                m_oauthTokens.AccessKey = userOAuthTokens.AccessKey;
                // The credentials are copied field by field into a new object before the wrapper
                // is built from them.
                createIxroRel();
            }
        }

        /// <summary>
        /// Set the OAuth2 headers in IxroRel to send the request using OAuth2 authentication mechanism
        /// </summary>
        /// <param name="oAuth2Headers"></param>
        public void setOAuth2Headers(WebHeaderCollection oAuth2Headers)
        {
            m_oAuth2Headers = oAuth2Headers;
            // Passing null clears the headers, which makes CanWriteToDRATETIAServer false. The existing
            // wrapper is kept because it is replaced only when the check passes.
            createIxroRelOAuth2();
        }

        /// <summary>
        /// This API takes care of all sync operations that deals with server that includes
        /// 1. Realm creation
        /// 2. User updation
        /// 3. Grant creation
        /// 4. Grant updation
        /// </summary>
        /// <param name="realmId"></param>
        /// <param name="rm"></param>
        /// <returns></returns>
        public IRealm SyncDataToCloud(string realmId, IRealm rm)
        {          
            IRealm irm = rm;
            try
            {
                // Sync runs only when the company data changed since the last server update, the
                // user is admin locally or this is an upgrade, and the server is reachable with
                // the user as realm admin.
                if (m_ecoNedWrapper.HasLocalCompanyHashChanged())
                {                   
                    if ((m_ecoNedWrapper.IsAdminUser() == true) || (m_isUpgradeFlow == true))
                    {
                        if (CanWriteToDRATETIAServer() && isAdmin())
                        {
                            if (irm == null)
                            {
                                irm = m_ecoNedWrapper.ReadCompanyInfo();
                            }
                            // A realm id stored in the company info is never overwritten by the
                            // argument.
                            if (string.IsNullOrEmpty(irm.realmId) && !string.IsNullOrEmpty(realmId))
                            {
                                irm.realmId = realmId;
                            }
                            UpdateCompanyInfoToServer(ref irm);                                                                  
                        }                        
                    }                
                }                
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                throw new DRATETIAIntegratorException(dratetiaEx.StatusCode, dratetiaEx.StatusDescription);
            }
            return irm;
        }

        public bool CreateRealmOnCompanyDataChange(ref IRealm irm)
        {
            bool wasRealmCreated = false;
            try
            {
                if (m_ecoNedWrapper.HasLocalCompanyHashChanged())
                {
                    if ((m_ecoNedWrapper.IsAdminUser() == true) || (m_isUpgradeFlow == true))
                    {
                        if (CanWriteToDRATETIAServer() && isAdmin())
                        {
                            if (irm == null)
                            {
                                irm = m_ecoNedWrapper.ReadCompanyInfo();
                            }
                            // The realm is created only when the company has no realm id yet. An
                            // existing realm is left for UpdateCompanyToServerOnSync.
                            if (string.IsNullOrEmpty(irm.realmId))
                            {
                                CreateRealm(ref irm);
                                wasRealmCreated = true;
                            }
                        }
                    }
                }
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                throw new DRATETIAIntegratorException(dratetiaEx.StatusCode, dratetiaEx.StatusDescription);
            }
            return wasRealmCreated;
        }

        public void UpdateCompanyToServerOnSync(ref IRealm irm)
        {
            try
            {
                if (m_ecoNedWrapper.HasLocalCompanyHashChanged())
                {
                    if ((m_ecoNedWrapper.IsAdminUser() == true) || (m_isUpgradeFlow == true))
                    {
                        if (CanWriteToDRATETIAServer() && isAdmin())
                        {
                            // Unlike SyncDataToCloud, a null realm is not read from the company
                            // file; nothing is sent.
                            if (irm != null)
                            {
                                UpdateCompanyInfoToServer(ref irm);
                            }
                        }
                    }
                }
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                throw new DRATETIAIntegratorException(dratetiaEx.StatusCode, dratetiaEx.StatusDescription);
            }
        }

        private bool IsAdminUser()
        {
            bool isAdmin = false;
            isAdmin = m_ecoNedWrapper.IsAdminUser();
            return isAdmin;
        }
    

        #region Private Common APIs

        /// <summary>
        /// This function will determine internet connection is available or not 
        /// by resolving the host name www.google.com
        /// </summary>
        /// <returns></returns>
        private bool IsInternetConnectionAvailable()
        {
            bool isInternet = false;
            try
            {
                // NOTE: Using Windows API requires more code plus it will not work as expected when connected via VPN.
                Dns.GetHostEntry(googleDNS);
                isInternet = true;
            }
            catch (Exception)
            {
            }
            return isInternet;
        }

        /// <summary>
        /// This function will check the status of the OAuth token of the user
        /// Returns false when the OAuth2 headers for the user are NULL (i.e. they were not set)
        /// </summary>
        /// <returns></returns>
        public bool IsOAuthTokenAvailable()
        {
            bool isOAuthTokenAvailable = false;
            if (m_oAuth2Headers != null)
            {
                isOAuthTokenAvailable = true;
            }
            return isOAuthTokenAvailable;
        }
        #endregion

        /// <summary>
        /// This function gets all details of user that is stored at DRATETIA server
        /// </summary>
        /// <returns></returns>
        public IxroRel.User ReadUserInfo()
        {
            IxroRel.User usr = null;
            // Without a wrapper, no server is reachable, so the copy kept in the company file is
            // used.
            if (m_ixroRel == null)
            {
                // Then we will get the user info from company file. ECO NED will check if we have user info
                usr = m_ecoNedWrapper.ReadUserInfo();
            }
            else
            {
                //First we will try to get user info from server
                usr = m_ixroRel.GetUserInfo();
            }
            return usr;
        }

        /// <summary>
        /// This function gets all the realms associated with this user
        /// </summary>
        /// <param name="realm_type"></param>
        /// <param name="business_role"></param>
        /// <param name="product_id"></param>
        /// <param name="product_field_filter"></param>
        /// <returns></returns>
        public RealmsList GetRealmsList(string realm_type, string business_role
            , string product_id, string product_field_filter)
        {
            RealmsList realms_list = null;
            if (m_ixroRel != null)
            {
                realms_list = m_ixroRel.GetRealmsList(realm_type, business_role, product_id, product_field_filter);
            }
            return realms_list;
        }

        public string UpdateUserInfo(User usr, String password)
        {
            string userId = string.Empty;
            if (m_ixroRel!=null)
            {
                userId =  m_ixroRel.UpdateUser(usr, password);
            }
            return userId;
        }

        /// <summary>
        /// This function reads company detail from company date that is stored with customer
        /// </summary>
        /// <param name="forceFetchFromServer"></param>
        /// <returns></returns>
        public IRealm ReadCompanyInfo(bool forceFetchFromServer)
        {
            IRealm irm = null;
            if(forceFetchFromServer)
            {
                // Fetching from the server is not supported; this path only logs and returns null.
                TraceMessage.Error("Not supposed to call ReadCompanyInfo with forceFetchFromServer=true");
            }
            else
            {

                irm = m_ecoNedWrapper.ReadCompanyInfo();
            }
            
            return irm;
        }

        /// <summary>
        /// This function updates information about company that is stored at DRATETIA server
        /// </summary>
        /// <param name="irm"></param>
        public void UpdateCompanyInfo(ref IRealm irm)
        {
            // The company file is written first, so local data is saved even when no server call
            // follows.
            m_ecoNedWrapper.writeToCompanyFile(irm);
            if (m_ixroRel == null)
            {
                createIxroRel();
            }

            if (m_ixroRel != null)
            {
                UpdateCompanyInfoToServer(ref irm);
            }

        }

        /// <summary>
        /// Updates the Realm information on the server.
        /// </summary>
        /// <param name="rm">Realm info that needs to be updated on the server.</param>
        /// <returns></returns>
        public IDictionary<string, string> UpdateCompanyInfoToServer(ref IRealm rm)
        {
            IDictionary <string, string> returnValue = null;
            try
            {
                // Update the grants here before calling the Update realm so that the Realm update function has all required credentials from Grant
                CreateGrant(rm);
                returnValue = IDLMFactory.getInstance().UpdateCompanyAccountInfo(rm);
                
                // Applying the returned ids and refreshing the local hash makes the next
                // HasLocalCompanyHashChanged false until the data changes again.
                UpdateIDsIfRequired(returnValue, ref rm);
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                throw new DRATETIAIntegratorException(dratetiaEx.StatusCode, dratetiaEx.StatusDescription);
            }
            catch (Exception exp)
            {
                throw exp;
            }
                    

            return returnValue;
        }

        /// <summary>
        /// Call this method to update the realmId/versionId certain information. Please note that this method will not
        /// call DRATETIA to refresh the information, this method only update the information that is already present 
        /// in dictionary map and the realm object.
        /// </summary>
        /// <param name="mapData">Realm data.</param>
        /// <param name="rm">Realm object whose information should be updated.</param>
        public void UpdateIDsIfRequired(IDictionary<string, string> mapData, ref IRealm rm)
        {
            m_ecoNedWrapper.UpdateRealmIDsIfRequired(mapData, ref rm);
            // Refreshing the hash after storing ids marks the realm as in sync with the server.
            m_ecoNedWrapper.UpdatLocalHashForRealm();
        }

        /// <summary>
        /// This Function checks if realm for the company has already been createed or not
        /// </summary>
        /// <returns>True if the realm has been created </returns>
        public bool doRealmExist()
        {
            return m_ecoNedWrapper.doRealmExist();
        }

        /// <summary>
        /// Checks whether the given mail address has a valid format
        /// </summary>
        /// <param name="MailAddress"></param>
        /// <returns>True if the mail address is valid, false otherwise or when the check fails</returns>
        public static bool IsMailAddressValid(string MailAddress)
        {
            string mailPattern = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";
            try
            {
                // The 1 second timeout bounds the regex on long input. A null address or a timeout
                // is caught and reported as invalid.
                return Regex.IsMatch(MailAddress, mailPattern, RegexOptions.IgnoreCase, TimeSpan.FromMilliseconds(1000));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// This function creates new realm for the company
        /// To be called when login file is not available
        /// when the company file is available and realm data is not available then call CreateRealmfromExistingData API an pass the realm data available
        /// </summary>
        /// <param name="realm"></param>
        public void CreateRealm(ref IRealm realm)
        {                        
            try
            {
                // Check if the iump wrapper object is available
                // The wrapper will not be available if the user have not logged in. PGF needs to register with no login
                if (m_ixroRel == null)
                {
                    // Create the DRATETIA wrapper here using the OAuth2 header and proceed the realm creation
                    createIxroRelOAuth2();
                }
                // If the OAuth2 headers are missing or the network is down, no wrapper exists and
                // realm creation is skipped silently.
                if (m_ixroRel == null)
                {
                    return;
                }
                IRealm rm = new IRealm();
                rm.companyDisplayName = realm.companyDisplayName;
                // An invalid address is sent as empty rather than failing the creation. Only the
                // display name and email go into the create request.
                rm.email = "";
                if (IsMailAddressValid(realm.email))
                {
                        rm.email = realm.email;
                }
                IDictionary <string, string>createStatus = IDLMFactory.getInstance().CreateCompanyAccount(rm);

                // The EIN is read through ManagedCommon.Utils - 
                // the tax identifier is set only if the EIN is not empty
                string ein = new ManagedCommon.Utils.ProxyToQb().GetEIN();
                if (!string.IsNullOrEmpty(ein))
                {
                    // The EIN is added to the caller's realm after creation, so it reaches the
                    // server only on a later update of that realm.
                    realm.taxIdentifier = new IRealm._taxIdentifier[1];
                    realm.taxIdentifier[0] = new IRealm._taxIdentifier();
                    realm.taxIdentifier[0].taxIdentifierId = null;
                    realm.taxIdentifier[0].taxRegion = "US";
                    realm.taxIdentifier[0].taxIdentifierType = "EIN";
                    realm.taxIdentifier[0].taxIdentifierValue = ein;
                }
                // Update the realmId to company file IDs is required
                m_ecoNedWrapper.UpdateRealmIDsIfRequired(createStatus, ref realm);
                m_ecoNedWrapper.UpdatLocalHashForRealm();

                realm.LicenseNumber = m_ecoNedWrapper.GetLicenseNumber();
                realm.EOC = m_ecoNedWrapper.GetEOC();
                CreateGrant(realm);               
            }
            catch(IxroRel.IxroRelException iuswEx)
            {
                throw new DRATETIAIntegratorException(iuswEx.StatusCode, iuswEx.StatusDescription);
            }
        }

        /// <summary>
        /// THis function creates grant at the server side for the given realm, given grant type based on license and EOC
        /// A grant ID is obtained
        /// If the grant ID corresponding to the grant exists in the company file, then update is sent to the server using the data
        /// Else if a grant id does not exist and a grant is not created in the server, then create grant is sent
        /// The grant ID returned from the server is then stored in company file
        /// </summary>
        /// <param name="realm"></param>
        public void CreateGrant(IRealm realm)
        {
            // All three values are required; if any is empty, neither the core nor the payroll
            // grant is sent.
            if (!string.IsNullOrEmpty(realm.LicenseNumber) && !string.IsNullOrEmpty(realm.EOC) && !string.IsNullOrEmpty(realm.realmId))
            {
               
                // Source for the Grant is ERS part of the metadata
                IxroRel.Grant.namevaluepair[] entitlementInfo = new IxroRel.Grant.namevaluepair[3];
                entitlementInfo[0] = new IxroRel.Grant.namevaluepair();
                entitlementInfo[0].name = "SOURCE";
                entitlementInfo[0].value = "ERS10.1";
                // In the LicsenseNumber, Strip the string to remove any '-'
                // The License Number in QBDT is in the format 123-456-789-12, but Subsc Management expects the License number alone to be there without any '-'
                entitlementInfo[1] = new IxroRel.Grant.namevaluepair();
                entitlementInfo[1].name = "LICENSE_NUMBER";
                // For example, "123-456-789-12" becomes "12345678912".
                entitlementInfo[1].value = realm.LicenseNumber.Replace("-","");

                // In the EOC, Strip the string to remove any '-'
                // The EOC in QBDT is in the format 123-456-789-12, but Subsc Management expects the EOC alone to be there without any '-'
                entitlementInfo[2] = new IxroRel.Grant.namevaluepair();
                entitlementInfo[2].name = "EOC";
                entitlementInfo[2].value = realm.EOC.Replace("-","");

                // The core grant is sent under the old offering id, not QBDT_OFFERING_ID. In the
                // four-argument CreateGrant it therefore takes the "other offerings" branch, which
                // still reads and stores the QBDTGrantId slot.
                CreateGrant(realm, LICENSE_STATUS, QBDT_OLD_OFFERING_ID, entitlementInfo);

                // create the grants for the Payroll, Use the policy "DRATETIAGrantForPayrollEnabled" for 
                // enabling the creation of grant
                ManagedCommon.Utils.ProxyToQb proxyToQb = new ManagedCommon.Utils.ProxyToQb();
                if ((proxyToQb.GetEnableDRATETIAGrantForPayroll() == true) &&
                    (m_ignoreGrantStoredInDB != true)) // For Payroll we will not support subscription arrival flow
                {
                    string subscNum = proxyToQb.GetPayrollSubscriptionNum();
                    // the code below is to create a grant only when the 
                    // subscription number exists. This was put in as SubscriptionNum
                    // does not exists at registration time in QBDT
                    if (!string.IsNullOrEmpty(subscNum))
                    {                        
                        IxroRel.Grant.namevaluepair[] entInfoPayroll = new IxroRel.Grant.namevaluepair[2];
                        entInfoPayroll[0] = new IxroRel.Grant.namevaluepair();
                        entInfoPayroll[0].name = "SOURCE";
                        entInfoPayroll[0].value = "Payroll";
                        entInfoPayroll[1] = new IxroRel.Grant.namevaluepair();
                        entInfoPayroll[1].name = "SUBSCRIPTION_NUMBER";
                        entInfoPayroll[1].value = subscNum;

                        CreateGrant(realm, LICENSE_STATUS, PAYROLL_OFFERING_ID, entInfoPayroll);
                    }
                    
                }
            }
        }

        private void CreateGrantInternal(string grantIdInRealm, DRATETIAGrantProvider grantType, IxroRel.Grant gs)
        {
            string grantName = grantType.ToString();
            // We have the grant that needs to be passed to the server
            // NOTE: Grant ID will not be sent to the server
            // Check if we have the grant ID stored in the file
            // If grant ID is already present, we will do UpdateGrant
            // If grant ID is not present, then we call CreateGrant
            if(string.IsNullOrEmpty(grantIdInRealm))
            {                
                if (m_ignoreGrantStoredInDB != true)
                {
                    grantIdInRealm= m_ecoNedWrapper.GetGrantIdIfExist(grantName);
                }

                // if the grant is not found in the local data base, then we must go and find the 
                // grant id from DRATETIA
                if ( string.IsNullOrEmpty(grantIdInRealm) &&
                    !string.IsNullOrEmpty(gs.realmId) )
                {
                    // Use the static variable to check if the dictionary was
                    // populated already
                    if (offeringIdDictionary == null)
                    {
                        GrantList grantlist = null;
                        // Now initiate a call to the server ot get the grants
                        grantlist = m_ixroRel.LookUpGrants(gs.offeringId, gs.realmId);
                        // create a new dictionary object; a lookup that gave nothing back is
                        // not cached, so the next lookup asks the server again
                        if (grantlist != null)
                        {
                            offeringIdDictionary = new Dictionary<string, string>();
                        }
                        // Every grant in the response is cached, not only the requested offering,
                        // so a later payroll lookup in the same sync can be answered from the
                        // dictionary without a second call.
                        if (grantlist != null && grantlist.grant != null)
                        {
                            // store all the grants received from the 
                            // service, stored in the dictionary
                            foreach (IxroRel.GrantInfo gInfo in grantlist.grant)
                            {
                                // Dictionary.Add throws ArgumentException if the server returns
                                // the same offeringId twice. That exception leaves this method and
                                // is not one of the wrapper exceptions the callers translate.
                                offeringIdDictionary.Add(gInfo.offeringId, gInfo.grantId);

                                // update the grantIdInRealm from the fetched 
                                // results from the DRATETIA server
                                if (string.Equals(gInfo.offeringId, gs.offeringId))
                                {
                                    grantIdInRealm = gInfo.grantId;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Check whether the data already exists in the 
                        // static dictionary
                        if (offeringIdDictionary.ContainsKey(gs.offeringId))
                        {
                            grantIdInRealm = offeringIdDictionary[gs.offeringId];
                        }
                    }
                }
            }
            // An empty id at this point means neither the stored id, the company file nor the
            // server knew this grant, so a new one is created. Otherwise an update is sent only
            // when the local grant hash shows the grant data changed.
            if (string.IsNullOrEmpty(grantIdInRealm))
            {
                // This is a call that creates a new grant                
                string newGrantId = m_ixroRel.CreateGrant(gs);
                    
                // Update the grant ID returned to the local db
                m_ecoNedWrapper.UpdateGrantIDinDB(grantName, newGrantId);

                m_ecoNedWrapper.UpdateLocalHashForGrant(grantType);

            }
            else if (m_ecoNedWrapper.HasLocalGrantHashChanged(grantType))
            {
                // The grant id is set only for updates; a create request leaves it empty.
                gs.grantId = grantIdInRealm;
                m_ixroRel.UpdateGrant(gs);
                m_ecoNedWrapper.UpdateLocalHashForGrant(grantType);
            }

        }

        public void CreateGrant(IRealm realm, string status, string offeringId, IxroRel.Grant.namevaluepair[] entitlementInfo)
        {
            if (realm == null)
                return;
            
            if (!string.IsNullOrEmpty(realm.realmId))
            {
                IxroRel.Grant gs = new IxroRel.Grant();
                gs.realmId = realm.realmId;
                // Missing version, release or flavor is sent as an empty string, never null.
                gs.versionNumber = string.IsNullOrEmpty(realm.VersionYear) ? string.Empty : realm.VersionYear;
                gs.releaseNumber = string.IsNullOrEmpty(realm.Release) ? string.Empty : realm.Release;
                gs.flavor = string.IsNullOrEmpty(realm.QBFlavor) ? string.Empty : realm.QBFlavor;
                gs.status = status;                
                gs.offeringId = offeringId;
                gs.grantType = GRANT_TYPE;

                if (entitlementInfo != null)
                {
                    gs.entitlementInfo = entitlementInfo;
                }
                String grantId = string.Empty;
                DRATETIAGrantProvider grantName = DRATETIAGrantProvider.QBDTGrantId;
                // Grants need to be created for QBDT and Payroll
                if (offeringId.CompareTo(QBDT_OFFERING_ID) == 0)
                {
                    // QBDT OfferingID
                    grantId = m_ignoreGrantStoredInDB ? "" : realm.QBDTGrantId;
                    grantName = DRATETIAGrantProvider.QBDTGrantId;
                }
                else if (offeringId.CompareTo(PAYROLL_OFFERING_ID) == 0)
                {
                    // Grant ID for Payroll
                    grantId = realm.PayrollGrantId;
                    grantName = DRATETIAGrantProvider.PayrollGrantId;
                }
                else
                {
                    // other offerings
                    grantId = m_ignoreGrantStoredInDB ? "" : realm.QBDTGrantId;
                    grantName = DRATETIAGrantProvider.QBDTGrantId;
                }

                CreateGrantInternal(grantId, grantName, gs);
            }
        }

        /// <summary>
        /// Check whether the given realm is part of the realms fetched or not
        /// </summary>
        /// <param name="realmId"></param>
        /// <returns></returns>
        public bool CheckWhetherCurrentRealmIspartOfRealmOrNot(String realmId)
        {
            // Just initialize as false
            bool bIsCurrentRealmMatched = false;

            RealmsList realmList = this.GetRealmsList(String.Empty, String.Empty, String.Empty, String.Empty);
            if (realmList != null && realmList.realm!=null)
            {
                foreach (RealmInfo rInfo in realmList.realm)
                {
                    if (rInfo.realmId == realmId)
                    {
                        bIsCurrentRealmMatched = true;
                        break;
                    }
                }
            }
            return bIsCurrentRealmMatched;
        }

        /// <summary>
        /// This function will reset the latest grants as well, this needs to be called every sync.
        /// </summary>
        public void ResetGrants()
        {
            try
            {
                // Setting the dictionary to null makes the next grant lookup call the server
                // again.
                if (offeringIdDictionary != null)
                {
                    offeringIdDictionary = null;
                }
            }
            catch (Exception exp)
            {
                TraceMessage.Error("Error occured while resetting the grants "+exp.Message);
                throw exp;
            }
        }

        /// <summary>
        /// This API is used to check if the currently logged-in user is the master Admin
        /// of the particular realm
        /// </summary>
        /// <param name="realmID">Input Realm ID</param>
        /// <returns>Returns true if the user is the Master Admin for the realm otherwise returns false</returns>
        public bool IsUserMasterAdminOfRealm(string realmID)
        {
            bool isMasterAdmin = false;
            m_authZRequestHandler.Initialize();

            isMasterAdmin = m_authZRequestHandler.IsUserMasterAdminOfRealm(realmID);

            // Runs after every master-admin check. Its errors are logged and never change the
            // result.
            MMATransferHydrationCut(isMasterAdmin);

            return isMasterAdmin;
        }

        /// <summary>
        /// This API is used to check if the currently logged-in user is the admin
        /// of the particular realm
        /// </summary>
        /// <param name="realmID">Input Realm ID</param>
        /// <returns>Returns true if the user is the Admin for the realm otherwise returns false</returns>
        public bool IsUserAdminOfRealm(string realmID)
        {
            m_authZRequestHandler.Initialize();

            return m_authZRequestHandler.IsUserAdminOfRealm(realmID);
        }

        /// <summary>
        /// This API is used to check if the currently logged-in user is the Company Admin
        /// of the particular realm.
        /// </summary>
        /// <param name="realmID">Input Realm ID</param>
        /// <returns>Returns true if the logged in user is the Company Admin for the realm otherwise returns false</returns>
        public bool IsUserCompanyAdminOfRealm(string realmID)
        {
            m_authZRequestHandler.Initialize();

            return m_authZRequestHandler.IsUserCompanyAdminOfRealm(realmID);
        }

        /// <summary>
        /// Wrapper function for dependent api to identify if the logged in user is an employee of a realm
        /// If the api succeeds, it will return boolean value, else it throws an exception
        /// </summary>
        /// <param name="realmID"></param>
        /// <returns></returns>
        public bool IsUserEmployeeOfRealm(string realmID)
        {
            m_authZRequestHandler.Initialize();

            return m_authZRequestHandler.IsUserEmployeeOfRealm(realmID);
        }

        /// <summary>
        /// Wrapper function for dependent api to identify if the logged in user is a part of a realm
        /// If the api succeeds, it will return boolean value, else it throws an exception
        /// </summary>
        /// <param name="realmID"></param>
        /// <returns></returns>
        public bool IsUserPartOfRealm(string realmID)
        {
            m_authZRequestHandler.Initialize();

            return m_authZRequestHandler.IsUserPartOfRealm(realmID);
        }

        /// <summary>
        /// This function will call the wrapper to fetch the list of offering roles with DRATETIA compliant roletype as offering for the logged in user
        /// Based on the result of the IxroRel layer, it will return corresponding RealmUserExecutionStatus enum values.
        /// </summary>
        /// <param name="realmId"></param>
        /// <param name="authId"></param>
        /// <param name="offeringRoleList"></param>
        /// <returns></returns>
        public RealmUserExecutionStatus GetUserOfferingRoleList(string realmId, string authId, out List<string> offeringRoleList)
        {
            RealmUserExecutionStatus realmUserStatus = RealmUserExecutionStatus.SUCCESS;
            if(string.IsNullOrEmpty(realmId) || string.IsNullOrEmpty(authId))
            {
                realmUserStatus = RealmUserExecutionStatus.FAILURE;
                // The FAILURE assignment is never returned; invalid input surfaces only as the
                // thrown exception, and offeringRoleList is not assigned.
                throw new Exception("DRATETIAIntegratorClass.GetUserOfferingRoleList: Invalid realmId or authId");
            }

            offeringRoleList = new List<string>();

            try
            {                
                if (m_ixroRel != null)
                {
                    Realm realmObj = m_ixroRel.GetOfferingRoleList(realmId, authId);
                    if (realmObj != null)
                    {
                        List<Persona> personalist = new List<Persona>(realmObj.persona);
                        foreach (Persona persona in personalist)
                        {
                            List<Role> rolelist = new List<Role>(persona.role);
                            foreach (Role role in rolelist)
                            {
                                // Only roles whose roleType is "OFFERING", ignoring case, are
                                // collected; every other role type is dropped.
                                if (role.roleType.Equals("OFFERING", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    offeringRoleList.Add(role.name);
                                }
                            }
                        }
                    }
                }
            }
            catch(IxroRel.IxroRelException dratetiaEx)
            {
                // 499 is logged but leaves SUCCESS, so the caller gets success with an empty role
                // list. Server 500 is reported as TIMEOUT and 503 as SERVER_UNAVAILABLE.
                switch(dratetiaEx.StatusCode.ToString())
                {
                    case "499" : TraceMessage.Info("DRATETIAIntegratorClass.GetUserOfferingRoleList: User is not part of Realm");
                        break;
                    case "500" : realmUserStatus = RealmUserExecutionStatus.TIMEOUT;
                        break;
                    case "503" : realmUserStatus = RealmUserExecutionStatus.SERVER_UNAVAILABLE;
                        break;
                    default : realmUserStatus = RealmUserExecutionStatus.FAILURE;
                        break;
                    }
                TraceMessage.Error("DRATETIAIntegratorClass.GetUserOfferingRoleList Error: IxroRelException" + dratetiaEx.StatusDescription);
            }
            catch (Exception ex)
            {
                realmUserStatus = RealmUserExecutionStatus.FAILURE;
                TraceMessage.Error("DRATETIAIntegratorClass.GetUserOfferingRoleList Error: While fetching offering role list of the user " + ex.Message);
            }

            return realmUserStatus;
        }

        public bool doesCoreOrPayrollGrantExists(string realmID)
        {
            bool retVal = false;
            try
            {
                // The lookup asks for the new QBDT offering id, but a match on the old QBDT id or
                // the payroll id also counts. All comparisons ignore case.
                GrantList grantlist = m_ixroRel.LookUpGrants(QBDT_OFFERING_ID, realmID);
                if (grantlist != null && grantlist.grant != null)
                {
                    List<GrantInfo> grantList = new List<GrantInfo>(grantlist.grant);
                    foreach (GrantInfo gInfo in grantList)
                    {
                        if(gInfo.offeringId.ToLower() == QBDT_OFFERING_ID.ToLower() 
                            || gInfo.offeringId.ToLower() == QBDT_OLD_OFFERING_ID.ToLower()
                            || gInfo.offeringId.ToLower() == PAYROLL_OFFERING_ID.ToLower())
                        {
                            retVal = true;
                            break;
                        }
                    }

                }
                else
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Debug("No grants found for the given realm. RealmID:" + realmID);
                }

                ManagedCommon.Utils.Tracing.TraceMessage.Info("doesCoreOrPayrollGrantExists Status:" + retVal.ToString());
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                // On a wrapper (server) error the answer is true, so callers treat the grants as
                // existing rather than creating duplicates. Any other exception is rethrown after
                // being logged.
                retVal = true;
                ManagedCommon.Utils.Tracing.TraceMessage.Error(string.Format("Unable to fetch grantds for the given Realm : {0}. ErrorStatus : {1}",
                    realmID, dratetiaEx.StatusDescription));
            }
            catch (Exception exp)
            {
                retVal = true;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error occured while fetching the user status in Realm "+exp.Message);
                throw exp;
            }
            return retVal;
        }
        
        /// <summary>
        /// This functions will check for the presence of the passed offering id in the lookupgrants call
        /// </summary>
        /// <param name="realmID"></param>
        /// <returns></returns>
        public bool IsOfferingIDPresentInGrants(string realmID, string offeringID)
        {
            bool retVal = false;
            try
            {
                GrantList grantlist = m_ixroRel.LookUpGrants(QBDT_OFFERING_ID, realmID);
                if (grantlist != null && grantlist.grant != null)
                {
                    List<GrantInfo> grantList = new List<GrantInfo>(grantlist.grant);
                    foreach (GrantInfo gInfo in grantList)
                    {
                        if (gInfo.offeringId.ToLower() == offeringID.ToLower())
                        {
                            retVal = true;
                            break;
                        }
                    }

                }
                else
                {
                    ManagedCommon.Utils.Tracing.TraceMessage.Debug("Offering ID not found for the given realm. RealmID:" + realmID);
                }

                ManagedCommon.Utils.Tracing.TraceMessage.Info("IsOfferingIDPresentInGrants Status:" + retVal.ToString());
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                // Unlike doesCoreOrPayrollGrantExists, a server error here means the offering is
                // treated as not present.
                retVal = false;
                ManagedCommon.Utils.Tracing.TraceMessage.Error(string.Format("Unable to fetch grantds for the given Realm : {0}. ErrorStatus : {1}",
                    realmID, dratetiaEx.StatusDescription));
            }
            catch (Exception exp)
            {
                retVal = false;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error occured while fetching the user status in Realm " + exp.Message);
                throw exp;
            }
            return retVal;
        }
      /// <summary>
        /// This API is used to check if the currently logged-in user is the user of the particular realm.
        /// </summary>
        /// <param name="realmID">Input Realm ID</param>
        /// <param name="emailId">Logged In user email Id.</param>
        /// <param name="existingPersonaId">if user is part of Realm,Persona Id needs to be returned.</param>
        /// <returns>Returns true if the currently logged-in user is the user of the particular realm.</returns>
        public bool IsEmailPartOfRealm(string realmID, string emailId, out string existingPersonaId) 
        {
            bool result = false;
            existingPersonaId = "";
           
            try
            {
                if (m_ixroRel != null)
                {
                    ProxyToQB.TrackLoginSync("IDLMHandler::GetPersonas: DRATETIAIntegrator::IsEmailPartOfRealm triggered for RealmId=" + realmID + " and Email Id=" + emailId);
                    // Personas come from the IDLMFactory instance, not m_ixroRel. m_ixroRel
                    // is only checked to confirm a session was set up.
                    IxroRel.PersonaList personaInfo = IDLMFactory.getInstance().GetPersonas(realmID, null);
                    if (personaInfo != null)
                    {
                        List<Persona> personalist = new List<Persona>(personaInfo.persona);
                        foreach (Persona persona in personalist)
                        {
                            // Addresses are compared after lowercasing. A persona with no email
                            // throws, and that is rethrown as a general exception.
                            if (persona.email.address.ToLower().Equals(emailId.ToLower()))
                            {
                                existingPersonaId = persona.personaId;
                                result = true;
                                TraceMessage.Info("Email is part of the realm.");
                                break;
                            }
                        }
                    }
                }
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                TraceMessage.Error(string.Format("Unable to fetch personas for the given Realm : {0}. ErrorStatus : {1}", realmID, dratetiaEx.StatusDescription));
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error occured while checking is email matches any of the personas in Realm " + ex.Message);
                throw ex;
            }
            return result;
        }
        
        /// <summary>
        /// This API is used to check if the currently logged-in user is the user of the particular realm
        /// Status varies based on PersonaType as described below :
        ///     USER - A valid user who is part of a realm.
        ///     PROVISIONAL - A provisional user (has an email-id but has not redeemed the invite). 
        ///     GUEST - A guest user
        /// </summary>
        /// <param name="realmID">Input Realm ID</param>
        /// <param name="personaId"></param>
        /// <returns>Returns true if the currently logged-in user is the user of the particular realm</returns>
        public bool GetPersonaType(string realmId, string personaId, out string personaType)
        {
            bool retVal = false;
            string pType = "";
            try
            {
                if (m_ixroRel != null)
                {
                    ProxyToQB.TrackLoginSync("IDLMHandler::GetPersonas: DRATETIAIntegrator::GetPersonaType triggered for RealmId=" + realmId + " and Persona Id=" + personaId);
                    IxroRel.PersonaList personainfo = IDLMFactory.getInstance().GetPersonas(realmId, null);
                    if (personainfo != null)
                    {
                        List<Persona> personalist = new List<Persona>(personainfo.persona);
                        foreach (Persona persona in personalist)
                        {
                            // Persona ids are matched exactly here, but ignoring case in
                            // GetPersonaOfferingRoleList.
                            if (string.Equals(persona.personaId, personaId))
                            {
                                pType = persona.personaType;
                                // Only USER and PROVISIONAL personas count as part of the realm;
                                // GUEST and any other type return false.
                                if ((pType.Equals("USER")) || (pType.Equals("PROVISIONAL")))
                                {
                                    retVal = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                retVal = false;
                ManagedCommon.Utils.Tracing.TraceMessage.Error(string.Format("Unable to fetch personas for the given Realm : {0}. ErrorStatus : {1}",
                    realmId, dratetiaEx.StatusDescription));
            }
            catch (Exception exp)
            {
                retVal = false;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error occured while fetching the persona status in Realm " + exp.Message);
                throw exp;
            }
           
            // personaType receives the real type even when false is returned. "ERROR" is used only
            // in the log line below.
            personaType = pType;
            if(!retVal)
            {
                pType = "ERROR";
            }
            ManagedCommon.Utils.Tracing.TraceMessage.Info("User persona  status in realm is : " + pType);
            return retVal;
        }

        /// <summary>
        /// This function will call the wrapper to fetch the list of offering roles with DRATETIA compliant roletype as offering for the given persona
        /// </summary>
        /// <param name="realmId"></param>
        /// <param name="personaId"></param>
        /// <param name="offeringRoleList"></param>
        /// <returns>True if the persona was found in the realm</returns>
        public bool GetPersonaOfferingRoleList(string realmId, string personaId, out List<string> offeringRoleList)
        {
            bool retVal = false;
            offeringRoleList = new List<string>();
           
            try
            {

                if (m_ixroRel != null)
                {
                    ProxyToQB.TrackLoginSync("IDLMHandler::GetPersonas: DRATETIAIntegrator::GetPersonaOfferingRoleList triggered for RealmId=" + realmId + " and Persona Id=" + personaId);
                    IxroRel.PersonaList personainfo = IDLMFactory.getInstance().GetPersonas(realmId, null);
                    if (personainfo != null)
                    {
                        List<Persona> personalist = new List<Persona>(personainfo.persona);
                        foreach (Persona persona in personalist)
                        {
                            // There is no break, so the last matching persona's roles are added
                            // after any earlier ones.
                            if (personaId.Equals(persona.personaId, StringComparison.InvariantCultureIgnoreCase))
                            {
                                foreach (Role role in persona.role)
                                {
                                    if (role.roleType.Equals("OFFERING", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                       offeringRoleList.Add(role.name);
                                    }
                                }
                                retVal = true;
                            }
                        }
                    }
                }
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                retVal = false;
                ManagedCommon.Utils.Tracing.TraceMessage.Error(string.Format("Unable to fetch personas for the given Realm : {0}. ErrorStatus : {1}",
                    realmId, dratetiaEx.StatusDescription));
            }
            catch (Exception exp)
            {
                retVal = false;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error occured while fetching the offering role list of the persona " + exp.Message);
                throw exp;
            }

            return retVal;
        }

         /// <summary>
        /// This functions will update the grants for the QBDT offering id has some grants are missing in the company file
        /// </summary>
        /// <param name="realmID"></param>
        /// <returns></returns>
        public bool UpdateGrantDetailsForOffering(string realmID, string offeringID)
        {
            bool retVal = false;
            try
            {
                // All five conditions must hold, including local admin and server admin of the
                // realm. Otherwise the method returns false without contacting the grant service.
                if (!string.IsNullOrEmpty(realmID) &&
                    !string.IsNullOrEmpty(offeringID) &&
                    m_ecoNedWrapper.IsAdminUser() &&
                    this.IsUserAdminOfRealm(realmID) &&
                    m_ixroRel != null)
                {
                    GrantListForGrant grantlist = m_ixroRel.LookUpGrant(QBDT_OFFERING_ID, realmID);
                    if (grantlist != null)
                    {
                        if (grantlist.grant != null)
                        {
                            List<Grant> grantList = new List<Grant>(grantlist.grant);
                            foreach (Grant gInfo in grantList)
                            {
                                if (gInfo.offeringId.ToLower() == offeringID.ToLower())
                                {
                                    // Check if our stored grant ID matches this grantId
                                    string qbdtGrantName = DRATETIAGrantProvider.QBDTGrantId.ToString();
                                    // Grant details are updated only for the grant whose id is
                                    // already stored in the company file. On a mismatch the loop
                                    // stops and false is returned without any server update.
                                    if (m_ecoNedWrapper == null ||
                                        m_ecoNedWrapper.GetGrantIdIfExist(qbdtGrantName) != gInfo.grantId)
                                    {
                                        // The grants do not match, we cannot proceed with the 
                                        // update grant call.
                                        break;
                                    }

                                    gInfo.releaseNumber = m_ecoNedWrapper.GetRelease();
                                    gInfo.versionNumber = m_ecoNedWrapper.GetVersionYear();
                                    gInfo.flavor = m_ecoNedWrapper.GetQBFlavor();
                                    gInfo.licenseNumber = m_ecoNedWrapper.GetLicenseNumber().Replace("-","");
                                    // This relies on the server returning entitlementInfo with at
                                    // least two entries, EOC at index 0 and license number at
                                    // index 1. A shorter array throws and the catch below returns
                                    // false.
                                    gInfo.entitlementInfo[0].value = m_ecoNedWrapper.GetEOC().Replace("-","");
                                    gInfo.entitlementInfo[1].value = m_ecoNedWrapper.GetLicenseNumber().Replace("-", "");

                                    // A non-null response is treated as failure. Only a null
                                    // return counts as a successful update.
                                    var retValue = m_ixroRel.UpdateGrantDetailsForOffering(gInfo);
                                    if (retValue != null)
                                    {
                                        break;
                                    }
                                    else
                                    {
                                        retVal = true;
                                        TrackUserSelection("UpdateGrantDetailsForOffering : Added missing info in Grant successfully");
                                        break;
                                    }
                                }
                            }

                            // Runs whether or not the update succeeded, so the offering ids tied
                            // to the realm are always recorded.
                            LogAssociatedGrantsWithRealm(grantList, realmID);
                        }
                    }
                }
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                TraceMessage.Error(string.Format("UpdateGrantDetailsForOffering : Unable to update grant for the realmid : {0}. ErrorStatus : {1}",
                    realmID, dratetiaEx.StatusDescription));
            }
            catch (Exception exp)
            {
                TraceMessage.Error(string.Format("UpdateGrantDetailsForOffering : Error occured while updating the grantid for the realmid : {0}, Message : {1}",
                                 realmID, exp.Message));
            }
            return retVal;
        }

        private void LogAssociatedGrantsWithRealm(List<Grant> grantList, string realmId)
        {
            if (grantList != null && grantList.Any())
            {
                // Grants without an offering id are left out of the comma-separated list, and
                // nothing is logged if none remain.
                string associatedOfferingIds = string.Join(",", grantList.Where(grant => !string.IsNullOrEmpty(grant.offeringId)).Select(grant => grant.offeringId));

                if (!string.IsNullOrEmpty(associatedOfferingIds))
                {
                    ProxyToQB.TrackLoginSync(string.Format("LogAssociatedGrantsWithRealm : RealmId={0}, AssociatedOfferingIds={1}", realmId, associatedOfferingIds));
                }
            }
        }
        /// <summary>
        /// This functions will update the client side database with the full grant details for the QBDT offering id 
        /// as the root cause for the grantid creation is missing.
        /// </summary>
        /// <param name="realmID"></param>
        /// <returns></returns>
        public void CreateGrantForQBDT(string realmID, out int wasGrantUpdatedOrcreated)
        {
            bool isQBDTOffId = false;
            wasGrantUpdatedOrcreated = 0;

            try
            {
                if (!string.IsNullOrEmpty(realmID) &&                    
                    this.IsUserMasterAdminOfRealm(realmID) &&                  
                    m_ixroRel != null)
                {
                    GrantList grantlist = m_ixroRel.LookUpGrants(QBDT_OFFERING_ID, realmID);
                    if (grantlist != null)
                    {
                        if (grantlist.grant != null)
                        {
                            List<GrantInfo> grantList = new List<GrantInfo>(grantlist.grant);
                            foreach (GrantInfo gInfo in grantList)
                            {
                                // Grants with no offering id are skipped. Only the first QBDT
                                // grant under either the new or the old offering id is considered,
                                // because of the break below.
                                if (!string.IsNullOrWhiteSpace(gInfo.offeringId))
                                {
                                    if (gInfo.offeringId.ToLower() == QBDT_OFFERING_ID.ToLower()
                                        || gInfo.offeringId.ToLower() == QBDT_OLD_OFFERING_ID.ToLower())
                                    {
                                        // Check if our stored grant ID matches this grantId
                                        isQBDTOffId = true;
                                        string qbdtGrantName = DRATETIAGrantProvider.QBDTGrantId.ToString();                                        

                                        if (m_ecoNedWrapper == null)
                                        {
                                            CreateDRATETIAIntegrator(false);
                                        }

                                        // The company file is corrected only when its stored QBDT
                                        // grant id differs from the server's. When they match,
                                        // nothing is written and the result stays 0.
                                        if (m_ecoNedWrapper != null &&
                                            m_ecoNedWrapper.GetGrantIdIfExist(qbdtGrantName) != gInfo.grantId)
                                        {
                                            // The grants do not match, store the grant ID
                                            // received from the server
                                            m_ecoNedWrapper.UpdateGrantIDinDB(qbdtGrantName, gInfo.grantId);
                                            m_ecoNedWrapper.UpdateLocalHashForGrant(DRATETIAGrantProvider.QBDTGrantId);

                                            // wasGrantUpdatedOrcreated: 0 means nothing changed, 1
                                            // means a new QBDT grant was created, 2 means the
                                            // stored grant id was replaced with the server's.
                                            wasGrantUpdatedOrcreated = 2;
                                            TrackUserSelection("Grant mismatch was detected, corrected the same.");
                                        }
                                        break;
                                    }
                                }
                            }

                        }
                    }

                    if (!isQBDTOffId)
                    {
                        string msgToTrackInLocalFile = "No QBDT grants found for the given realm:" + realmID;
                        TraceMessage.Info(msgToTrackInLocalFile);  
                        TrackUserSelection(msgToTrackInLocalFile);

                        // This flag makes CreateGrant ignore the stored QBDT grant id and skip
                        // payroll. It is cleared again only when a QBDT grant id is present
                        // afterwards, or when an exception is caught. After a failed creation it
                        // stays set for later calls on this singleton.
                        m_ignoreGrantStoredInDB = true;
                        // create new grants                      
                        if(m_ecoNedWrapper == null)
                        {
                            CreateDRATETIAIntegrator(false);
                        }
                        
                        if(m_ecoNedWrapper != null)
                        {                           
                            IRealm rm = m_ecoNedWrapper.ReadCompanyInfo();
                            string previousGrantId = m_ecoNedWrapper.GetGrantIdIfExist(DRATETIAGrantProvider.QBDTGrantId.ToString());
                            CreateGrant(rm);
                            string storedGrantId = m_ecoNedWrapper.GetGrantIdIfExist(DRATETIAGrantProvider.QBDTGrantId.ToString());

                            // Success is judged by the QBDT grant id stored in the company file
                            // being set to a new non-empty value by CreateGrant.
                            if(!string.IsNullOrEmpty(storedGrantId) && storedGrantId != previousGrantId)
                            {
                                wasGrantUpdatedOrcreated = 1;
                                m_ignoreGrantStoredInDB = false;
                            }
                            else
                            {
                                TrackUserSelection("Grant creation failure for the realmId " + realmID);
                            }
                        }
                    }

                }
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                m_ignoreGrantStoredInDB = false;
                TraceMessage.Error(string.Format("Unable to update grant for the realmid : {0}. ErrorStatus : {1}",
                    realmID, dratetiaEx.StatusDescription));
            }
            catch (Exception exp)
            {
                m_ignoreGrantStoredInDB = false;
                TraceMessage.Error("Error occured while updating the grantid for the realm "+realmID+" "+exp.Message);
            }
        }


        /// <summary>
        /// This API is used to get list of personas by calling DRATETIA GetPersonas API if the currently logged-in user is part of the particular realm.
        /// </summary>
        /// <param name="realmId">Input Realm ID</param>
        /// <param name="personas">All persona details of realm.</param>
        /// <returns></returns>
        public bool GetPersonasOfRealm(string realmId, out string personas)
        {
            bool retVal = false;
            personas = string.Empty;

            try
            {
                if (m_ixroRel != null)
                {
                    ProxyToQB.TrackLoginSync("IDLMHandler::GetPersonas: DRATETIAIntegrator::GetPersonasOfRealm triggered for RealmId=" + realmId);
                    IxroRel.PersonaList personainfo = IDLMFactory.getInstance().GetPersonas(realmId, null);
                    if (personainfo != null)
                    {
                        // The whole persona list is returned as JSON text. Empty means either no
                        // wrapper or no list from the server.
                        personas = Newtonsoft.Json.JsonConvert.SerializeObject(personainfo);
                        retVal = true;
                    }
                }
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                retVal = false;
                ManagedCommon.Utils.Tracing.TraceMessage.Error(string.Format("Unable to fetch personas for the given Realm : ErrorStatus : {0}",
                    dratetiaEx.StatusDescription));
            }
            catch (Exception exp)
            {
                retVal = false;
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Error occured while fetching personas for the given Realm" + exp.Message);
                throw exp;
            }

            return retVal;
        }

        /// <summary>
        /// This function checks if grant exists in DRATETIA for the given realm
        /// </summary>
        /// <param name="realmID"></param>
        /// <param name="offeringId"></param>
        /// <returns></returns>
        public bool checkifGrantExistsinDRATETIA(string realmID, string offeringId)
        {
            bool isOfferingIDPresent = false;
            try
            {
                if(!string.IsNullOrEmpty(realmID))
                {
                    // Every exception, including a missing wrapper, is logged and reported as "not
                    // present".
                    GrantList grantlist = m_ixroRel.LookUpGrants(offeringId, realmID);
                    if (grantlist != null)
                    {
                        if (grantlist.grant != null)
                        {
                            List<GrantInfo> grantList = new List<GrantInfo>(grantlist.grant);
                            foreach (GrantInfo gInfo in grantList)
                            {
                                if (gInfo.offeringId.ToLower() == offeringId.ToLower())
                                {
                                    isOfferingIDPresent = true;
                                    break;
                                }
                            }

                        }
                    }
                }              
            }
            catch(Exception ex)
            {
                TraceMessage.Error("checkifGrantExistsinDRATETIA: Error occured while checking if grant exists in DRATETIA " + ex.Message);
            }
            return isOfferingIDPresent;
        }

        /// <summary>
        /// This function creates a grant for the given offering after checking the admin access and the existing grants.
        /// This will return the response status as an enum type.
        /// </summary>
        /// <param name="realm"></param>
        /// <param name="authId"></param>
        /// <param name="offeringId"></param>
        /// <returns></returns>
        public OfferingGrantIDStatus CreateGrantforOffering(IRealm realm, string authId, string offeringId)
        {
            OfferingGrantIDStatus realmCreationStatus = OfferingGrantIDStatus.NONE;
            string finalRealmId = realm.realmId;
            try
            {
                // Validate the inputs
                if (string.IsNullOrEmpty(finalRealmId) ||
                    string.IsNullOrEmpty(authId))
                {
                    realmCreationStatus = OfferingGrantIDStatus.FAILURE;
                    return realmCreationStatus;
                }

                
                // Admin rights on the realm are checked on the server before any grant lookup or
                // creation.
                if (!IsUserAdminOfRealm(finalRealmId))
                {
                    realmCreationStatus = OfferingGrantIDStatus.ADMIN_ACCESS_NEEDED;
                    return realmCreationStatus;
                }
                // An existing grant for this offering is reported as ALREADY_EXISTS and no create
                // is attempted. If the lookup fails, checkifGrantExistsinDRATETIA returns false and
                // creation goes ahead.
                if (checkifGrantExistsinDRATETIA(realm.realmId, offeringId))
                {
                    realmCreationStatus = OfferingGrantIDStatus.ALREADY_EXISTS;
                    return realmCreationStatus;
                }
                IxroRel.Grant gs = new IxroRel.Grant();
                gs.realmId = realm.realmId;
                gs.versionNumber = string.IsNullOrEmpty(realm.VersionYear) ? string.Empty : realm.VersionYear;
                gs.releaseNumber = string.IsNullOrEmpty(realm.Release) ? string.Empty : realm.Release;
                gs.flavor = string.IsNullOrEmpty(realm.QBFlavor) ? string.Empty : realm.QBFlavor;
                gs.status = LICENSE_STATUS;
                gs.offeringId = offeringId;
                gs.grantType = GRANT_TYPE;
               
                // If CreateGrant returns an empty id, the method falls through and returns NONE
                // rather than FAILURE.
                if (!string.IsNullOrEmpty(m_ixroRel.CreateGrant(gs)))
                {
                    realmCreationStatus = OfferingGrantIDStatus.SUCCESS;
                    return realmCreationStatus;
                }
            }
            catch(IxroRel.IxroRelException dratetiaEx)
            {
                // Same mapping as GetUserOfferingRoleList. On 499 the status stays NONE.
                switch(dratetiaEx.StatusCode.ToString())
                {
                    case "499" : TraceMessage.Info("DRATETIAIntegratorClass.GetUserOfferingRoleList: User is not part of Realm");
                        break;
                    case "500" : realmCreationStatus = OfferingGrantIDStatus.TIMEOUT;
                        break;
                    case "503" : realmCreationStatus = OfferingGrantIDStatus.SERVER_UNAVAILABLE;                        
                        break;
                    default : realmCreationStatus = OfferingGrantIDStatus.FAILURE;
                        break;
                    }
                TraceMessage.Error("DRATETIAIntegratorClass.GetUserOfferingRoleList Error: IxroRelException" + dratetiaEx.StatusDescription);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("CreateGrantforOffering: Error occured while creating grant in DRATETIA "+ex.Message);
                realmCreationStatus = OfferingGrantIDStatus.FAILURE;
                return realmCreationStatus;
            }   
            // something has gone wrong
            return realmCreationStatus;
        }

        /// <summary>
        /// This will create a grant for the app for the realm it is associated with.
        /// If the realmId is empty, then this will create the grant and 
        /// return the realmId with this data
        /// </summary>
        /// <param name="realmId">Needed to contact DRATETIA. Should not be null</param>
        /// <param name="offeringId">DRATETIA global offering id.</param>
        /// <param name="versionNum">Version number.</param>
        /// <param name="relNum">Release number.</param>
        /// <param name="flavor">Flavor.</param>
        /// <param name="featureSetCode">Featureset code. Optional.</param>
        /// <param name="appId">Preferencly sha-256 Unix app path.</param>
        /// <param name="appName">Name of the app exe itself.</param>
        /// <returns></returns>
        public string CreateAppGrant(string realmId, 
            string offeringId, 
            string versionNum, 
            string relNum, 
            string flavor,
            string featureSetCode, 
            string appId, string appName)
        {            
            string res = string.Empty;
            try
            {
                // All failures are swallowed and an empty string is returned, so callers cannot
                // tell a server error from an empty result.
                res = m_ixroRel.CreateAppGrant(realmId,
                    offeringId, versionNum, relNum, flavor,
                    featureSetCode, appId, appName);
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty(ex.Message))
                {
                    TraceMessage.Error("Exception trying to CreateAppGrant: " + ex.Message);
                }
            }
            return res;
        }

        /// <summary>
        /// Fetch if the Auth Id passed has a QBO grant attached or not
        /// </summary>
        /// <param name="authId"></param>
        /// <returns></returns>
        public bool IsQBOGrantAttachedToAnyRealm(String authId)
        {
            if (String.IsNullOrEmpty(authId))
            {
                TraceMessage.Error("DRATETIAIntegrator::IsQBOGrantAttachedToAnyRealm Empty AuthId");
                return false;
            }

            try
            {
                //The Call to DRATETIA choses whether to talk with DRATETIA Cloud or Cert Server 
                //depending on the policy. Hence this method call is calling "GetInstance" 
                //and not the GetCloudInstance
                bool IsQboGrantAttached = IDLMFactory.getInstance().CheckForOfferingIdInRealms(authId);
                // getInstance picks the DRATETIA cloud or cert server from policy, so this follows the
                // same server choice as the other realm calls.
                TraceMessage.Info("DRATETIAIntegrator::IsQBOGrantAttachedToAnyRealm for Auth Is" + IsQboGrantAttached);
                return IsQboGrantAttached ;
            }
            catch (IxroRel.IxroRelException dratetiaEx)
            {
                TraceMessage.Error("DRATETIAIntegrator::IsQBOGrantAttachedToAnyRealm Error: IxroRelException" + dratetiaEx.StatusDescription + " and Status Code " + dratetiaEx.StatusCode.ToString());
             }
            catch (Exception ex)
            {
                TraceMessage.Error("DRATETIAIntegratorClass.GetUserOfferingRoleList Error: While fetching offering role list of the user " + ex.Message);
             }

            return false;
        }

        public void MMATransferHydrationCut(bool isMasterAdmin)
        {
            try
            {
                string iamUserId = ROAHelper.Utils.ProxyToQb.GetIAMUserId();
                string authID = string.Empty;

                if (!string.IsNullOrEmpty(iamUserId))
                {
                    // The auth id is looked up only when an IAM user id exists; otherwise an empty
                    // auth id is passed on.
                    authID = DRATETIAHelper.GetAuthID(iamUserId);
                }

                TokenAndUserInfoMngt userInfoInst = new TokenAndUserInfoMngt();
                userInfoInst.PerformAction(isMasterAdmin, authID, iamUserId);
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Error while hydration cut during MMA Transfer" + ex.Message);
            }
        }
    }
}
