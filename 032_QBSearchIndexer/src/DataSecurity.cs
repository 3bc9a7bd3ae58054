/*
 * Encrypts and decrypts strings with the platform's default symmetric algorithm, using a key and
 * IV stored as company-file preferences. The parameterless InitializeDataSecurity reads them
 * through SecurityDataAdaptor and passes them to the overload that converts them to bytes and
 * creates the algorithm. This must happen before Encrypt or Decrypt, which otherwise fail and
 * return an empty string. SearchDataIndexer calls it during its own initialization and then
 * encrypts each stored record.
 */
using ManagedCommon.Utils;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QBSearchIndexer
{
    internal class DataSecurity
    {
        byte[] IV;
        byte[] key;
        SymmetricAlgorithm algorithm;

        static DataSecurity _instance = null;
        public static DataSecurity Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataSecurity();
                }
                return _instance;
            }
        }

        /// <summary>
        /// ASCII encoding turns each character into one byte, with non-ASCII characters becoming
        /// '?'. The byte lengths therefore equal the string lengths, and they must be sizes the
        /// algorithm accepts or creating the encryptor or decryptor throws later.
        /// </summary>
        public void InitializeDataSecurity(string key, string iv)
        {
            try
            {
                this.key = Encoding.ASCII.GetBytes(key);
                this.IV = Encoding.ASCII.GetBytes(iv);
                this.algorithm = SymmetricAlgorithm.Create();
            }
            catch(Exception ex)
            {
                Logger.Log("Exception raised in InitializeDataSecurity(key,iv) of DataSecurity");
                Logger.Log(ex);
                throw ex;
            }
        }

        /// <summary>
        /// If the adaptor's ExecuteCommand returns false, nothing is initialized. Any error is
        /// logged and rethrown, and the adaptor's readers are closed in every case.
        /// </summary>
        public void InitializeDataSecurity()
        {
            IDataAdaptor adaptor = null;
            try
            {
                adaptor = DataAdaptorFactory.GetAdaptorType(AdaptorTypes.SecurityData);
                if (adaptor.ExecuteCommand())
                {
                    SecurityDataDoc keyAndIV = (SecurityDataDoc)adaptor.ReadData();
                    InitializeDataSecurity(keyAndIV.key, keyAndIV.IV);
                }
            }
            catch(Exception ex)
            {
                Logger.Log("Exception raised in InitializeDataSecurity of DataSecurity");
                Logger.Log(ex);
                throw ex;
            }
            finally
            {
                if (adaptor != null)
                {
                    adaptor.Close();
                }
            }
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes and returns them as Base64. Any failure, including an
        /// uninitialized algorithm or a wrong key size, is logged and yields an empty string rather
        /// than an exception.
        /// </summary>
        public string Encrypt(string source)
        {
            string encryptedString = string.Empty;
            try
            {
                byte[] s = Encoding.UTF8.GetBytes(source);
                
                using (MemoryStream memoryStream = new MemoryStream())
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, algorithm.CreateEncryptor(key, IV), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(s, 0, s.Length);
                    // Closing the crypto stream writes the final padded block; reading
                    // memoryStream before this would miss it.
                    cryptoStream.Close();

                    encryptedString = Convert.ToBase64String(memoryStream.ToArray());
                }
            }
            catch (Exception ex)
            {
                Logger.Log("Exception raised in Encrypt of DataSecurity");
                Logger.Log(ex);
            }
            return encryptedString;
        }

        /// <summary>
        /// Reverses Encrypt: Base64 decode, decrypt, then UTF-8 decode. Malformed Base64, a
        /// different key or IV, or bad padding is logged and returns an empty string.
        /// </summary>
        public string Decrypt(string source)
        {
            string decryptedString = string.Empty;
            try
            {
                byte[] s = Convert.FromBase64String(source);
                
                using (MemoryStream memoryStream = new MemoryStream())
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, algorithm.CreateDecryptor(key, IV), CryptoStreamMode.Write))
                {
                    cryptoStream.Write(s, 0, s.Length);
                    cryptoStream.Close();

                    decryptedString = Encoding.UTF8.GetString(memoryStream.ToArray());
                }
            }
            catch(Exception ex)
            {
                Logger.Log("Exception raised in Decrypt of DataSecurity");
                Logger.Log(ex);
            }
            return decryptedString;
        }
    }
}
