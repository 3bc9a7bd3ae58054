/*
 * Grant hands grant lookups for a set of realms to a new GrantQuery on each call.
 */
using IDLMWrapper.Account;
using IxroRel;
using IxroRel.Properties;


namespace IDLMWrapper.Grant
{
    public class Grant : IGrant
    {
        public GrantListForGrant GetGrantList(string[] realmIds, string offeringIdFilter = null)
        {   
            return new GrantQuery().GetGrantList(realmIds, offeringIdFilter);
        } 
    }   
}
