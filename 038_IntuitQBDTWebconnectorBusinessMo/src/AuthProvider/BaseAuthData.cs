/*
 * Carries identity environment text, which only this class or its subclasses can assign.
 */
namespace Intuit.QBDT.Webconnector.BusinessModel.Core.AuthProvider
{
    public class BaseAuthData
    {
        public string IdentityEnvironmentText { get; protected set; }
    }
}
