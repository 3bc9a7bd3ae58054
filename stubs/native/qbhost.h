/* Stand-in for the native core of the desktop program (the host): shared helpers of the entry points in this folder.
   It does no accounting of its own: each value comes from a plain settings file, each notification is recorded. */
#ifndef QBHOST_H
#define QBHOST_H

/* The value of a key: the environment variable QBHOST_<key> if set, else the line "key=value" of the settings file
   named by QBHOST_SETTINGS (default ./qbhost.settings); NULL when neither has it. Returns a malloc'd string. */
char *qbhost_setting(const char *key);
/* As qbhost_setting, with a default (copied) when the key is missing. */
char *qbhost_setting_or(const char *key, const char *def);
/* 1 when the key's value is 1/true/yes, else 0 (missing: def). */
int qbhost_flag(const char *key, int def);
/* An integer value (missing or not a number: def). */
int qbhost_int(const char *key, int def);
/* Appends one line to the record file named by QBHOST_LOG (default ./qbhost.log). */
void qbhost_record(const char *fmt, ...);
/* Stores key=value in the settings file (replacing the key's line, else appending it), as the host keeps a change. */
void qbhost_store(const char *key, const char *value);

/* BSTRs as Mono marshals them off Windows: UTF-16 text after a 4-byte byte-length prefix, freed by Mono with free()
   on the block start. qbhost_bstr makes one from UTF-8 (NULL gives NULL); qbhost_bstr_utf8 gives a malloc'd UTF-8 copy
   of one (NULL gives ""). */
unsigned short *qbhost_bstr(const char *utf8);
char *qbhost_bstr_utf8(const unsigned short *bstr);

#endif
