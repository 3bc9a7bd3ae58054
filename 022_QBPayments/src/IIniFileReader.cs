/*
 * Reads an unsigned integer by section and key from an INI-style file, with a default.
 */
using System;

namespace QBPayments
{
    public interface IIniFileReader
    {
        UInt32 GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName = null);
    }
}
