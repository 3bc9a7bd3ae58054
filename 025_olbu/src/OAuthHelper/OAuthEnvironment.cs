namespace OAuthHelper
{
    /// <summary>
    /// The online-backup service's environments; the record store's schema version is chosen by it
    /// (OLBUDebugProperties.OAuthEnvironment).
    /// </summary>
    public enum OAuthEnvironment
    {
        QuickBase_Prod,
        Think_Prod,
        RTB,
        QA
    }
}
