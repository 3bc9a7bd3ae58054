namespace QBPayments
{
    /// <summary>Service URLs: the service environment's own (host's environment values), else the remote configuration's.</summary>
    public static class URLHelper
    {
        public static string GetWebURL(string environmentKey, string dceGroup, string dceKey)
        {
            var environment = ManagedCommon.QBEnvironment.QBEnvironment.CreateQBEnvironment();
            string url = environment != null ? environment.ReadBaseURLForKey(environmentKey) : null;
            return string.IsNullOrEmpty(url) ? ConfigHelper.GetDCEValue(dceGroup, dceKey, string.Empty) : url;
        }
    }
}
