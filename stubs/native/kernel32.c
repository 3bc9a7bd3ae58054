/* Stand-in for the kernel32 INI reader the parts call (GetPrivateProfileString on files such as qbw.ini). */
#include <ctype.h>
#include <stdio.h>
#include <string.h>
#include <strings.h>

static char *trim(char *s)
{
    char *end;
    while (isspace((unsigned char)*s))
        s++;
    end = s + strlen(s);
    while (end > s && isspace((unsigned char)end[-1]))
        *--end = '\0';
    return s;
}

static int copy_out(const char *value, char *ret, int size)
{
    int n = (int)strlen(value);
    if (size <= 0)
        return 0;
    if (n > size - 1)
        n = size - 1;
    memcpy(ret, value, n);
    ret[n] = '\0';
    return n;
}

/* The value of key in [section] of an INI file (names compared without case), else def; returns its length. */
int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *file)
{
    FILE *f = fopen(file, "r");
    char line[4096];
    int in_section = 0;
    if (f != NULL)
    {
        while (fgets(line, sizeof line, f) != NULL)
        {
            char *s = trim(line), *eq;
            if (*s == '[')
            {
                char *close = strchr(s, ']');
                if (close != NULL)
                    *close = '\0';
                in_section = strcasecmp(trim(s + 1), section) == 0;
            }
            else if (in_section && *s != ';' && (eq = strchr(s, '=')) != NULL)
            {
                *eq = '\0';
                if (strcasecmp(trim(s), key) == 0)
                {
                    fclose(f);
                    return copy_out(trim(eq + 1), ret, size);
                }
            }
        }
        fclose(f);
    }
    return copy_out(def != NULL ? def : "", ret, size);
}
