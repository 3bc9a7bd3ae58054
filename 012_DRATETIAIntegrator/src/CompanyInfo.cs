/*
 * Plain data shapes that the company JSON from the profile object is deserialized into, then
 * copied into an IRealm and hashed by ECONEDWrapper. Each constructor sets strings to empty and
 * creates the nested address, phone and fax objects, so a field the JSON leaves out reads as an
 * empty string or an empty object rather than null.
 */
using System;

namespace DRATETIAIntegrator
{
    class CompanyPhone
    {
        public string FullNumber;
        public string CountryCode;
        public string AreaCode;
        public string Number;
        public string Extension;

        public CompanyPhone()
        {
            FullNumber = String.Empty;
            CountryCode = String.Empty;
            AreaCode = String.Empty;
            Number = String.Empty;
            Extension = String.Empty;
        }
    }

    class companyFax
    {
        public string FullNumber;
        public string CountryCode;
        public string AreaCode;
        public string Number;

        public companyFax()
        {
            FullNumber = String.Empty;
            CountryCode = String.Empty;
            AreaCode = String.Empty;
            Number = String.Empty;
        }
    }

    class CompanyInfo
    {
        public string RealmId;
        public string DisplayName;
        public string LegalName;
        public string CompanyType;
        public string Industry;
        public string TaxId;
        public string SSN;
        public IRLegalAddress Address;
        public IRCompanyAddress CompanyAddress;
        public CompanyPhone Phone;
        public companyFax Fax;
        public string Email;
        public string Website;

        public CompanyInfo()
        {
            RealmId = String.Empty;
            DisplayName = String.Empty;
            LegalName = String.Empty;
            CompanyType = String.Empty;
            Industry = String.Empty;
            TaxId = String.Empty;
            SSN = String.Empty;
            Email = String.Empty;
            Website = String.Empty;

            // ReadCompanyInfo and ComputeHashSignature dereference Address, CompanyAddress, Phone
            // and Fax without null checks, so these defaults must exist for JSON that omits those
            // objects.
            Address = new IRLegalAddress();
            CompanyAddress = new IRCompanyAddress();
            Phone = new CompanyPhone();
            Fax = new companyFax();
        }
    }
}
