namespace QBExpenseTracker.Utils
{
    /// <summary>
    /// Writes the batch e-mail window's footer for the e-mails about to be sent.
    /// </summary>
    abstract class FooterMessageBase
    {
        public abstract void Process(int nTransactions, double ntotalAttachmentSize);
    }
}
