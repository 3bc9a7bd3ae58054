/*
 * Declares one grant lookup over several realm IDs, filtered by offering ID.
 */
using IxroRel;
using IDLMWrapper.Utils;

namespace IDLMWrapper.Grant
{
    public interface IGrant
    {
        GrantListForGrant GetGrantList(string[] realmIds, string offeringIdFilter);
    }
}
