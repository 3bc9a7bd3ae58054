/* Stand-in for the native core of the desktop program (the host): settings and records shared by its entry points. */
#include <ctype.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "qbhost.h"

static char *dup_str(const char *s)
{
    size_t n;
    char *d;
    if (s == NULL)
        return NULL;
    n = strlen(s);
    d = malloc(n + 1);
    memcpy(d, s, n + 1);
    return d;
}

char *qbhost_setting(const char *key)
{
    char env[256];
    const char *path;
    FILE *f;
    char line[8192];
    size_t klen = strlen(key);

    snprintf(env, sizeof env, "QBHOST_%s", key);
    if (getenv(env) != NULL)
        return dup_str(getenv(env));

    path = getenv("QBHOST_SETTINGS");
    f = fopen(path != NULL ? path : "qbhost.settings", "r");
    if (f == NULL)
        return NULL;
    while (fgets(line, sizeof line, f) != NULL)
    {
        size_t n = strlen(line);
        while (n > 0 && (line[n - 1] == '\n' || line[n - 1] == '\r'))
            line[--n] = '\0';
        if (strncmp(line, key, klen) == 0 && line[klen] == '=')
        {
            fclose(f);
            return dup_str(line + klen + 1);
        }
    }
    fclose(f);
    return NULL;
}

char *qbhost_setting_or(const char *key, const char *def)
{
    char *v = qbhost_setting(key);
    return v != NULL ? v : dup_str(def);
}

int qbhost_flag(const char *key, int def)
{
    char *v = qbhost_setting(key);
    int r = def;
    if (v != NULL)
    {
        r = strcmp(v, "1") == 0 || strcasecmp(v, "true") == 0 || strcasecmp(v, "yes") == 0;
        free(v);
    }
    return r;
}

int qbhost_int(const char *key, int def)
{
    char *v = qbhost_setting(key);
    char *end;
    long r = def;
    if (v != NULL)
    {
        r = strtol(v, &end, 10);
        if (end == v)
            r = def;
        free(v);
    }
    return (int)r;
}

void qbhost_record(const char *fmt, ...)
{
    const char *path = getenv("QBHOST_LOG");
    FILE *f = fopen(path != NULL ? path : "qbhost.log", "a");
    va_list ap;
    if (f == NULL)
        return;
    va_start(ap, fmt);
    vfprintf(f, fmt, ap);
    va_end(ap);
    fputc('\n', f);
    fclose(f);
}

/* Entry points of ManagedCommon's bridge to the host. */
char *QBHost_GetSetting(const char *key)
{
    return qbhost_setting(key);
}

void QBHost_Record(const char *line)
{
    qbhost_record("%s", line);
}
