using QBBizObjects.Utils.Payments;

namespace QBBizObjects.Managers
{
    /// <summary>
    /// The task model of one SPA migration call, filled by whoever starts the call.
    /// </summary>
    public class SPATaskModel : ISPATaskModel
    {
        public string URL { get; set; }
        public string AuthId { get; set; }
        public string IPNEmail { get; set; }
        public string IPPEmail { get; set; }
        public string CompanyEmail { get; set; }
        public int TimeOutPerCall { get; set; }

        public int GetTimeOutPerCall()
        {
            return TimeOutPerCall;
        }
    }
}
