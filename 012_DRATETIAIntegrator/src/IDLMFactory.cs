using IDLMIntegrator;
using IDLMWrapper;
using Utils = IDLMEnums.Utils;
using IDLMEnums;

namespace DRATETIAIntegrator
{
    public class IDLMFactory
    {
        private static IDLMHandler m_IDLMHandler = null;

        public static IxroRel.IxroRel m_ixroRel
        {
            get;
            set;
        }

        /// <summary>
        /// Returns one shared IDLMHandler only when external IDLM is enabled. Otherwise each call
        /// builds a new DRATETIAAdapter around the current m_ixroRel, which may still be null.
        /// </summary>
        public static IIdentityLifeCycleManagement getInstance()
        {
            Utils.IDLMEnabled idlmOn = global::IDLMWrapper.Utils.Utils.GetIDLMEnabled();
            if (idlmOn != Utils.IDLMEnabled.Identity1_0)
            {
                if (idlmOn == Utils.IDLMEnabled.Identity2_0)
                {
                    if (m_IDLMHandler == null)
                    {
                        m_IDLMHandler = new IDLMHandler();
                    }
                    return m_IDLMHandler;
                }
            }
            return new DRATETIAAdapter(m_ixroRel);
        }
    }
}
