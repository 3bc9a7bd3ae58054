/* Stand-in for the native core's FeaturesBridge.DLL entry point that 027_QBExpenseTracker calls: the company
   database's connection string, from the host's settings (qbhost.h); NULL when the host names none. */
#include "qbhost.h"

char *GetDBConnectionString(void)
{
    return qbhost_setting("DBConnectionString");
}
