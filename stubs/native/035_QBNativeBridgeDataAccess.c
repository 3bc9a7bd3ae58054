/* Stand-in for the native core's FeaturesBridge.DLL entry points that 035_QBNativeBridgeDataAccess calls: the funding,
   loan-eligibility and PPP-forgiveness JSON the host builds from the company file, and the company GUID. The JSON is
   the host's settings value (FactsForFundingSupport, LoanEligibilityDetails.<parameter>,
   PPPForgivenessFTEDetails.<parameter>); with none the call fails, as the host's does without data. */
#include <stdio.h>
#include <stdlib.h>
#include "qbhost.h"

static int details(const char *key, const unsigned short *parameter, unsigned short **ret)
{
    char name[1024];
    char *param = qbhost_bstr_utf8(parameter);
    char *value;
    snprintf(name, sizeof name, "%s.%s", key, param);
    free(param);
    value = qbhost_setting(name);
    if (value == NULL)
        return 0;
    *ret = qbhost_bstr(value);
    free(value);
    return 1;
}

int GetFactsForFundingSupport(unsigned short **ret)
{
    char *value = qbhost_setting("FactsForFundingSupport");
    if (value == NULL)
        return 0;
    *ret = qbhost_bstr(value);
    free(value);
    return 1;
}

unsigned char GetLoanEligibilityDetails(const unsigned short *parameter, unsigned short **ret)
{
    return (unsigned char)details("LoanEligibilityDetails", parameter, ret);
}

unsigned char GetPPPForgivenessFTEDetails(const unsigned short *parameter, unsigned short **ret)
{
    return (unsigned char)details("PPPForgivenessFTEDetails", parameter, ret);
}

/* The open company file's GUID, allocated here and released by DeleteString; NULL when no file is open. */
void GetCompanyGuid(char **companyGuid)
{
    *companyGuid = qbhost_setting("CompanyGuid");
}

int DeleteString(char *ptrString)
{
    free(ptrString);
    return 1;
}
