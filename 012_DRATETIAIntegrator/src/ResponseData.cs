/*
 * Mutable result record shared by the role check handler and processor, holding one check's
 * inputs, decision and timing at a time.
 */
namespace DRATETIAIntegrator
{
    class ResponseData
    {
        public bool m_dratetiaStatus;

        public bool m_authZDecision;

        public double m_dratetiaTime;

        public double m_authZNativeTime;

        public string m_userID;

        public string m_authID;

        public string m_intuit_tid_dratetia;

        public string m_intuit_tid;

        public bool GetResponse()
        {
            return m_authZDecision;
        }

        /// <summary>
        /// Resets every field to false, zero or null; it runs before each check so no earlier
        /// result carries over.
        /// </summary>
        public void Initialize()
        {
            m_dratetiaStatus = false;
            m_authZDecision = false;
            m_dratetiaTime = 0;
            m_authZNativeTime = 0;
            m_userID = null;
            m_authID = null;
            m_intuit_tid_dratetia = null;
            m_intuit_tid = null;
        }
    }
}
