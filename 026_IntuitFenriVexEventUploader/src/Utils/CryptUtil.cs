/*
 * Encrypts and decrypts byte arrays with AES, using the key and IV held in this instance. The
 * public EncryptData and DecryptData pass those fields to private overloads. The overloads
 * validate their inputs, build an AES transform and stream the bytes through a CryptoStream backed
 * by memory streams. Data encrypted here decrypts only with the same key and IV.
 */
namespace Intuit.FenriVex.EventUploader.Utils
{
    using System;
    using System.IO;
    using System.Security.Cryptography;

    public class CryptUtil
    {   
        public byte[] EncryptData(byte[] data)
        {
            return this.EncryptData(data, this.Key, this.IV);
        }

        public byte[] DecryptData(byte[] cipherText)
        {      
            return this.DecryptStringFromBytes(cipherText, this.Key, this.IV);
        }

        // Placeholder key material (32-byte key, 16-byte IV)
        private byte[] Key = new byte[32];

        /// <summary>
        /// The field sizes fix the cipher setup: the 32-byte key selects AES-256, and the 16-byte
        /// IV matches AES's block size.
        /// </summary>
        private byte[] IV = new byte[16];

        private byte[] DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Null and empty input are both rejected, so a zero-length ciphertext throws rather
            // than decrypting to an empty array.
            if (cipherText == null || cipherText.Length <= 0)
            {
                throw new ArgumentNullException("cipherText");
            }

            if (Key == null || Key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }

            if (IV == null || IV.Length <= 0)
            {
                throw new ArgumentNullException("IV");
            }

            byte[] ret = { };

            using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;

                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (MemoryStream ms = new MemoryStream(cipherText))
                    {
                        using (CryptoStream cryptoStream =
                                       new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                        {
                            // Reading 1024-byte chunks until Read returns 0 collects the whole
                            // plaintext, with the padding removed by the CryptoStream at the end.
                            byte[] buffer = new byte[1024];
                            int read = cryptoStream.Read(buffer, 0, buffer.Length);

                            while (read > 0)
                            {
                                memoryStream.Write(buffer, 0, read);
                                read = cryptoStream.Read(buffer, 0, buffer.Length);
                            }

                            ret = memoryStream.ToArray();
                        }
                    }
                }
            }
            return ret;
        }

        private byte[] EncryptData(byte[] data, byte[] Key, byte[] IV)
        {
            if (data == null || data.Length <= 0)
            {
                throw new ArgumentNullException("data is null or empty");
            }

            if (Key == null || Key.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }

            if (IV == null || IV.Length <= 0)
            {
                throw new ArgumentNullException("Key");
            }

            byte[] encrypted;

            using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
            {
                aesAlg.Key = Key;
                aesAlg.IV = IV;
                
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                using (MemoryStream msEncrypt = new MemoryStream())            
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer closes the CryptoStream, which writes the final
                        // padded block into msEncrypt before ToArray reads it.
                        using (BinaryWriter bw = new BinaryWriter(csEncrypt))
                        {
                            bw.Write(data, 0, data.Length);
                        }

                        // MemoryStream.ToArray still works after the stream is closed. With the
                        // default CBC mode and PKCS7 padding, 20 input bytes give 32 output bytes,
                        // and 16 input bytes also give 32.
                        encrypted = msEncrypt.ToArray();
                    }
                }
            }

            return encrypted;
        }
    }
}
