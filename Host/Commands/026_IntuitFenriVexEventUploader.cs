/*
 * Builds an event uploader context from the command's arguments, then prints the UID, the company
 * values read back from the current context, and a UTF-8 encrypt and decrypt round trip of the
 * given text. The context is built and initialized before anything reads it.
 */
using System;
using System.Text;
using Intuit.FenriVex.EventUploader;
using Intuit.FenriVex.EventUploader.Utils;

namespace Host.Commands
{
    internal static class EventUploaderCommands
    {
        [HostCommand("eventuploader", "eventuploader <persistence folder> <company guid> <realm id> <text>",
            "026 event uploader context: UID, company, encrypt / decrypt round trip")]
        private static int EventUploader(string[] args)
        {
            // The arguments are the persistence folder (0), company GUID (1), realm ID (2) and
            // text (3).
            new EventUploaderContext(null)
                .WithCFMetadataProvider(new CFMetadataProvider(args[1], args[2]))
                .WithEventMap(new EventMap())
                .WithFolderForPersistence(args[0])
                .Initialize();
            // The company values are read from the static CurrentContext, not from the instance
            // built above.
            var context = EventUploaderContext.CurrentContext;
            Console.WriteLine("UID: {0}", FactsEngineUid.Instance.GetUid());
            Console.WriteLine("Company GUID: {0}; realm: {1}", context.CFMetadataProvider.CompanyGUID, context.CFMetadataProvider.CompanyRealmID);
            var cryptUtil = new CryptUtil();
            // The encrypted bytes are printed as Base64. The same bytes are then decrypted and
            // decoded as UTF-8, so a working round trip prints args[3] again.
            byte[] encrypted = cryptUtil.EncryptData(Encoding.UTF8.GetBytes(args[3]));
            Console.WriteLine("Encrypted: {0}", Convert.ToBase64String(encrypted));
            Console.WriteLine("Decrypted: {0}", Encoding.UTF8.GetString(cryptUtil.DecryptData(encrypted)));
            return 0;
        }
    }
}
