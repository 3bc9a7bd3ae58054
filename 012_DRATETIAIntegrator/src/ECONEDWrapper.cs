/*
 * Reads company, installation, user and bank data from two desktop profile objects, which hand it
 * over as JSON strings, and converts it into the types the identity layer uses. Both objects are
 * created once in the constructor; if creation fails both are set to null, and every public method
 * then falls back to an empty or false result. Keyed preference values on the second object hold
 * the ids the service assigned (addresses, phone, fax, tax identifier, grants) and HMAC hashes of
 * company and grant data. Callers detect local changes by comparing a fresh hash with the stored
 * one, then store the new hash.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using System.Security.Cryptography;
using System.Text;
using DRATETIAIntegrator;

namespace ECONEDWrapper
{
    partial class ECONEDWrapper
    {
        /// <summary>
        /// The constructor and IsAdminUser null both profile objects together, so they are either
        /// both usable or both absent.
        /// </summary>
        private FenriVexInfoLib.ProfileInfo iPI;
        private FenriVexInfoLib.ProfileInfo2 iPI2;
        /// <summary>
        /// JavaScriptSerializer reused between calls; some methods create it only when missing,
        /// others replace it on every call.
        /// </summary>
        JavaScriptSerializer js;
        /// <summary>
        /// Filled by doRealmExist with the realm id it finds.
        /// </summary>
        string realmId;

        //Key and hash strings
        private const string LocalHashValue = "LocalHashValue";
        /// <summary>
        /// Preference keys for the stored company hash, the QBDT and payroll grant hashes, and a
        /// hash handed in by the caller; Key is the HMAC key used by both hash methods.
        /// </summary>
        private const string LocalGrantHashValue = "LocalGrantHashValue";
        private const string LocalPayrollGrantHashValue = "LocalPayrollGrantHashValue";
        private const string Key = "HASH_KEY_PLACEHOLDER";
        private const string DRATETIAHashValue = "DRATETIAHashValue";

        /// <summary>
        /// Last deserialized company and installation data, overwritten by each ReadCompanyInfo
        /// call.
        /// </summary>
        CompanyInfo compInfoObject;
        InstallInfo instInfo;
        BankAccountList bankList;

        public ECONEDWrapper()
        {
            // Any exception here is swallowed and both fields end up null, even when the first
            // object was already created, so the wrapper is used whole or not at all.
            try
            {
                // The interop types' coclasses carry these CLSIDs (FB359C2A-..., CBEF1FB5-...).
                iPI = new FenriVexInfoLib.ProfileInfo();

                iPI2 = new FenriVexInfoLib.ProfileInfo2();
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                iPI = null;
                iPI2 = null;
            }
            catch (System.Exception)
            {
                iPI = null;
                iPI2 = null;
            }
        }

        /// <summary>
        /// This method identifies whether the user is an admin
        /// </summary>
        ///         
        /// <HasSideEffects>No</HasSideEffects>
        /// 
        /// <Intent>
        /// A. Website Data Exchange
        /// </Intent>
        /// 
        /// <Behavior>
        /// A. This method reads user permission for FenriVex for Windows
        /// </Behavior>
        /// <returns>a bool: true is user is a admin, false otherwise</returns>
        public bool IsAdminUser()
        {
            bool adminPermission = false;

            // Any failure while reading the permission drops both profile objects, so every later
            // call on this instance returns its empty or false result.
            try
            {
                if (iPI2 == null)
                {
                    return false;
                }

                adminPermission = iPI2.UserPermission;
            }
            catch (System.InvalidCastException)
            {
                iPI = null;
                iPI2 = null;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                iPI = null;
                iPI2 = null;
            }
            catch (System.Exception)
            {
                iPI = null;
                iPI2 = null;
            }
            return adminPermission;
        }

        /// <summary>
        /// This method provides User Information for FenriVex for Windows
        /// </summary>
        /// 
        /// <HasSideEffects>No</HasSideEffects>
        /// 
        /// <Intent>
        /// A. Website Data Exchange
        /// </Intent>
        /// 
        /// <Behavior>
        /// A. This method reads user information for FenriVex for Windows
        /// </Behavior>
        /// 
        /// <returns>User information in DRATETIA User format</returns>
        public IxroRel.User ReadUserInfo()
        {
            // An empty User is returned when the profile object is missing, so callers always get
            // a non-null user, with email and name left unset in that case.
            IxroRel.User user = new IxroRel.User();
            if (iPI != null)
            {
                String userInfo = iPI.UserInfo;

                if (js == null)
                {
                    js = new JavaScriptSerializer();
                }
                // Email and names come from the deserialized JSON; a field the JSON lacks stays
                // the empty string set by the UserInfo constructor.
                UserInfo userData = js.Deserialize<UserInfo>(userInfo);

                user.email = new IxroRel.Email();
                user.email.address = userData.Email;
                user.fullName = new IxroRel.FullName[1];
                user.fullName[0] = new IxroRel.FullName();
                user.fullName[0].givenName = userData.FirstName;
                user.fullName[0].surName = userData.LastName;
            }

            return user;
        }

        /// <summary>
        /// This method provides License Number for FenriVex for Windows
        /// </summary>
        /// 
        /// <HasSideEffects>No</HasSideEffects>
        /// 
        /// <Intent>
        /// A. Website Data Exchange
        /// </Intent>
        /// 
        /// <Behavior>
        /// A. This method reads license number for FenriVex for Windows
        /// </Behavior>
        /// 
        /// <returns>License Number in string</returns>
        public string GetLicenseNumber()
        {
            string licenseNumber = string.Empty;
            if (iPI != null)
            {
                // Each install-info getter re-reads and re-deserializes the whole installation
                // JSON to return a single field.
                String instInfoAsjson = iPI.InstallationInfo;
                if (js == null)
                {
                    js = new JavaScriptSerializer();
                }
                licenseNumber = (js.Deserialize<InstallInfo>(instInfoAsjson)).LicenseNumber;
            }

            return licenseNumber;
        }

        /// <summary>
        /// This method provides EOC for FenriVex for Windows
        /// </summary>
        /// 
        /// <HasSideEffects>No</HasSideEffects>
        /// 
        /// <Intent>
        /// A. Website Data Exchange
        /// </Intent>
        /// 
        /// <Behavior>
        /// A. This method reads EOC for FenriVex for Windows
        /// </Behavior>
        /// 
        /// <returns>EOC in string</returns>
        public string GetEOC()
        {
            string eoc = string.Empty;
            if (iPI != null)
            {
                String instInfoAsjson = iPI.InstallationInfo;
                if (js == null)
                {
                    js = new JavaScriptSerializer();
                }
                eoc = (js.Deserialize<InstallInfo>(instInfoAsjson)).EOC;
            }

            return eoc;
        }

        /// <summary>
        /// This method provides Version Year for FenriVex for Windows
        /// </summary>
        /// 
        /// <HasSideEffects>No</HasSideEffects>
        /// 
        /// <Intent>
        /// A. Website Data Exchange
        /// </Intent>
        /// 
        /// <Behavior>
        /// A. This method reads version year for FenriVex for Windows
        /// </Behavior>
        /// 
        /// <returns>Version Year in string</returns>
        public string GetVersionYear()
        {
            string versionYear = string.Empty;
            if (iPI != null)
            {
                String instInfoAsjson = iPI.InstallationInfo;
                js = new JavaScriptSerializer();
                versionYear = (js.Deserialize<InstallInfo>(instInfoAsjson)).VersionYear;
            }

            return versionYear;
        }

        /// <summary>
        /// This method provides Release Information for FenriVex 
        /// </summary>
        /// 
        /// <HasSideEffects>No</HasSideEffects>
        /// 
        /// <Intent>
        /// A. Website Data Exchange
        /// </Intent>
        /// 
        /// <Behavior>
        /// A. This method reads release information for FenriVex
        /// </Behavior>
        /// 
        /// <returns>Release in string</returns>
        public string GetRelease()
        {
            string release = string.Empty;
            if (iPI != null)
            {
                String instInfoAsjson = iPI.InstallationInfo;
                js = new JavaScriptSerializer();
                release = (js.Deserialize<InstallInfo>(instInfoAsjson)).Release;
            }

            return release;
        }

        /// <summary>
        /// Provides QBFlavor type (Pro, Premier, Enterprise etc...) for FenriVex
        /// </summary>
        /// 
        /// <HasSideEffects>No</HasSideEffects>
        /// 
        /// <Intent>
        /// A. Website Data Exchange
        /// </Intent>
        /// 
        /// <Behavior>
        /// A. This method reads QBFlavor for FenriVex
        /// </Behavior>
        /// 
        /// <returns>QBFlavor in string</returns>
        public string GetQBFlavor()
        {
            string qbFlavor = string.Empty;
            if (iPI2 != null)
            {
                // Unlike the install-info getters, the flavor comes from a property of the second
                // profile object, not from JSON.
                qbFlavor = iPI2.QBFlavor;
            }

            return qbFlavor;
        }

        /// <summary>
        /// This method provides Realm information like Realm Name, Tax ID, Addresses, Phone numbers and Email Address.
        /// </summary>
        /// 
        /// <HasSideEffects>No</HasSideEffects>
        /// 
        /// <Intent>
        /// A. Website Data Exchange
        /// </Intent>
        /// 
        /// <Behavior>
        /// A. This method reads company information for FenriVex for Windows
        /// </Behavior>
        /// 
        /// <returns>IRealm object containing all the Realm Info</returns>
        public IRealm ReadCompanyInfo()
        {
            // The result is never null; when a profile object is missing or any step throws, the
            // realm is returned only partly filled and the exception is logged rather than raised.
            IRealm retRealm = new IRealm();
            ManagedCommon.Utils.ProxyToQb proxyToQbObj = new ManagedCommon.Utils.ProxyToQb();

            try
            {
                if (iPI != null && iPI2 != null)
                {
                    String compInfoAsjson = iPI.CompanyInfo;
                    String instInfoAsjson = iPI.InstallationInfo;
                    String bankInfoAsJson = iPI.BankAccountsInfo;
                    js = new JavaScriptSerializer();
                    compInfoObject = (js.Deserialize<CompanyInfo>(compInfoAsjson));
                    instInfo = (js.Deserialize<InstallInfo>(instInfoAsjson));

                    if (String.IsNullOrEmpty(compInfoObject.DisplayName))
                    {
                        //If company name is empty then set the company file name
                        retRealm.companyDisplayName = proxyToQbObj.GetCompanyFileNameOnly();
                    }
                    else
                    {
                        retRealm.companyDisplayName = compInfoObject.DisplayName;
                    }

                    retRealm.companyRealmName = compInfoObject.LegalName;

                    // The realm id falls back in two steps, first the company JSON value and then
                    // the setup realm, with empty and "0" both treated as absent. Example: RealmId
                    // "0" and setup realm "123" give "123"; both absent give an empty string.
                    if (!String.IsNullOrEmpty(compInfoObject.RealmId) && compInfoObject.RealmId != "0")
                    {
                        retRealm.realmId = compInfoObject.RealmId;
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(iPI2.RealmUsedForSetup) && iPI2.RealmUsedForSetup != "0")
                        {
                            retRealm.realmId = iPI2.RealmUsedForSetup;
                        }
                        else
                        {
                            retRealm.realmId = String.Empty;
                        }
                    }

                    retRealm.realmType = compInfoObject.CompanyType;
                    retRealm.email = compInfoObject.Email;
                    // Phone, Fax, Address and CompanyAddress are dereferenced directly, which
                    // relies on the CompanyInfo constructor supplying them when the JSON omits
                    // them; address lines are trimmed, other fields copied as is.
                    retRealm.phoneNumber = compInfoObject.Phone.FullNumber;
                    retRealm.faxNumber = compInfoObject.Fax.FullNumber;

                    retRealm.LegalAddress = new IRLegalAddress();
                    retRealm.LegalAddress.address1 = compInfoObject.Address.address1 == null ? null : compInfoObject.Address.address1.Trim();
                    retRealm.LegalAddress.address2 = compInfoObject.Address.address2 == null ? null : compInfoObject.Address.address2.Trim();
                    retRealm.LegalAddress.city = compInfoObject.Address.city;
                    retRealm.LegalAddress.country = compInfoObject.Address.country;
                    retRealm.LegalAddress.state = compInfoObject.Address.state;
                    retRealm.LegalAddress.Zip = compInfoObject.Address.Zip;

                    retRealm.CompanyAddress = new IRCompanyAddress();
                    retRealm.CompanyAddress.AddressLine1 = compInfoObject.CompanyAddress.AddressLine1 == null ? null : compInfoObject.CompanyAddress.AddressLine1.Trim();
                    retRealm.CompanyAddress.AddressLine2 = compInfoObject.CompanyAddress.AddressLine2 == null ? null : compInfoObject.CompanyAddress.AddressLine2.Trim();
                    retRealm.CompanyAddress.AddressLine3 = compInfoObject.CompanyAddress.AddressLine3 == null ? null : compInfoObject.CompanyAddress.AddressLine3.Trim();
                    retRealm.CompanyAddress.AddressLine4 = compInfoObject.CompanyAddress.AddressLine4 == null ? null : compInfoObject.CompanyAddress.AddressLine4.Trim();
                    retRealm.CompanyAddress.Country = compInfoObject.CompanyAddress.Country;

                    retRealm.website = compInfoObject.Website;
                    retRealm.Ein = compInfoObject.TaxId;
                    retRealm.SSN = compInfoObject.SSN;

                    retRealm.LicenseNumber = instInfo.LicenseNumber;
                    retRealm.VersionYear = instInfo.VersionYear;
                    retRealm.Release = instInfo.Release;
                    retRealm.EOC = instInfo.EOC;

                    // A tax identifier entry exists only when the company has a tax id, always
                    // with region US and type EIN; its id comes from the "TaxIdentifierID"
                    // preference, the key UpdateRealmIDsIfRequired writes, and stays null until a
                    // non-empty, non-"0" value is stored.
                    if (!String.IsNullOrEmpty(compInfoObject.TaxId))
                    {
                        retRealm.taxIdentifier = new IRealm._taxIdentifier[1];
                        retRealm.taxIdentifier[0] = new IRealm._taxIdentifier();
                        retRealm.taxIdentifier[0].taxIdentifierValue = compInfoObject.TaxId;
                        retRealm.taxIdentifier[0].taxRegion = "US";
                        retRealm.taxIdentifier[0].taxIdentifierType = "EIN";
                        
                        string txId=null;
                        txId = iPI2["TaxIdentifierID"];
                        if (!String.IsNullOrEmpty(txId) && txId != "0")
                        {
                            retRealm.taxIdentifier[0].taxIdentifierId = txId;
                        }
                        else
                        {
                            retRealm.taxIdentifier[0].taxIdentifierId = null;
                        }
                    }

                    retRealm.ProductName = instInfo.ProductName;
                    retRealm.NoOfUsers = instInfo.NoOfUsers;

                    // Stored service ids are read back under the same key names
                    // UpdateRealmIDsIfRequired saves them with; an empty or "0" value leaves the
                    // field unset.
                    string aid = iPI2["LegalAddressID"];
                    if (!String.IsNullOrEmpty(aid) && aid != "0")
                    {
                        retRealm.LegalAddressID = aid;
                    }

                    string caid = iPI2["CompanyAddressID"];
                    if (!String.IsNullOrEmpty(caid) && caid != "0")
                    {
                        retRealm.CompanyAddressID = caid;
                    }

                    string pid = iPI2["PhoneID"];
                    if (!String.IsNullOrEmpty(pid) && pid != "0")
                    {
                        retRealm.PhoneID = pid;
                    }

                    string fid = iPI2["FaxID"];
                    if (!String.IsNullOrEmpty(fid) && fid != "0")
                    {
                        retRealm.FaxID = fid;
                    }

                    retRealm.QBFlavor = iPI2.QBFlavor;

                    //Update QBDT grandId - null value is [""]
                    String grantTypeKey = DRATETIAGrantProvider.QBDTGrantId.ToString();
                    // Grant ids are looked up under the enum member's name, and an empty or "0"
                    // value counts as no grant.
                    String grandIdVal = GetGrantIdIfExist(grantTypeKey);
                    if (!(String.IsNullOrEmpty(grandIdVal)) && grandIdVal != "0")
                     {
                         retRealm.QBDTGrantId = grandIdVal;
                     }

                    //Update Payroll grandId - null value is [""]
                    grantTypeKey = DRATETIAGrantProvider.PayrollGrantId.ToString();
                    String payRollGrantIdVal = GetGrantIdIfExist(grantTypeKey);
                    if (!(String.IsNullOrEmpty(payRollGrantIdVal)) && payRollGrantIdVal != "0")
                    {
                        retRealm.PayrollGrantId = payRollGrantIdVal;
                    }

                    // Bank accounts are copied element by element into the realm's existing bank
                    // list; a null list or array throws, lands in the catch below, and the realm
                    // filled so far is returned.
                    bankList = (js.Deserialize<BankAccountList>(bankInfoAsJson));
                    retRealm.bankList.BankAccounts = new BankAccount[bankList.BankAccounts.Length];
                    for (int i = 0; i < bankList.BankAccounts.Length; i++)
                    {
                        retRealm.bankList.BankAccounts[i] = bankList.BankAccounts[i];
                    }
                }
            }
            catch (Exception e)
            {
                ManagedCommon.Utils.Tracing.TraceMessage.Error("Exception in ReadCompanyInfo: " + e.Message.ToString() + ", StackTrace: " + e.StackTrace);
            }
            return retRealm;
        }

        /// <summary>
        /// This method reads Grant ID for provided Key from db if it exists
        /// </summary>
        /// 
        /// <HasSideEffects>No</HasSideEffects>
        /// 
        /// <Intent>
        /// A. Website Data Exchange
        /// </Intent>
        /// 
        /// <returns>Grant ID for provided Key if it exists</returns>
        public string GetGrantIdIfExist(String grantTypeKey)
        {
            // Returns the empty string when the profile object is missing; otherwise whatever the
            // preference store holds for the key.
            string grantIdInDb = String.Empty;
            if (iPI2 != null)
            {
                grantIdInDb = iPI2[grantTypeKey];
            }

            return grantIdInDb;
        }


        /// <summary>
        /// This method updates provided Grant ID in db
        /// </summary>
        /// 
        /// <HasSideEffects>Yes</HasSideEffects>
        /// 
        /// <Intent>
        /// A. Website Data Exchange
        /// </Intent>
        /// 
        /// <Behavior>
        /// A. This method saves a non-empty Grant ID for the provided key
        /// </Behavior>

        public void UpdateGrantIDinDB(String grantTypeKey, String grantIdVal)
        {

            if (iPI2 != null)
            {
                // Null or empty ids are not written, so this method never clears a stored grant
                // id.
                if (!String.IsNullOrEmpty(grantIdVal))
                {
                    iPI2.set_SaveDBPrefsvalueforKey(grantTypeKey, grantIdVal);
                }
            }
        }

        public Boolean doRealmExist()
        {
            Boolean retVal = false;
            if (iPI2 != null)
            {
                // The realm id info is preferred and the setup realm is the fallback; any
                // non-empty value, "0" included, counts as an existing realm.
                realmId = iPI2.RealmIDInfo;
                if (String.IsNullOrEmpty(realmId))
                {
                    realmId = iPI2.RealmUsedForSetup;
                }

                if (!String.IsNullOrEmpty(realmId))
                {
                    retVal = true;
                }
            }

            return retVal;

        }

        /// <summary>
        /// The realm id is not part of this message, so only edits to names, addresses, email,
        /// phone, fax or tax id change the hash.
        /// </summary>
        private String ComputeHashSignature()
        {
            if (js == null)
            {
                js = new JavaScriptSerializer();
            }
            CompanyInfo compInfo = js.Deserialize<CompanyInfo>(iPI.CompanyInfo);
            // Fields are joined with no separator, and null fields add nothing because string
            // concatenation treats null as empty.
            string messageString = compInfo.DisplayName +
                    compInfo.LegalName +
                    compInfo.Address.address1 +
                    compInfo.Address.address2 +
                    compInfo.Address.city +
                    compInfo.Address.state +
                    compInfo.Address.country +
                    compInfo.Address.Zip +
                    compInfo.Email +
                    compInfo.Phone.FullNumber +
                    compInfo.Fax.FullNumber +
                    compInfo.CompanyAddress.AddressLine1 +
                    compInfo.CompanyAddress.AddressLine2 +
                    compInfo.CompanyAddress.AddressLine3 +
                    compInfo.CompanyAddress.AddressLine4 +
                    compInfo.CompanyAddress.Country +
                    compInfo.TaxId;

            // HMAC-SHA1 yields a 20-byte digest that Base64 turns into a 28-character string; the
            // same message and key always give the same string, which is what the change checks
            // compare.
            HMACSHA1 hMa = new HMACSHA1();
            hMa.Key = Encoding.ASCII.GetBytes(Key);
            byte[] message = Encoding.ASCII.GetBytes(messageString);
            return Convert.ToBase64String(hMa.ComputeHash(message));
        }

        private String ComputeGrantHash(DRATETIAGrantProvider dratetiaGp)
        {
            if (js == null)
            {
                js = new JavaScriptSerializer();
            }
            CompanyInfo compInfo = js.Deserialize<CompanyInfo>(iPI.CompanyInfo);
            InstallInfo instInfo = js.Deserialize<InstallInfo>(iPI.InstallationInfo);
            string messageString = string.Empty;
            // The QBDT message is the realm id followed by license number, release, version year
            // and EOC; the payroll message is the realm id followed by the payroll subscription
            // number from ProxyToQb. Any other provider hashes an empty message.
            if (dratetiaGp == DRATETIAGrantProvider.QBDTGrantId)
            {
                messageString = string.Format("{0}{1}{2}{3}{4}", compInfo.RealmId, instInfo.LicenseNumber, instInfo.Release, instInfo.VersionYear, instInfo.EOC);
            }
            else if (dratetiaGp == DRATETIAGrantProvider.PayrollGrantId)
            {
                string serviceSubNo = new ManagedCommon.Utils.ProxyToQb().GetPayrollSubscriptionNum();
                messageString = string.Format("{0}{1}", compInfo.RealmId, serviceSubNo);
            }

            HMACSHA1 hMa = new HMACSHA1();
            hMa.Key = Encoding.ASCII.GetBytes(Key);
            byte[] message = Encoding.ASCII.GetBytes(messageString);
            return Convert.ToBase64String(hMa.ComputeHash(message));
        }

        public Boolean HasLocalCompanyHashChanged()
        {
            if (iPI2 == null)
            {
                return false;
            }

            Boolean hasChanged = false;
            // An empty or absent stored value never matches a fresh 28-character hash, so a
            // company with no stored hash reports a change.
            string localHashValue = iPI2[LocalHashValue];
            string currentHashValue = ComputeHashSignature();
            if (localHashValue != currentHashValue)
            {
                hasChanged = true;
            }
            return hasChanged;
        }

        public Boolean HasLocalGrantHashChanged(DRATETIAGrantProvider dratetiaGp)
        {
            if (iPI2 == null)
            {
                return false;
            }

            Boolean hasChanged = false;
            // Any provider other than QBDTGrantId uses the payroll hash key.
            string grantHashKey = dratetiaGp == DRATETIAGrantProvider.QBDTGrantId ? LocalGrantHashValue : LocalPayrollGrantHashValue;
            string localHashValue = iPI2[grantHashKey];
            string currentHashValue = ComputeGrantHash(dratetiaGp);
            if (localHashValue != currentHashValue)
            {
                hasChanged = true;
            }
            return hasChanged;
        }

        public void UpdateLocalHashForGrant(DRATETIAGrantProvider dratetiaGp)
        {
            if (iPI2 == null)
            {
                return;
            }

            // Storing the current hash makes the next HasLocalGrantHashChanged for this provider
            // return false until the hashed values change.
            string hashValue = ComputeGrantHash(dratetiaGp);
            string grantHashKey = dratetiaGp == DRATETIAGrantProvider.QBDTGrantId ? LocalGrantHashValue : LocalPayrollGrantHashValue;
            iPI2.set_SaveDBPrefsvalueforKey(grantHashKey, hashValue);
        }

        public void UpdatLocalHashForRealm()
        {
            if (iPI2 == null)
            {
                return;
            }

            // After this, HasLocalCompanyHashChanged returns false until a hashed company field
            // changes.
            string hashValue = ComputeHashSignature();
            iPI2.set_SaveDBPrefsvalueforKey(LocalHashValue, hashValue);
        }

        public string ReadDRATETIAHashFromDB()
        {
            if (iPI2 == null)
            {
                return String.Empty;
            }

            // This hash is stored exactly as passed to UpdateDRATETIAHashInDB; nothing in this
            // class computes it.
            return iPI2[DRATETIAHashValue];
        }

        public void UpdateDRATETIAHashInDB(string hashValue)
        {
            if (iPI2 == null)
            {
                return;
            }

            iPI2.set_SaveDBPrefsvalueforKey(DRATETIAHashValue, hashValue);
        }

        public void UpdateRealmIDsIfRequired(IDictionary<String, String> mapData, ref IRealm irm)
        {
            // Merges ids from a dictionary keyed like the one ConvertRealmToDictionary returns,
            // filling only fields of irm that are still empty, and saves each newly filled id to
            // preferences so ReadCompanyInfo finds it next time.
            if (mapData == null || iPI2 == null)
            {
                return;
            }

            //Realm ID
            String realmId = string.Empty;
            // The realm id is applied only when irm has none; unlike the other ids, an empty
            // mapped value is accepted and it is not saved to preferences.
            if (mapData.TryGetValue(IDLMConstants.REALMID, out realmId))
            {
                if (String.IsNullOrEmpty(irm.realmId))
                {
                    irm.realmId = realmId;
                }
            }

            //PhoneID
            String phoneId = string.Empty;
            if (mapData.TryGetValue(IDLMConstants.PHONE_ID, out phoneId))
            {
                if (!String.IsNullOrEmpty(phoneId) && String.IsNullOrEmpty(irm.PhoneID))
                {
                    irm.PhoneID = phoneId;
                    iPI2.set_SaveDBPrefsvalueforKey(IDLMConstants.PHONE_ID, phoneId);
                }
            }

            //Fax ID
            String faxId = string.Empty;
            if (mapData.TryGetValue(IDLMConstants.FAX_ID, out faxId))
            {
                if (!String.IsNullOrEmpty(faxId) && String.IsNullOrEmpty(irm.FaxID))
                {
                    irm.FaxID = faxId;
                    iPI2.set_SaveDBPrefsvalueforKey(IDLMConstants.FAX_ID, faxId);
                }
            }

            //Legal Address ID
            String legalAddId = string.Empty;
            if (mapData.TryGetValue(IDLMConstants.LEGAL_ADD_ID, out legalAddId))
            {

                if (!String.IsNullOrEmpty(legalAddId) && String.IsNullOrEmpty(irm.LegalAddressID))
                {
                    irm.LegalAddressID = legalAddId;
                    iPI2.set_SaveDBPrefsvalueforKey(IDLMConstants.LEGAL_ADD_ID, legalAddId);
                }
            }

            //Company Address ID
            String compAddId = string.Empty;
            if (mapData.TryGetValue(IDLMConstants.COMP_ADD_ID, out compAddId))
            {

                if (!String.IsNullOrEmpty(compAddId) && String.IsNullOrEmpty(irm.CompanyAddressID))
                {
                    irm.CompanyAddressID = compAddId;
                    iPI2.set_SaveDBPrefsvalueforKey(IDLMConstants.COMP_ADD_ID, compAddId);
                }
            }

            //taxIdentifierId
            String taxIdentifierId = string.Empty;
            if (mapData.TryGetValue(IDLMConstants.TAX_IDENTIFIER_ID, out taxIdentifierId))
            {

                // Requires irm.taxIdentifier to hold at least one entry whenever the dictionary
                // carries a tax identifier id; ReadCompanyInfo creates that entry only when the
                // company has a tax id.
                if (!String.IsNullOrEmpty(taxIdentifierId) && String.IsNullOrEmpty(irm.taxIdentifier[0].taxIdentifierId))
                {
                    irm.taxIdentifier[0].taxIdentifierId = taxIdentifierId;
                    iPI2.set_SaveDBPrefsvalueforKey("TaxIdentifierID", taxIdentifierId);
                }
            }
        }
    }
}
