// Stand-in for the native core's COM server NAAUTHTOOLLib: the access credentials object and the list of saved
// credentials that the payments module's page scripts read (compiled into 022 beside AuthInfo). The host saves no
// credentials for the payments pages, so the stand-in has none: reading one fails, as an index out of the list does.
namespace NAAUTHTOOLLib
{
    public class AccessCredentials
    {
    }

    public interface CredentialsInfo
    {
        string this[int index] { get; }
    }
}
