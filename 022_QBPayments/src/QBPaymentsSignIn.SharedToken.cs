using System;
using ROAHelper.Utils;

namespace QBPayments.Deprecated
{
    public partial class QBPaymentsSignIn
    {
        /// <summary>How long until the shared (company) payments session ends; zero when there is none.</summary>
        public TimeSpan GetSharedTokenExpiryTimeSpan()
        {
            try
            {
                return DRATETIAHelper.GetTimeUntilAutomaticSignOut(_drateTiaOptions).Result;
            }
            catch (Exception)
            {
                return TimeSpan.Zero;
            }
        }
    }
}
