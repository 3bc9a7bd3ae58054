/* Stand-in for the native core's entry points that 022_QBPayments reaches: keeping a changed value (its preferences and
   payments settings through ManagedCommon: written to the settings file, as the host keeps a change) and the user's login
   state. */
#include "qbhost.h"

void QBHost_Store(const char *key, const char *value) { qbhost_store(key, value); }

/* The signed-in user's login state for the payments pages (setting QBUserLoginState, a number; 0 when not set). */
int GetQBUserLoginState(void) { return qbhost_int("QBUserLoginState", 0); }
