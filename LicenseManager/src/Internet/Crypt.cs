/*
 * Encrypts strings with AES in CBC mode with PKCS7 padding and returns Base64 text, and decrypt
 * reverses that back to UTF-8 text. Both methods build a fresh AesManaged from the same two
 * constants, so text from encrypt only decrypts when those constants are unchanged.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Internet
{
    class Crypt
    {
        /// <summary>
        /// Its UTF-8 bytes become the IV, so it must encode to exactly 16 bytes to match the
        /// 128-bit block size, or the IV setter throws.
        /// </summary>
        private const string AES_IV = @"PLACEHOLDER_IV__";
        /// <summary>
        /// Its UTF-8 bytes become the key and must form a valid AES key length (16, 24 or 32
        /// bytes); the Key setter then sets the key size from that length.
        /// </summary>
        private const string AES_Key = @"PLACEHOLDER_KEY_0123456789ABCDEF";

        /// <summary>
        /// AES 暗号化
        /// </summary>
        public string encrypt(string target)
        {
            byte[] encrypted = null;

            using (var aesManaged = new AesManaged())
            {
                aesManaged.KeySize = 256;
                aesManaged.BlockSize = 128;
                aesManaged.IV = Encoding.UTF8.GetBytes(AES_IV);
                aesManaged.Key = Encoding.UTF8.GetBytes(AES_Key);
                aesManaged.Mode = CipherMode.CBC;
                aesManaged.BlockSize = 128;
                aesManaged.Padding = PaddingMode.PKCS7;

                var rawTextBytes = Encoding.UTF8.GetBytes(target);
                // TransformFinalBlock processes the whole input in one call and adds PKCS7
                // padding, so the output is the byte count rounded up to the next multiple of 16:
                // 5 bytes give 16, and 16 bytes give 32.
                encrypted = aesManaged.CreateEncryptor().TransformFinalBlock(rawTextBytes, 0, rawTextBytes.Length);

                aesManaged.Dispose();
            }

            if (encrypted == null)
                return "";

            return Convert.ToBase64String(encrypted);
        }


        /// <summary>
        /// AES 復号
        /// </summary>
        public string decrypt(string target)
        {
            // Malformed Base64 throws FormatException here, and a wrong length or bad padding
            // throws CryptographicException in TransformFinalBlock; neither is caught, so callers
            // receive the exception.
            var encBytes = Convert.FromBase64String(target);
            byte[] rawText = null;
            using (var aesManaged = new AesManaged())
            {
                aesManaged.KeySize = 256;
                aesManaged.BlockSize = 128;
                aesManaged.IV = Encoding.UTF8.GetBytes(AES_IV);
                aesManaged.Key = Encoding.UTF8.GetBytes(AES_Key);
                aesManaged.Mode = CipherMode.CBC;
                aesManaged.BlockSize = 128;
                aesManaged.Padding = PaddingMode.PKCS7;
                rawText = aesManaged.CreateDecryptor().TransformFinalBlock(encBytes, 0, encBytes.Length);
                aesManaged.Dispose();
            }

            if (rawText == null)
                return "";

            return Encoding.UTF8.GetString(rawText);
        }

    }
}
