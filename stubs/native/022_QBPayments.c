/* Stand-in for the native core's entry point that keeps a changed value (022_QBPayments' preferences and payments
   settings through ManagedCommon): the value is written to the settings file, as the host keeps a change. */
#include "qbhost.h"

void QBHost_Store(const char *key, const char *value) { qbhost_store(key, value); }
