/*
 * Internal account type enumeration; its only member is None.
 */
namespace IDLMEnums.Utils
{
    enum AccountType
    {
        None
    }
}
