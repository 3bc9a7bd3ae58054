namespace QBPayments
{
    public static class Utils
    {
        /// <summary>The EMV card reader feature, on unless the remote configuration turns it off.</summary>
        public static bool IsEmvFeatureEnabled()
        {
            return KillSwitchHelper.IsFeatureEnabled("PAYMENTS_EMV", "EMVEnabled", true);
        }
    }
}
