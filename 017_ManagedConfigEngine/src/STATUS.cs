/*
 * Result codes, with SUCCESS as zero and the others numbered 1 through 3.
 */
namespace ManagedConfigEngine
{
    public enum STATUS
    {
        SUCCESS = 0,
        UNKNOWN_ERROR,
        INVALID_JSON_LOCATION,
        INVALID_JSON_DATA
    };
}
