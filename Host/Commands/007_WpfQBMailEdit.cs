/*
 * Runs the mail editor's non-visual helpers: e-mail address tokenizing with the multiple-contact
 * feature check, attachment icons and sizes, and the estimated sending time.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using WpfQBMailEdit;

namespace Host.Commands
{
    internal static class WpfQBMailEditCommands
    {
        [HostCommand("mail-tokens", "mail-tokens <primary> [cc] [alternate]", "007 e-mail address tokens: split, de-duplicated, active or not, joined back")]
        private static int MailTokens(string[] args)
        {
            // The feature check is called before the two flags are read, so the printed flags are
            // those in effect after it.
            MultipleCustomerContactHelper.CheckMutipleCustomerContactFeatureEnable();
            Console.WriteLine("choose from multiple contacts: {0}, e-mail enhancements: {1}",
                MultipleCustomerContactHelper.IsMutipleCustomerContactFeatureEnable(), MultipleCustomerContactHelper.IsEmailEnhancementFeatureEnable());
            var tokens = new ObservableCollection<TokenizerEmail>();
            // ElementAtOrDefault gives null for a missing cc or alternate argument, so a single
            // primary address list is enough.
            MultipleCustomerContactHelper.AddTokens(tokens, args.ElementAtOrDefault(0), args.ElementAtOrDefault(1), args.ElementAtOrDefault(2));
            foreach (TokenizerEmail token in tokens)
                Console.WriteLine("{0} {1}", token.IsActive ? "[x]" : "[ ]", token.Email);
            Console.WriteLine("to: " + MultipleCustomerContactHelper.FormStringFromTokens(tokens));
            return 0;
        }

        /// <summary>
        /// The attachment rows' non-WPF part: each file's shell icon (FSItemVM.DisplayIcon converts it to a WPF image)
        /// and its size added to the message, as the editor's browse does.
        /// </summary>
        [HostCommand("mail-attach", "mail-attach <file>...", "007 attachment rows: each file's icon and size, the message's total size and time to send")]
        private static int MailAttach(string[] args)
        {
            var msg = new EmailMessage();
            foreach (string path in args)
            {
                // Bytes divided by 1,048,576 give megabytes, so a 524,288-byte file counts as 0.5;
                // a missing file throws FileNotFoundException.
                double size = new FileInfo(path).Length / (1024.0 * 1024.0);
                var icon = IconExtractor.GetFileIcon(path);
                // Sizes add up on the one message, so its FileSize ends as the total of all the
                // files.
                msg.FileSize += size;
                Console.WriteLine("{0}  {1:0.###} MB  icon {2}x{3}  {4}", Path.GetFileName(path), size, icon.Width, icon.Height, path);
            }
            // The estimate is for a single e-mail carrying the total size.
            Console.WriteLine("FileSize {0:0.###} MB, time to send: {1}", msg.FileSize, msg.CalculateTimetoSendFiles(1, msg.FileSize));
            return 0;
        }

        [HostCommand("mail-sendtime", "mail-sendtime <e-mails> <total attachment MB>", "007 mail editor: time to send N e-mails with attachments of a size")]
        private static int MailSendTime(string[] args)
        {
            // The count is parsed with the current culture, while the size uses the invariant
            // culture, so its decimal separator is always '.'.
            Console.WriteLine(new EmailMessage().CalculateTimetoSendFiles(int.Parse(args[0]), double.Parse(args[1], CultureInfo.InvariantCulture)));
            return 0;
        }
    }
}
