/*
 * Holds an access key and secret plus a consumer key and secret, each starting as an empty string.
 */
using System;


namespace DRATETIAIntegrator
{
    public class OAuthCredential
    {
        public string AccessKey;
        public string AccessKeySecret;
        public string ConsumerKey;
        public string ConsumerKeySecret;

        public OAuthCredential()
        {
            AccessKey = String.Empty;
            AccessKeySecret = String.Empty;
            ConsumerKey = String.Empty;
            ConsumerKeySecret = String.Empty;
        }
    }
}
