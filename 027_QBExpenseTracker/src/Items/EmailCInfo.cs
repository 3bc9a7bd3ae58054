namespace QBExpenseTracker.Items
{
    /// <summary>
    /// One transaction of a batch e-mail: the host attaches it, as AttachmentName, to its customer's e-mail.
    /// </summary>
    public class EmailCInfo : EmailBaseItem
    {
        public int DBRecordId { get; set; }
        public string TransactionType { get; set; }
        public string DocNumber { get; set; }
        public decimal Amount { get; set; }
        public string AttachmentName { get; set; }
    }
}
