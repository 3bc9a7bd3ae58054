using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QBPayments.PaymentsIdentity
{
    /// <summary>
    /// How the payments pages and the payments module exchange data: HMAC-SHA256 hashes, and AES (CBC) with a
    /// 256-bit key made from a password (its SHA-256), the random IV before the cipher text.
    /// </summary>
    public class PaymentsCrypto
    {
        /// <summary>The data's HMAC-SHA256 with the key, as upper-case hex.</summary>
        public static string GetHash(byte[] data, byte[] key)
        {
            using (var hmac = new HMACSHA256(key))
                return BitConverter.ToString(hmac.ComputeHash(data)).Replace("-", string.Empty);
        }

        public string AESEncryptToBase64(byte[] data, byte[] password)
        {
            using (Aes aes = CreateAes(password))
            using (var output = new MemoryStream())
            {
                aes.GenerateIV();
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    crypto.Write(data, 0, data.Length);
                return Convert.ToBase64String(output.ToArray());
            }
        }

        internal static Aes CreateAes(byte[] password)
        {
            Aes aes = Aes.Create();
            using (var sha = SHA256.Create())
                aes.Key = sha.ComputeHash(password);
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            return aes;
        }
    }

    /// <summary>Data the payments server encoded for this company (PaymentsCrypto's AES, with the company's key).</summary>
    public static class PaymentsCryptoDecodeFromServer
    {
        /// <summary>The company's key: the hex SHA-256 of its company file's unique ID and licence number.</summary>
        public static string GetKeyToDecodeOriginalData(string companyUid, string licenseNumber)
        {
            using (var sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(companyUid + licenseNumber))).Replace("-", string.Empty);
        }

        /// <summary>The text (UTF-8) of AES data: the IV, then the cipher text.</summary>
        public static string AESDecrypt(byte[] data, byte[] password)
        {
            using (Aes aes = PaymentsCrypto.CreateAes(password))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var input = new MemoryStream(data, iv.Length, data.Length - iv.Length))
                using (var crypto = new CryptoStream(input, aes.CreateDecryptor(), CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                    return reader.ReadToEnd();
            }
        }
    }
}
