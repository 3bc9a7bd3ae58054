/*
 * Public enumeration naming two identity versions: Identity1_0 and Identity2_0.
 */
namespace IDLMEnums.Utils
{
    public enum IDLMEnabled
    {
        Identity1_0, Identity2_0
    }
}
