/* Stand-in for the native core's entry points that the insights widgets (001_HomePageInsights) call in
   FeaturesBridge.DLL beside the preferences of 028_QBBizObjects.c: the company's country version (setting QBLocale,
   0 US, 1 Canada) and the customized reports that a chart click opens (recorded). */
#include "qbhost.h"

int GetQBLocale(void) { return qbhost_int("QBLocale", 0); }

void LaunchCustomizedReport(int reportId, int reportType, int dateMacro, int recordNumber)
{
    qbhost_record("LaunchCustomizedReport %d %d %d %d", reportId, reportType, dateMacro, recordNumber);
}
