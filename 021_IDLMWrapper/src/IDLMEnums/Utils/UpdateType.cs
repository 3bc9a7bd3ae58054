/*
 * Public enumeration telling apart two update kinds: ADD and UPDATE.
 */
namespace IDLMEnums.Utils
{
    public enum UpdateType
    {
        ADD, UPDATE
    }
}
