/*
 * Wraps a single AuthInfo object created per instance and exposes its fields through IAuthInfo9.
 * Every property shown reads or writes that held object, not members inherited from the AuthInfo
 * base class. Some properties are get-only, and ContentCode, LoginStatus, NGCorePassword, Ticket
 * and UserAuthID are set-only. No property adds validation or conversion, so values pass through
 * unchanged in both directions. Callers set the writable properties on the wrapper and read
 * results back from it.
 */
using NAAUTHTOOLLib;

namespace QBBizObjects.BizInterOps
{
    /// <summary>
    /// Derives from AuthInfo and also implements IAuthInfo9, but the members below route to the
    /// field, so the base object's own state stays untouched by them.
    /// </summary>
    public class NAuthBizLogic : AuthInfo, IAuthInfo9
    {
        /// <summary>
        /// The one backing object for every property in this class; each wrapper instance owns its
        /// own copy, so two wrappers share no state.
        /// </summary>
        AuthInfo authInfo = new AuthInfo();

        /// <summary>
        /// Read-only pass-through: without a setter, callers cannot change this value through the
        /// wrapper.
        /// </summary>
        public string ActualCompanyType { get { return authInfo.ActualCompanyType; } }
        public string AuthEnv { get { return authInfo.AuthEnv; } set { authInfo.AuthEnv = value; } }
        public string AuthID { get { return authInfo.AuthID; } set { authInfo.AuthID = value; } }
        public string CompanyFileGUID { get { return authInfo.CompanyFileGUID; } }
        public string CompanyID { get { return authInfo.CompanyID; } set { authInfo.CompanyID = value; } }
        public string CompanyName { get { return authInfo.CompanyName; } }
        public string CompanyRealmID { get { return authInfo.CompanyRealmID; } }
        public string CompanyType { get { return authInfo.CompanyType; } }
        public string ContactAddressLine1 { get { return authInfo.ContactAddressLine1; } }
        public string ContactAddressLine2 { get { return authInfo.ContactAddressLine2; } }
        public string ContactAddressLine3 { get { return authInfo.ContactAddressLine3; } }
        public string ContactAddressLine4 { get { return authInfo.ContactAddressLine4; } }
        /// <summary>
        /// Write-only: there is no getter, so a value set here can't be read back through this
        /// class.
        /// </summary>
        public string ContentCode { set { authInfo.ContentCode = value; } }
        public string EmailAddress { get { return authInfo.EmailAddress; } set { authInfo.EmailAddress = value; } }
        public AIEmailSendMethod EmailSendMethod { get { return authInfo.EmailSendMethod; } }
        public int EntitlementState { get { return authInfo.EntitlementState; } }
        public string FaxNumber { get { return authInfo.FaxNumber; } }
        public string FederalTaxID { get { return authInfo.FederalTaxID; } }
        public short FormsCustApplyStatus { get { return authInfo.FormsCustApplyStatus; } }
        public string GroupNumber { get { return authInfo.GroupNumber; } }
        public string IndustryName { get { return authInfo.IndustryName; } }
        /// <summary>
        /// Two spellings are exposed; InstallId and InstallID both read the same authInfo.InstallId
        /// value.
        /// </summary>
        public string InstallId { get { return authInfo.InstallId; } }
        public string InstallID { get { return authInfo.InstallId; } }
        public bool IsAdmin { get { return authInfo.IsAdmin; } }
        public string LegalAddress1 { get { return authInfo.LegalAddress1; } }
        public string LegalAddress2 { get { return authInfo.LegalAddress2; } }
        public string LegalCity { get { return authInfo.LegalCity; } }
        public string LegalCompanyName { get { return authInfo.LegalCompanyName; } }
        public string LegalCountry { get { return authInfo.LegalCountry; } }
        public string LegalState { get { return authInfo.LegalState; } }
        public string LegalZip { get { return authInfo.LegalZip; } }
        public string LicenseNumber { get { return authInfo.LicenseNumber; } }
        /// <summary>
        /// Write-only like ContentCode; the wrapper offers no getter for LoginStatus.
        /// </summary>
        public int LoginStatus { set { authInfo.LoginStatus = value; } }
        public string NGCoreCompanyID { get { return authInfo.NGCoreCompanyID; } set { authInfo.NGCoreCompanyID = value; } }
        /// <summary>
        /// Set-only, so the password is passed to the backing object but can't be read back through
        /// this wrapper.
        /// </summary>
        public string NGCorePassword { set { authInfo.NGCorePassword = value; } }
        public string PaymentURL { get { return authInfo.PaymentURL; } set { authInfo.PaymentURL = value; } }
        public string PaymentURLMsg { get { return authInfo.PaymentURLMsg; } set { authInfo.PaymentURLMsg = value; } }
        public string PhoneNumber { get { return authInfo.PhoneNumber; } }
        public string QBFlavor { get { return authInfo.QBFlavor; } }
        public short QBMajorVersion { get { return authInfo.QBMajorVersion; } }
        public int QBUserID { get { return authInfo.QBUserID; } }
        public short QBVersionRelease { get { return authInfo.QBVersionRelease; } }
        public string RegistrationNumber { get { return authInfo.RegistrationNumber; } }
        public string RootID { get { return authInfo.RootID; } set { authInfo.RootID = value; } }
        public string SerialNumber { get { return authInfo.SerialNumber; } }
        public string SiteDomainName { get { return authInfo.SiteDomainName; } set { authInfo.SiteDomainName = value; } }
        public string SiteEmail { get { return authInfo.SiteEmail; } set { authInfo.SiteEmail = value; } }
        public string SiteMerchantAccountFI { get { return authInfo.SiteMerchantAccountFI; } set { authInfo.SiteMerchantAccountFI = value; } }
        public string SitePIN { get { return authInfo.SitePIN; } set { authInfo.SitePIN = value; } }
        public string SiteUserID { get { return authInfo.SiteUserID; } set { authInfo.SiteUserID = value; } }
        public string SSNNumber { get { return authInfo.SSNNumber; } }
        /// <summary>
        /// Write-only; the value goes straight to the backing object.
        /// </summary>
        public string Ticket { set { authInfo.Ticket = value; } }
        public string UniqueID { get { return authInfo.UniqueID; } }
        /// <summary>
        /// Set-only pass-through to authInfo.UserAuthID.
        /// </summary>
        public string UserAuthID { set { authInfo.UserAuthID = value; } }
        public bool UserHasPermission { get { return authInfo.UserHasPermission; } }
        /// <summary>
        /// Read-write pass-through; reads return whatever the backing object currently holds.
        /// </summary>
        public string WebSiteAddress { get { return authInfo.WebSiteAddress; } set { authInfo.WebSiteAddress = value; } }
    }
}
