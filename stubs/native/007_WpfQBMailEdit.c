/* Stand-in for the native host's FeaturesBridge.DLL entry points that 007_WpfQBMailEdit calls: the feature flags of
   the mail editor, read from the host stand-in's settings (see qbhost.h). */
#include "qbhost.h"

unsigned char IsChooseFromMutipleCustomerContactEnble(void)
{
    return (unsigned char)qbhost_flag("IsChooseFromMutipleCustomerContactEnble", 0);
}

unsigned char IsEmailEnhancementUsabilityEnabled(void)
{
    return (unsigned char)qbhost_flag("IsEmailEnhancementUsabilityEnabled", 0);
}
