/* Stand-in for the advapi32 registry reads of the online backup (025): the machine's GUID. A key opens whatever its
   path; a value is the setting "<key path>\<value name>", e.g. SOFTWARE\Microsoft\Cryptography\MachineGuid=...
   (one hive: the root key is not looked at). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "qbhost.h"

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_MORE_DATA 234

int RegOpenKeyEx(void *root, const char *subKey, int options, int access, char **result)
{
    *result = strdup(subKey != NULL ? subKey : "");
    return 0;
}

int RegQueryValueEx(char *key, const char *name, int reserved, unsigned int *type, char *data, unsigned int *size)
{
    char path[1024];
    char *value;
    size_t n;
    snprintf(path, sizeof path, "%s\\%s", key, name != NULL ? name : "");
    value = qbhost_setting(path);
    if (value == NULL)
        return ERROR_FILE_NOT_FOUND;
    n = strlen(value) + 1;
    *type = 1; /* REG_SZ */
    if (data == NULL || n > *size)
    {
        *size = (unsigned int)n;
        free(value);
        return data == NULL ? 0 : ERROR_MORE_DATA;
    }
    memcpy(data, value, n);
    *size = (unsigned int)n;
    free(value);
    return 0;
}

int RegCloseKey(char *key)
{
    free(key);
    return 0;
}
