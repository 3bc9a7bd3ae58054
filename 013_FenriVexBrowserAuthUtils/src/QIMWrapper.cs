using SetUp.QIM;

namespace LeftNavigationPane.MyApplications.Model
{
    /// <summary>
    /// The signed-in user and the open company as the host's identity manager knows them.
    /// </summary>
    public static class QIMWrapper
    {
        public static string GetSignedInUserName()
        {
            return QBIdentityManager.Instance.GetCurrentIAMUser();
        }

        public static string GetRealmId()
        {
            return ROAHelper.Utils.ProxyToQb.GetRealmId();
        }
    }
}
