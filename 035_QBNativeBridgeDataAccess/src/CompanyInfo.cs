namespace QBNativeBridge.DataAccess
{
    /// <summary>
    /// Company file info as CompanyFileInfoReader serializes it: the business and the result of reading it.
    /// </summary>
    public class CompanyInfo
    {
        public BusinessInfo businessInfo { get; set; }
        public Result Result { get; set; }
    }

    public class BusinessInfo
    {
        public string Name { get; set; }
        public string Phone { get; set; }
        public Address BusinessAddress { get; set; }
        public string EMail { get; set; }
        public string Fax { get; set; }
        public string IndustryName { get; set; }
        public string IndustryCategory { get; set; }
        public string BusinessType { get; set; }
    }

    public class Address
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string Country { get; set; }
    }

    /// <summary>Status "1" / Message "Success" when the company data was read.</summary>
    public class Result
    {
        public string Status { get; set; }
        public string Message { get; set; }
    }
}
