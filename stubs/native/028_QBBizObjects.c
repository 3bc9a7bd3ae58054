/* Stand-in for the native core's entry points that 028_QBBizObjects (and the payments pages) call: preferences, ACE
   values and host commands (FeaturesBridge.DLL), the customer look-up (QBMAS32.DLL) and the open card transaction
   (merchantcard.DLL). Values come from the settings file; commands are recorded; changes are kept in the settings. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "qbhost.h"

static char *prefixed_setting(const char *prefix, const char *key)
{
    char name[1024];
    snprintf(name, sizeof name, "%s%s", prefix, key != NULL ? key : "");
    return qbhost_setting_or(name, "");
}

static void prefixed_store(const char *prefix, const char *key, const char *value)
{
    char name[1024];
    snprintf(name, sizeof name, "%s%s", prefix, key != NULL ? key : "");
    qbhost_store(name, value);
}

char *GetACEValue(const char *key) { return prefixed_setting("ACE.", key); }
char *GetDbPreference(const char *key) { return prefixed_setting("DbPreference.", key); }
void SetDbPreference(const char *key, const char *value) { prefixed_store("DbPreference.", key, value); }
char *GetUserPreferences_String(const char *key) { return prefixed_setting("UserPreference.", key); }
void SetUserPreferences_String(const char *key, const char *value) { prefixed_store("UserPreference.", key, value); }
int GetProductVersion(void) { return qbhost_int("ProductVersion", 0); }
char *GetCurrentFlavor(void) { return qbhost_setting_or("CurrentFlavor", ""); }
char *GetQBVersionInfo(void) { return qbhost_setting_or("QBVersionInfo", ""); }
void RunQBCommand(const char *command) { qbhost_record("RunQBCommand %s", command); }
void RunQBCommandDelayed(const char *command) { qbhost_record("RunQBCommandDelayed %s", command); }

/* The customer's list ID by name; left as given when the company has no such customer. */
void GetCustomerID(const char *custName, unsigned short **retCustomerId)
{
    char *id = prefixed_setting("CustomerID.", custName);
    if (*id != '\0')
        *retCustomerId = qbhost_bstr(id);
    free(id);
}

/* The card transaction the host has open. */
int Txn_GetNameOnCard(unsigned short **nameOnCard)
{
    char *name = qbhost_setting("Txn.NameOnCard");
    if (name == NULL)
        return 0;
    *nameOnCard = qbhost_bstr(name);
    free(name);
    return 1;
}

int Txn_GetAmountDollars(void) { return qbhost_int("Txn.AmountDollars", 0); }
int Txn_GetAmountCents(void) { return qbhost_int("Txn.AmountCents", 0); }

static int txn_store(const char *key, const char *value)
{
    prefixed_store("Txn.", key, value);
    return 1;
}

int Txn_SetTransactionSucceeded(int flag) { return txn_store("Succeeded", flag ? "1" : "0"); }
int Txn_SetTransactionClosed(int flag) { return txn_store("Closed", flag ? "1" : "0"); }
int Txn_SetTransactionType(int type)
{
    char value[16];
    snprintf(value, sizeof value, "%d", type);
    return txn_store("Type", value);
}
int Txn_SetTransactionID(const char *id) { return txn_store("ID", id); }
int Txn_SetTransactionOriginalID(const char *id) { return txn_store("OriginalID", id); }
int Txn_SetTransactionStatusCode(const char *code) { return txn_store("StatusCode", code); }
int Txn_SetTransactionStatusMessage(const char *message) { return txn_store("StatusMessage", message); }
