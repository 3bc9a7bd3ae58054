namespace DRATETIAIntegrator
{
    /// <summary>
    /// Outcome of reading a user's offering roles in a realm (GetUserOfferingRoleList).
    /// </summary>
    public enum RealmUserExecutionStatus
    {
        SUCCESS,
        FAILURE,
        TIMEOUT,
        SERVER_UNAVAILABLE
    }

    /// <summary>
    /// Outcome of creating a grant for an offering (CreateGrantforOffering); NONE until a step decides it.
    /// </summary>
    public enum OfferingGrantIDStatus
    {
        NONE,
        SUCCESS,
        FAILURE,
        ADMIN_ACCESS_NEEDED,
        ALREADY_EXISTS,
        TIMEOUT,
        SERVER_UNAVAILABLE
    }
}
