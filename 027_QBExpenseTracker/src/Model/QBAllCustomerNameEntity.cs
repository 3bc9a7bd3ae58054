namespace QBExpenseTracker.Model
{
    /// <summary>
    /// One customer or job of the customer list. A job has a Sublevel above 0 and its parent's RecNum as ParentId;
    /// its CustomerFullName is the colon-separated path ("Acme:Job1").
    /// </summary>
    public class QBAllCustomerNameEntity
    {
        public string CustomerName { get; set; }
        public string CustomerFullName { get; set; }
        public string CustomerSalutation { get; set; }
        public string CustomerFirstName { get; set; }
        public string CustomerMiName { get; set; }
        public string CustomerLastName { get; set; }
        public string EmailId { get; set; }
        public int RecNum { get; set; }
        public int ParentId { get; set; }
        public int Sublevel { get; set; }
        public string PhoneNumber { get; set; }
    }
}
