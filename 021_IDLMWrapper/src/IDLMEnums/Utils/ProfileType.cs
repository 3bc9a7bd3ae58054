/*
 * Internal profile type enumeration whose single member is PERSON.
 */
namespace IDLMEnums.Utils
{
    internal enum ProfileType
    {
        PERSON
    }
}
