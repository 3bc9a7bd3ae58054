/*
 * Gives COM callers company data, mostly as JSON strings. Three getters pass a request to a
 * FeaturesBridge native export that fills a BSTR by reference, and they swap in the shared failure
 * JSON when the export returns false or throws. getCompanyFileInfoJSON and getCompanyDataForBOI
 * read fields from a new NAAUTHTOOLLib.AuthInfo COM object, and the BOI method adds the EIN and
 * realm ID from ProxyToQb and the user auth ID from QBIdentityManager. The company GUID comes back
 * as a native ANSI pointer that is copied and then released through DeleteString. Apart from the
 * constant error response, no state is shared between calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Web;
using Newtonsoft.Json;
using ManagedCommon.Utils.Tracing;
using ManagedCommon.Utils;
using SetUp.QIM;
using Microsoft.CSharp.RuntimeBinder;

namespace QBNativeBridge.DataAccess
{
    /// <summary>
    /// CompanyFileInfoReader read company specific info and return in JSON format
    /// </summary>
    [ComVisible(true)]
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public class CompanyFileInfoReader
    {
        /// <summary>
        /// Failure payload returned by the JSON getters: status "0" with message "Failed".
        /// getCompanyFileInfoJSON reports success with status "1" in its own result object.
        /// </summary>
        private static string DefaultErrorResponse = @"{""status"":""0"",""message"":""Failed""}";
        /// <summary>
        /// P/Invoke signatures for FeaturesBridge.DLL. GetLoanEligibilityDetails and
        /// GetPPPForgivenessFTEDetails marshal their bool result as one byte (I1).
        /// GetFactsForFundingSupport and DeleteString use the default four-byte BOOL marshalling.
        /// Any change here must still match the native exports exactly.
        /// </summary>
        internal class FEATURESBRIDGE
        {
            #region FeaturesBridge.dll wrappers
            //Gets the Facts For Funding Support
            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetFactsForFundingSupport")]
            public static extern bool GetFactsForFundingSupport([MarshalAs(UnmanagedType.BStr)] ref string retCustomerId);
            
            //Gets Loan Eligibility Details for given parameter
            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetLoanEligibilityDetails")]
            [return:MarshalAs(UnmanagedType.I1)]
            public static extern bool GetLoanEligibilityDetails([MarshalAs(UnmanagedType.BStr)]string parameter, [MarshalAs(UnmanagedType.BStr)]ref string retEligibilityDetails); 
            
            //Gets PPP Forgiveness FTE Details for given parameter
            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetPPPForgivenessFTEDetails")]
            [return:MarshalAs(UnmanagedType.I1)]
            public static extern bool GetPPPForgivenessFTEDetails([MarshalAs(UnmanagedType.BStr)] string parameter, [MarshalAs(UnmanagedType.BStr)] ref string retPPPForgivenessFTEDetail);
            
            // Get Company GUID
            [DllImport("FeaturesBridge.DLL", EntryPoint = "GetCompanyGuid", CallingConvention = CallingConvention.Cdecl)]
            public static extern void GetCompanyGuid(ref IntPtr companyGuid);

            // Delete String
            [DllImport("FeaturesBridge.DLL", EntryPoint = "DeleteString", CallingConvention = CallingConvention.Cdecl)]
            public static extern bool DeleteString(IntPtr ptrString);
            #endregion
        }

        public string getPPPForgivenessDataJSON(string parameter)
        {
            // The string goes to native code as a by-ref BSTR, so it starts as a valid empty
            // string that the export can replace.
            string data = "";
            TraceMessage.Info("Received request to get PPP Forgiveness FTE details");
            try
            {
                // When the export returns true, whatever text it wrote is returned as is, even if
                // that text is empty.
                bool dataRetrieved = FEATURESBRIDGE.GetPPPForgivenessFTEDetails(parameter, ref data);
                if (!dataRetrieved)
                {
                    // A false return discards any partial output and gives callers the standard
                    // failure JSON.
                    data = CompanyFileInfoReader.DefaultErrorResponse;
                }
            }
            catch (Exception ex)
            {
                // This also catches marshalling failures, such as a missing DLL or entry point, so
                // the caller still gets JSON and not an exception.
                TraceMessage.Error(String.Format("Exception occured in getPPPForgivenessDataJSON. Ex ={0}",ex.ToString()));
                data = CompanyFileInfoReader.DefaultErrorResponse;
            }
            return data;            
        }

        //---- Get Loan Eligibility Data as a JSON string ---------------------------
        public string getPaycheckProtectionDataJSON(string parameter)
        {
            string data = "";
            TraceMessage.Info("Received request to get loan eligibility details");
            try
            {
                // Same pattern as the PPP getter: the native result is returned on true and the
                // default error JSON on false.
                bool dataRetrieved = FEATURESBRIDGE.GetLoanEligibilityDetails(parameter, ref data);
                if (!dataRetrieved)
                {
                    data = CompanyFileInfoReader.DefaultErrorResponse;
                }
            }
            catch (Exception ex)
            {
                // The logged method name differs from the public one. Search logs for
                // getLoanEligiblityDetailsJSON.
                TraceMessage.Error(String.Format("Exception occured in getLoanEligiblityDetailsJSON. Ex ={0}",ex.ToString()));
                data = CompanyFileInfoReader.DefaultErrorResponse;
            }
            return data;
        }

        //---- Get Facts For Funding as a JSON string ---------------------------
        public string getFactsForFundingJSON()
        {
            string data = "";
            TraceMessage.Info("Received request to get facts for funding");
            try
            {
                // This export takes no input parameter. It only fills the by-ref string.
                bool dataRetrieved = FEATURESBRIDGE.GetFactsForFundingSupport(ref data);
                if (!dataRetrieved)
                {
                    data = CompanyFileInfoReader.DefaultErrorResponse;
                }
            }
            catch (Exception ex)
            {
                TraceMessage.Error(String.Format("Exception occured in getFactsForFundingJSON. Ex ={0}", ex.ToString()));
                data = CompanyFileInfoReader.DefaultErrorResponse;
            }
            return data;
        }
        //---- Get Company File Info---------------------------
        public string getCompanyFileInfoJSON()
        {
            string data = "{ }";
            TraceMessage.Info("Received request to get company info");

            // The nested objects are created before the try block so the property assignments
            // below can't hit null, and so the serialized JSON always includes the businessInfo,
            // address and result objects.
            CompanyInfo objCompanyInfo = new CompanyInfo();
            //To avoid the null reference exception.
            objCompanyInfo.businessInfo = new BusinessInfo();
            objCompanyInfo.businessInfo.BusinessAddress = new Address();
            objCompanyInfo.Result = new Result();

            try
            {
                NAAUTHTOOLLib.AuthInfo authInfo = new NAAUTHTOOLLib.AuthInfo();
                if (null != authInfo)
                {
                    TraceMessage.Info("Company info available");
                    objCompanyInfo.businessInfo.Name = authInfo.CompanyName;
                    objCompanyInfo.businessInfo.Phone = authInfo.PhoneNumber;

                    objCompanyInfo.businessInfo.BusinessAddress.Address1 = authInfo.LegalAddress1;
                    objCompanyInfo.businessInfo.BusinessAddress.Address2 = authInfo.LegalAddress2;
                    objCompanyInfo.businessInfo.BusinessAddress.City = authInfo.LegalCity;
                    objCompanyInfo.businessInfo.BusinessAddress.State = authInfo.LegalState;
                    objCompanyInfo.businessInfo.BusinessAddress.Zip = authInfo.LegalZip;
                    objCompanyInfo.businessInfo.BusinessAddress.Country = authInfo.LegalCountry;

                    objCompanyInfo.businessInfo.EMail = authInfo.EmailAddress;
                    objCompanyInfo.businessInfo.Fax = authInfo.FaxNumber;
                    objCompanyInfo.businessInfo.IndustryName = authInfo.IndustryName;
                    objCompanyInfo.businessInfo.IndustryCategory = authInfo.CompanyType;
                    objCompanyInfo.businessInfo.BusinessType = authInfo.ActualCompanyType;
                    // Status "1" and "Success" are set only on this path. In the else branch,
                    // Result is serialized with its default values.
                    objCompanyInfo.Result.Status = "1";
                    objCompanyInfo.Result.Message = "Success";
                }
                else
                {
                    TraceMessage.Error("Company Info is not available. AuntInfo returned NULL.");
                }
                // Serialization happens inside the try block, so a serializer failure also yields
                // DefaultErrorResponse.
                data = JsonConvert.SerializeObject(objCompanyInfo);
            }
            catch (Exception ex)
            {
                TraceMessage.Error(String.Format("Exception occured in getCompanyFileInfoJSON. Ex ={0}",ex.ToString()));
                data = CompanyFileInfoReader.DefaultErrorResponse;
            }
            return data;
        }

        //---- Get Company File EIN---------------------------
        public String getEIN()
        {
            string eIN = string.Empty;

            // There is no try/catch here, so any exception from ProxyToQb reaches the COM caller.
            eIN = new ProxyToQb().GetEIN();

            // Only whether an EIN exists is logged, never its value.
            TraceMessage.Info(string.Format("QB EIN found: {0}", !string.IsNullOrEmpty(eIN)));

            return eIN;
        }

        //---- Get QBCore RealmID---------------------------
        public String getQBCoreRealmID()
        {
            string realmID = string.Empty;

            // This method is also not guarded, so exceptions propagate to the caller.
            realmID = new ProxyToQb().GetDRATETIARealmId();

            TraceMessage.Info(string.Format("QB Core realm fetched RealmID={0}", realmID));

            return realmID;
        }

        //---- Is EIN Valid--------------------------
        public bool isValidEIN(String ein)
        {
            // Starts as true and stays true if the proxy throws, so a failed check reports the EIN
            // as valid.
            bool isValidEIN = true;
            try
            {
                isValidEIN = new ProxyToQb().IsValidEIN(ein);
                TraceMessage.Info(string.Format("EIN validated valid={0}", isValidEIN));
            }
            catch (Exception e)
            {
                TraceMessage.Error("CompanyFileInfoReader::isValidEIN some problem occured :" + e.Message);
            }

            return isValidEIN;
        }

        //---- Get Company GUID---------------------------
        public String getCompanyGUID()
        {
            string companyguid = string.Empty;

            try
            {
                // Starts at zero so that, if the native call leaves the pointer untouched, the
                // empty-string result is kept and nothing is freed.
                IntPtr pString = IntPtr.Zero;
                FEATURESBRIDGE.GetCompanyGuid(ref pString);
                if (pString != IntPtr.Zero)
                {
                    // The text is copied into a managed string before DeleteString runs, because
                    // the buffer is owned by the native library and can't be read after it is
                    // released. DeleteString's return value is ignored.
                    companyguid = Marshal.PtrToStringAnsi(pString);
                    FEATURESBRIDGE.DeleteString(pString);
                }
            }
            catch (Exception e)
            {
                // The log prefix names DTMAsyncBusinessLogic, not this class.
                TraceMessage.Error("DTMAsyncBusinessLogic::GetCompanyGUID some problem occured :" + e.Message);
            }

            return companyguid;
        }

        //----To Get BOI INfo---------------------------
        public String getCompanyDataForBOI()
        {
            // One proxy instance serves both the EIN lookup and the later realm ID lookup.
            ProxyToQb proxyToQb = new ProxyToQb();

            // A dynamic JObject lets plain member assignments below create JSON properties with
            // those exact names.
            dynamic companyInfo = new Newtonsoft.Json.Linq.JObject();
            try
            {
                NAAUTHTOOLLib.AuthInfo authInfo = new NAAUTHTOOLLib.AuthInfo();
                if (null != authInfo)
                {
                    companyInfo.name = authInfo.LegalCompanyName;
                    dynamic taxObj = new Newtonsoft.Json.Linq.JObject();
                    string ein = proxyToQb.GetEIN();

                    // SSN is used only when the EIN is blank and an SSN exists. For example, an
                    // empty EIN with a non-blank SSN gives type "SSN". An empty EIN with no SSN
                    // gives type "EIN" with a blank taxNumber.
                    if (string.IsNullOrWhiteSpace(ein) && !string.IsNullOrWhiteSpace(authInfo.SSNNumber))
                    {
                        taxObj.type = "SSN";
                        taxObj.taxNumber = authInfo.SSNNumber;
                    }
                    else
                    {
                        taxObj.type = "EIN";
                        taxObj.taxNumber = ein;
                    }

                    // Adds the tax object under the key "taxId". Adding a key that already exists
                    // would throw and fall into the catch block.
                    companyInfo.Add("taxId", taxObj);

                    dynamic addressObj = new Newtonsoft.Json.Linq.JObject();

                    addressObj.address1 = authInfo.LegalAddress1;
                    addressObj.address2 = authInfo.LegalAddress2;
                    addressObj.city = authInfo.LegalCity;
                    addressObj.state = authInfo.LegalState;
                    addressObj.postalCode = authInfo.LegalZip;
                    // An empty legal country is only logged. The empty value is still written into
                    // the address.
                    if(string.IsNullOrEmpty(authInfo.LegalCountry)) 
                    {
                        TraceMessage.Error("BOI::Legal Country is empty");
                    }
                    addressObj.country = authInfo.LegalCountry;

                    companyInfo.Add("address", addressObj);

                    // State and country are repeated in their own object, so consumers can read
                    // them without parsing the address.
                    dynamic countryStateObj = new Newtonsoft.Json.Linq.JObject();
                    countryStateObj.state = authInfo.LegalState;
                    countryStateObj.country = authInfo.LegalCountry;
                    companyInfo.Add("countryState", countryStateObj);
                }
                else
                {
                    TraceMessage.Error("BOI::CompanyData Information is not available. AuthInfo returned NULL.");
                }
            }
            catch (Exception exception)
            {
                TraceMessage.Error(String.Format("BOI::Exception occured in getBOIInformation. Ex ={0}", exception.ToString()));
                // Clears whatever was set before the failure, so the output never carries a
                // half-built company section.
                companyInfo.RemoveAll();
            }

            // A separate try block means realmId and userAuthId are still attempted after the
            // first block fails. If both blocks fail, the result is "{}".
            try
            {
                // Assigning these properties overwrites any existing values with the same names.
                companyInfo.realmId = proxyToQb.GetDRATETIARealmId();
                companyInfo.userAuthId = QBIdentityManager.Instance.GetUserAuthID();
            }
            catch(Exception exception)
            {
                TraceMessage.Error(String.Format("BOI::Exception Failed to getRealm and userAuthId. Ex ={0}", exception.ToString()));
            }

            // Formatting.None produces compact single-line JSON for the caller.
            return companyInfo.ToString(Formatting.None);
        }

    }
}
