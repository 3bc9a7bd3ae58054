/*
 * Plain holder for the key and IV strings read from the preferences, which are passed on to
 * DataSecurity.
 */
namespace QBSearchIndexer
{
    public class SecurityDataDoc
    {
        public string key = string.Empty;
        public string IV = string.Empty;

        public SecurityDataDoc(string key, string IV)
        {
            this.key = key;
            this.IV = IV;
        }
    }
}
