// Stand-in for the sign-in component's QBIdentityManager (SetUp.QIM): the identity of the user signed in to the
// host. Sign-in is not rebuilt: the signed-in user is the one the host's settings name (QIM.UserAuthID, stubs/native);
// with none, nobody is signed in and the ID is empty.
using QBHostStandIn;

namespace SetUp.QIM
{
    public sealed class QBIdentityManager
    {
        private static readonly QBIdentityManager s_instance = new QBIdentityManager();

        private QBIdentityManager()
        {
        }

        public static QBIdentityManager Instance => s_instance;

        public string GetUserAuthID()
        {
            return HostSettings.Value("QIM.UserAuthID") ?? string.Empty;
        }

        /// <summary>The signed-in user's sign-in name (setting IAMUserId); empty when nobody is signed in.</summary>
        public string GetCurrentIAMUser()
        {
            return HostSettings.Value("IAMUserId") ?? string.Empty;
        }
    }
}
