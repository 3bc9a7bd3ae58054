/* Stand-in for the native core's entry points that 009_IntuitFenriVexFactsEngineHelpers calls (FeaturesBridge.DLL). */
#include "qbhost.h"

/* The program's data folder (setting QBDataFolder), where the facts engine keeps its files. Weak: other parts call
   the same entry point and may define it too. */
__attribute__((weak)) char *GetQBDataFolder(void)
{
    return qbhost_setting_or("QBDataFolder", "");
}
