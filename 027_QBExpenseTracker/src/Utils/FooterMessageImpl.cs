/*
 * Builds the footer text in the shared email model's display message from how emails are sent and
 * how many transactions were chosen. The constructor stores the send method and loads three
 * localized strings. Process leaves the message untouched for MAPI and shows the no-selection text
 * for zero transactions. Otherwise it joins the first part, an estimated send time and the second
 * part.
 */
using System.Diagnostics;
using QBExpenseTracker.Model;
using QBExpenseTracker.Resources;

namespace QBExpenseTracker.Utils
{
    class FooterMessageImpl : FooterMessageBase
    {
        public FooterMessageImpl(EMailSendMethod emailMethod) 
            : base()
        {
            EmailSendTechnique = emailMethod;
            LoadStringResource();
        }

        private void LoadStringResource()
        {
            var resourceManager = StringResources.ResourceManager;

            NoEmailSelected = resourceManager.GetString("NoEmailSelected");
            FooterMessageFirstPart = resourceManager.GetString("FooterMessageFirstPart");
            FooterMessageSecondPart = resourceManager.GetString("FooterMessageSecondPart");

            return;
        }

        private string NoEmailSelected { get; set; }
        private string FooterMessageFirstPart { get; set; }
        private string FooterMessageSecondPart { get; set; }
        private EMailSendMethod EmailSendTechnique { get; set; }
        
        /***  noting to do if we sending emails via MAPI ***/
        public override void Process(int nTransactions, double ntotalAttachmentSize)
        {
            if (EMailSendMethod.SEND_USING_MAPI != EmailSendTechnique)
            {
                if(0 == nTransactions)
                {
                    // Appending to an empty string keeps DisplayMessage non-null even if the
                    // resource lookup returned null.
                    EmailCModelXml.Instance.DisplayMessage = string.Empty;
                    EmailCModelXml.Instance.DisplayMessage += NoEmailSelected;
                    return;
                }
                var msg = new WpfQBMailEdit.EmailMessage();
                if (null != msg)
                {
                    EmailCModelXml.Instance.DisplayMessage = string.Empty;

                    var message = FooterMessageFirstPart;

                    // The estimate comes from a new email message object, given the transaction
                    // count and total attachment size.
                    var strTime = msg.CalculateTimetoSendFiles(nTransactions, ntotalAttachmentSize);
                    message += strTime;
                    message += FooterMessageSecondPart;
                    EmailCModelXml.Instance.DisplayMessage = message;
                }
            }
        }
    }
}
