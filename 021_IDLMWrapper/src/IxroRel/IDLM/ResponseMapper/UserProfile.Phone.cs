using IxroRel.IDLM.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;

namespace IxroRel.IDLM.ResponseMapper
{
    public partial class UserProfile
    {

        /// <summary>
        /// Copies each phone entry of contactInfo onto usr; leaves usr.phone untouched when the
        /// list is unhealthy or empty.
        /// </summary>
        private static void UpdatePhoneNumer(ref User usr,dynamic contactInfo)
        {
            if (!Helper.IsHealthy(contactInfo.phoneNumbers, "UserProfileToUser", "phoneNumbers") || contactInfo.phoneNumbers.Count == 0)
                return;

         
            // Array length always equals the source count, so every slot gets a Phone, even one
            // whose fields were all skipped.
            usr.phone= new Phone[contactInfo.phoneNumbers.Count];

            for (int i=0; i < contactInfo.phoneNumbers.Count;i++ )
            {
                Phone phone = new Phone();
                // Fields failing the health check stay unset rather than aborting the entry.
                if (Helper.IsHealthy(contactInfo.phoneNumbers[i].originalNumber, "UserProfileToUser", "phoneNumbers.originalNumber"))
                {
                    phone.phoneNumber = contactInfo.phoneNumbers[i].originalNumber;
                }

                if (Helper.IsHealthy(contactInfo.phoneNumbers[i].kind, "UserProfileToUser", "phoneNumbers.kind"))
                {
                    phone.type = contactInfo.phoneNumbers[i].kind;
                }
                usr.phone[i] = phone;
            }


        }
    }
}
