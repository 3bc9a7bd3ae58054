using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Intuit.Jalrato.Map.HelpSystem.HelpUtilities.Configuration
{
    /// <summary>
    /// Encrypts the licence number that the help page receives in the product data: AES-256 (CBC) with the SHA-256
    /// of the configuration value LicenseEncryptionKey, shared with the page's service, as key and the first 16 bytes
    /// of the key's own SHA-256 as IV; the answer is the cipher text in Base64. The same number always gives the same
    /// text, so that unchanged product data stays the same. Without a licence number or a key the answer is empty.
    /// </summary>
    public class Encryption
    {
        private static readonly Encryption sInstance = new Encryption();

        public static Encryption GetInstance()
        {
            return sInstance;
        }

        public string GetEncryptedLicenseNumber(string licenseNumber)
        {
            string key = ValueRetriever.GetInstance().GetStringValue("LicenseEncryptionKey");
            if (string.IsNullOrEmpty(licenseNumber) || string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            using (Aes aes = Aes.Create())
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                aes.IV = sha.ComputeHash(aes.Key).Take(16).ToArray();
                using (MemoryStream output = new MemoryStream())
                {
                    using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(licenseNumber);
                        crypto.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }
    }
}
