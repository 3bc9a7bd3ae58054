/* Stand-in for the host's online-banking core (QBONLI32) that the bank-feeds window (037_PelsaLin) calls.
   It keeps no books: each command is recorded in the host log, and its answer is read from the data folder named by
   the setting PelsaLinDataFolder:
     <command>.xml  the whole file is the answer (lists: names, accounts, classes, the register, open bills...);
     <command>.txt  lines "key=value": the value of the line whose key is the command's input (or of the key "*");
     neither        an empty answer.
   The add-new commands (the host's new name / account / class forms) answer the name typed, with its parent, and
   add it to the list file the window reads (GetQBNames.xml, GetQBAccounts.xml, GetQBClasses.xml).
   The setting PelsaLinFail names a command that fails (returns 1 with an error text). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "qbhost.h"

typedef struct
{
    char *m_strData;
    unsigned int m_nSize;
} stXML;

static char *read_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    long n;
    char *s;
    if (f == NULL)
        return NULL;
    fseek(f, 0, SEEK_END);
    n = ftell(f);
    fseek(f, 0, SEEK_SET);
    s = malloc(n + 1);
    n = (long)fread(s, 1, n, f);
    s[n] = '\0';
    fclose(f);
    return s;
}

static char *data_path(const char *cmd, const char *ext)
{
    char *folder = qbhost_setting_or("PelsaLinDataFolder", ".");
    char *path = malloc(strlen(folder) + strlen(cmd) + strlen(ext) + 3);
    sprintf(path, "%s/%s.%s", folder, cmd, ext);
    free(folder);
    return path;
}

static char *copy_str(const char *s, size_t n)
{
    char *d = malloc(n + 1);
    memcpy(d, s, n);
    d[n] = '\0';
    return d;
}

/* The value of the line "key=value" whose key is the input, else of the line "*=value"; NULL when neither. */
static char *lookup(const char *text, const char *key)
{
    const char *line = text;
    char *any = NULL;
    size_t klen = strlen(key);
    while (*line)
    {
        const char *end = strchr(line, '\n');
        size_t len = end ? (size_t)(end - line) : strlen(line);
        if (len > 0 && line[len - 1] == '\r')
            len--;
        if (len > klen && strncmp(line, key, klen) == 0 && line[klen] == '=')
        {
            free(any);
            return copy_str(line + klen + 1, len - klen - 1);
        }
        if (any == NULL && len >= 2 && line[0] == '*' && line[1] == '=')
            any = copy_str(line + 2, len - 2);
        line = end ? end + 1 : line + len;
    }
    return any;
}

/* The text between <tag> and </tag> in the request, empty when missing. */
static char *element(const char *xml, const char *tag)
{
    char open[64], close[64];
    const char *b, *e;
    snprintf(open, sizeof open, "<%s>", tag);
    snprintf(close, sizeof close, "</%s>", tag);
    b = strstr(xml, open);
    e = b ? strstr(b, close) : NULL;
    if (b == NULL || e == NULL)
        return copy_str("", 0);
    b += strlen(open);
    return copy_str(b, (size_t)(e - b));
}

/* The host's new-item form, accepted as typed: "Parent:Name" is added to the list file and answered. */
static char *add_new(const char *listfile, const char *request)
{
    char *name = element(request, "UserInput");
    char *parent = element(request, "ParentName");
    char *type = element(request, "DefaultView");
    char *full = malloc(strlen(name) + strlen(parent) + 2);
    char *path = data_path(listfile, "xml");
    char *list = read_file(path);
    sprintf(full, "%s%s%s", parent, *parent ? ":" : "", name);
    if (*name == '\0')
        full[0] = '\0';
    else if (list != NULL)
    {
        char *root = strrchr(list, '<');
        FILE *f = fopen(path, "wb");
        if (f != NULL && root != NULL)
        {
            fwrite(list, 1, (size_t)(root - list), f);
            fprintf(f, "  <Item><Name>%s</Name><LongName>%s</LongName><Type>%s</Type></Item>\n%s", name, full, type, root);
        }
        if (f != NULL)
            fclose(f);
    }
    free(list);
    free(path);
    free(name);
    free(parent);
    free(type);
    return full;
}

int QBPelsaLin_ExecuteCmd(const char *cmd, stXML *data)
{
    const char *input = data->m_strData ? data->m_strData : "";
    char *fail = qbhost_setting("PelsaLinFail");
    char *answer = NULL;
    int rc = 0;

    qbhost_record("QBPelsaLin_ExecuteCmd %s %s", cmd, input);
    if (fail != NULL && strcmp(fail, cmd) == 0)
    {
        answer = copy_str("The host refused the command.", 29);
        rc = 1;
    }
    else if (strcmp(cmd, "RunQBAddNewQBName") == 0)
        answer = add_new("GetQBNames", input);
    else if (strcmp(cmd, "RunQBAddNewQBAccount") == 0)
        answer = add_new("GetQBAccounts", input);
    else if (strcmp(cmd, "RunQBAddNewQBClass") == 0)
        answer = add_new("GetQBClasses", input);
    else
    {
        char *path = data_path(cmd, "xml");
        answer = read_file(path);
        free(path);
        if (answer == NULL)
        {
            char *text;
            path = data_path(cmd, "txt");
            text = read_file(path);
            free(path);
            if (text != NULL)
            {
                answer = lookup(text, input);
                free(text);
            }
        }
        if (answer == NULL)
            answer = copy_str("", 0);
    }
    free(fail);
    /* The caller's marshaller frees the string left in the structure (malloc'd here); the request is freed now. */
    free(data->m_strData);
    data->m_strData = answer;
    data->m_nSize = (unsigned int)strlen(answer);
    return rc;
}

int QBPelsaLin_GetAutoCreatePref(void)
{
    return qbhost_int("PelsaLinAutoCreate", 0);
}

int QBPelsaLin_GetAskBeforeCreatingPref(void)
{
    return qbhost_int("PelsaLinAskBeforeCreating", 1);
}

/* The host's own windows; with no host window to open, the request is recorded. A handler can be registered by
   the program playing the host (QBOLB_SetAddMultipleUIHandler) to open the add-multiple window itself. */
static int (*g_addMultipleUIHandler)(void);

void QBOLB_SetAddMultipleUIHandler(int (*handler)(void))
{
    g_addMultipleUIHandler = handler;
}

int QBOLB_RunAddMultipleUI(void)
{
    qbhost_record("QBOLB_RunAddMultipleUI");
    return g_addMultipleUIHandler != NULL ? g_addMultipleUIHandler() : 0;
}

int QBOLB_RunAliasMgmtUI(void)
{
    qbhost_record("QBOLB_RunAliasMgmtUI");
    return 0;
}

void QBOLBCenter_TrackEvents(short code)
{
    qbhost_record("QBOLBCenter_TrackEvents %d", code);
}

void QBOLBCenter_TrackStringEvent(const char *event)
{
    qbhost_record("QBOLBCenter_TrackStringEvent %s", event);
}

int updateBulkIdxTransaction(void)
{
    qbhost_record("updateBulkIdxTransaction");
    return 1;
}

int isIdxTxn(void)
{
    return qbhost_flag("PelsaLinIsIdxTxn", 0);
}

void GetCompanyFileGuid(char **guid)
{
    free(*guid);
    *guid = qbhost_setting_or("CompanyFileGuid", "");
}
