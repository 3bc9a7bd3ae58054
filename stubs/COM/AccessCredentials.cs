// Stand-in for the native core's COM server NAAUTHTOOLLib: the access credentials object (022's page bridge creates
// one and reads nothing from it) and the interface of a list of saved credentials, read by index (compiled into 022
// beside AuthInfo).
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
