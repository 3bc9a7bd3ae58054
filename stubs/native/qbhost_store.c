/* Stand-in for the native core (the host): the changes it keeps (preferences, company values) and the BSTR strings
   its COM-style entry points exchange. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "qbhost.h"

void qbhost_store(const char *key, const char *value)
{
    const char *path = getenv("QBHOST_SETTINGS");
    FILE *f;
    char line[8192];
    char *out = NULL;
    size_t len = 0, klen = strlen(key);
    FILE *mem = open_memstream(&out, &len);

    if (path == NULL)
        path = "qbhost.settings";
    f = fopen(path, "r");
    if (f != NULL)
    {
        while (fgets(line, sizeof line, f) != NULL)
            if (!(strncmp(line, key, klen) == 0 && line[klen] == '='))
                fputs(line, mem);
        fclose(f);
    }
    fprintf(mem, "%s=%s\n", key, value != NULL ? value : "");
    fclose(mem);
    f = fopen(path, "w");
    if (f != NULL)
    {
        fputs(out, f);
        fclose(f);
    }
    free(out);
}

unsigned short *qbhost_bstr(const char *utf8)
{
    size_t n = 0, i = 0;
    unsigned int *block;
    unsigned short *s;
    const unsigned char *p = (const unsigned char *)utf8;

    if (utf8 == NULL)
        return NULL;
    block = malloc(4 + (strlen(utf8) + 1) * 2);
    s = (unsigned short *)(block + 1);
    while (p[i] != 0)
    {
        unsigned int c = p[i++];
        if (c >= 0xE0 && p[i] && p[i + 1])
        {
            c = ((c & 0x0F) << 12) | ((p[i] & 0x3F) << 6) | (p[i + 1] & 0x3F);
            i += 2;
        }
        else if (c >= 0xC0 && p[i])
            c = ((c & 0x1F) << 6) | (p[i++] & 0x3F);
        s[n++] = (unsigned short)c;
    }
    s[n] = 0;
    *block = (unsigned int)(n * 2);
    return s;
}

char *qbhost_bstr_utf8(const unsigned short *bstr)
{
    size_t n = 0, i, len = bstr != NULL ? ((const unsigned int *)bstr)[-1] / 2 : 0;
    char *d = malloc(len * 3 + 1);

    for (i = 0; i < len; i++)
    {
        unsigned int c = bstr[i];
        if (c < 0x80)
            d[n++] = (char)c;
        else if (c < 0x800)
        {
            d[n++] = (char)(0xC0 | (c >> 6));
            d[n++] = (char)(0x80 | (c & 0x3F));
        }
        else
        {
            d[n++] = (char)(0xE0 | (c >> 12));
            d[n++] = (char)(0x80 | ((c >> 6) & 0x3F));
            d[n++] = (char)(0x80 | (c & 0x3F));
        }
    }
    d[n] = 0;
    return d;
}
