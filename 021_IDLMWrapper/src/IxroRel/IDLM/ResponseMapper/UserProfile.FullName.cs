/*
 * Copies the name parts of a dynamic person record into a one-entry FullName array on a User,
 * keeping each part only when Helper.IsHealthy accepts it.
 */
using IxroRel.IDLM.Utils;
using ManagedCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using static IxroRel.IDLM.Utils.Helper;

namespace IxroRel.IDLM.ResponseMapper
{
    public partial class UserProfile
    {
        private static void UpdateFullName(ref User usr, dynamic personInfo)
        {
            // When the name object fails the check, the method returns early and leaves
            // usr.fullName as it was.
            if (!Helper.IsHealthy(personInfo.name, "UserProfileToUser", "PersonInfo.Name"))
                return;
            FullName name = new FullName();
            if (Helper.IsHealthy(personInfo.name.givenName, "UserProfileToUser", "PersonInfo.Name.GivenName"))
            {
                name.givenName = personInfo.name.givenName;
            }
            if (Helper.IsHealthy(personInfo.name.middleName, "UserProfileToUser", "personInfo.name.middleName"))
            {
                name.middleName = personInfo.name.middleName;
            }
            if (Helper.IsHealthy(personInfo.name.prefix, "UserProfileToUser", "PersonInfo.name.prefix"))
            {
                // Source and target field names differ here: prefix is stored as salutation, and
                // familyName below is stored as surName.
                name.salutation = personInfo.name.prefix;
            }
            if (Helper.IsHealthy(personInfo.name.familyName, "UserProfileToUser", "PersonInfo.name.familyName"))
            {
                name.surName = personInfo.name.familyName;
            }
            if (Helper.IsHealthy(personInfo.name.suffix, "UserProfileToUser", "PersonInfo.name.suffix"))
            {
                name.suffix = personInfo.name.suffix;
            }
            // Any existing fullName array is replaced, even when every part above was rejected and
            // name has none of them set.
            usr.fullName = new FullName[] { name };
        }
    }
}
