/*
 * Plain data holders for company realm details used by the identity lifecycle code, with one
 * constructor that maps a wire-level IxroRel.Realm into IRealm fields.
 */
namespace DRATETIAIntegrator
{
    public class IRCompanyAddress
    {

        public string AddressLine1;
        public string AddressLine2;
        public string AddressLine3;
        public string AddressLine4;
        public string Country;
    }
    public class IRLegalAddress
    {
        public string address1;
        public string address2;
        public string city;
        public string country;
        public string state;
        public string Zip;
    }

    /// <summary>
    /// All fields are public and optional; only the constructor taking a Realm fills them, and
    /// anything it does not map stays null.
    /// </summary>
    public class IRealm
    {
        public string companyDisplayName;
        public string companyRealmName;
        public string realmId;
        public string realmType;
        public string phoneNumber;
        public string faxNumber;
        public string email;
        public string VersionYear;
        public string Release;
        public string LicenseNumber;
        public string Ein;
        public string SSN;
        public string website;
        public string EOC;
        public string NoOfUsers;
        public string ProductName;
        public IRLegalAddress LegalAddress;
        public IRCompanyAddress CompanyAddress;        
        public BankAccountList bankList;
        public string PhoneID;
        public string FaxID;
        public string LegalAddressID;
        public string CompanyAddressID;
        public string QBFlavor;
        public string QBDTGrantId;
        public string PayrollGrantId;

        public  class _taxIdentifier
        {
            public string taxIdentifierId;
            public string taxRegion;
            public string taxIdentifierType;
            public string taxIdentifierValue;
        }
        public _taxIdentifier[] taxIdentifier;


        public IRealm()
        {

        }

        /// <summary>
        /// Maps array entries by position: displayName[0] becomes the display name, phone[0] and
        /// phone[1] the phone and fax, address[0] the legal address and address[1] the company
        /// address. For example, a realm with one phone and one address fills the phone and legal
        /// address and leaves fax, FaxID and CompanyAddress null. A null rm leaves every field
        /// null.
        /// </summary>
        public IRealm(IxroRel.Realm rm)
        {
            if (rm == null)
                return;

            if (rm.displayName.Length >= 1)
                this.companyDisplayName=rm.displayName[0];
            this.companyRealmName=rm.realmName;
            this.realmId=rm.realmId;
            this.realmType=rm.realmType;
            if (rm.phone.Length >= 1)
            {
                this.phoneNumber=rm.phone[0].phoneNumber;
                this.PhoneID = rm.phone[0].id;
            }
            if (rm.phone.Length >= 2)
            {
                this.faxNumber=rm.phone[1].phoneNumber;
                this.FaxID = rm.phone[1].id;
            }
             this.email=rm.email.address;
            if (rm.address.Length >= 1)
            {
                if (this.LegalAddress == null)
                    this.LegalAddress = new IRLegalAddress();
                this.LegalAddress.address1=rm.address[0].address1;
                this.LegalAddress.address2=rm.address[0].address2;
                this.LegalAddress.city=rm.address[0].cityOrLocality;
                this.LegalAddress.state=rm.address[0].stateOrProvince;
                this.LegalAddress.country=rm.address[0].country;
                this.LegalAddress.Zip=rm.address[0].postalCode;
                this.LegalAddressID = rm.address[0].id;
            }
            // Only AddressLine1 to AddressLine3 and the country are copied into the company
            // address; AddressLine4 stays null.
            if (rm.address.Length >= 2)
            {
                if (this.CompanyAddress == null)
                    this.CompanyAddress = new IRCompanyAddress();
                this.CompanyAddress.AddressLine1 = rm.address[1].address1;
                this.CompanyAddress.AddressLine2 = rm.address[1].address2;
                this.CompanyAddress.AddressLine3 = rm.address[1].address3;
                this.CompanyAddress.Country=rm.address[1].country;
                this.CompanyAddressID = rm.address[1].id;
            }

        }

    }
}
