/* Stand-in for the native core's FeaturesBridge.DLL entry points that 016_QBProActiveView (maintenance alerts) calls:
   the alert configuration path and the online-backup state come from the host's settings (qbhost.h); tracking events
   and alert-count changes are recorded. */
#include "qbhost.h"

/* The alert configuration file (Base64 text); NULL when the host names none. */
char *GetAlertConfigPath(void)
{
    return qbhost_setting("AlertConfigPath");
}

/* Whether online backup (IDP) is on for the company file. */
int IsIDPEnabled(void)
{
    return qbhost_flag("IDPEnabled", 0);
}

/* The online backup's state, a BackupState value (-1: unknown). */
int GetBackupState(void)
{
    return qbhost_int("BackupState", -1);
}

void LogQbProActive_TrackEvent(const char *alertEventName)
{
    qbhost_record("LogQbProActive_TrackEvent %s", alertEventName);
}

void NotifyMaintenanceAlertsChanged(int alertsCount, int isThereAnyUrgentAlert)
{
    qbhost_record("NotifyMaintenanceAlertsChanged %d %d", alertsCount, isThereAnyUrgentAlert != 0);
}
