using System.Collections.Generic;
using System.Linq;
using Bbpos.BBDevice.ClassicDesktop;

namespace QBPayments
{
    /// <summary>Where an EMV workflow is: the reader's last event and what it reported, and the states it went through.</summary>
    public class EmvState
    {
        private readonly List<EmvStatus> m_transitions = new List<EmvStatus>();
        private EmvStatus m_status;

        public EmvStatus Status
        {
            get { return m_status; }
            set
            {
                m_status = value;
                m_transitions.Add(value);
            }
        }

        public CheckCardMode CheckCardMode { get; set; }
        public string CheckCardResult { get; set; } = string.Empty;
        public TransactionResult transactionResult { get; set; }
        public Dictionary<string, string> DeviceInfo { get; set; }
        public string DisplayText { get; set; }
        public Error ErrorCode { get; set; }
        public SessionError SessionErrorCode { get; set; }
        public string ErrorDetails { get; set; }
        public EMVDeviceType EMVDeviceType { get; set; }

        /// <summary>The states in the order they were reached, e.g. UsbConnected->SessionInitialized->EmvError.</summary>
        public string GetStateTransition()
        {
            return string.Join("->", m_transitions.Select(status => status.ToString()));
        }
    }

    /// <summary>How the reader is connected, as its events reported it.</summary>
    public class EmvConnectionMode
    {
        public EmvConnectMode Mode { get; set; }
    }
}
