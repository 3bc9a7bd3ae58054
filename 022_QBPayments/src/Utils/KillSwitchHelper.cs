namespace QBPayments
{
    /// <summary>Features the remote configuration can turn off (true / false values of a group).</summary>
    public static class KillSwitchHelper
    {
        public static bool IsFeatureEnabled(string group, string key, bool defaultValue)
        {
            return ConfigHelper.GetDCEValue(group, key, defaultValue);
        }
    }
}
