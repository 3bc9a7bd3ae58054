/* Stand-in for the FeaturesBridge entry points of the identity parts (012, 021) and the facts engine helpers (009):
   the data folder and the login-sync log. */
#include "qbhost.h"

/* The program's data folder, ending with a separator (setting QBDataFolder). */
char *GetQBDataFolder(void)
{
    return qbhost_setting_or("QBDataFolder", "");
}

/* A login-sync tracking message, recorded. */
void TrackLoginSync(const char *code)
{
    qbhost_record("TrackLoginSync %s", code);
}
