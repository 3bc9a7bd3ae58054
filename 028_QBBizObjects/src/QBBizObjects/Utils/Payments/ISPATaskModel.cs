namespace QBBizObjects.Utils.Payments
{
    /// <summary>
    /// One SPA migration call: the service URL, the company's auth ID, the e-mail addresses it is known by and the
    /// time one call may take.
    /// </summary>
    public interface ISPATaskModel
    {
        string URL { get; }
        string AuthId { get; }
        string IPNEmail { get; }
        string IPPEmail { get; }
        string CompanyEmail { get; }

        /// <summary>Milliseconds, as WebRequest.Timeout takes them.</summary>
        int GetTimeOutPerCall();
    }
}
