// Stand-in for NAAUTHTOOLLib.AuthInfo (see AuthInfo.cs): the member typed with the embedded AIEmailSendMethod, for
// the assemblies that embed that enum (028).
namespace NAAUTHTOOLLib
{
    public partial class AuthInfo
    {
        public AIEmailSendMethod EmailSendMethod => (AIEmailSendMethod)ReadInt();
    }
}
