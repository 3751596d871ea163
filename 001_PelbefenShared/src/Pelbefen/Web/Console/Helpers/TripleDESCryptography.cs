/*
 * Turns text into Base64 ciphertext with Triple DES and back again. Both methods build the key the
 * same way: they hash the UTF-8 bytes of the static key with MD5, which gives 16 bytes. They use
 * ECB mode and PKCS7 padding. Decrypt only reverses Encrypt because the two methods share this key
 * and these settings.
 */
using System;

namespace Pelbefen.Web.Console.Helpers
{
    public class TripleDESCryptography
    {
        /// <summary>
        /// Both methods read this value. If it changes, text encrypted under the old value no
        /// longer decrypts back to the original.
        /// </summary>
        static string key { get; set; } = "<encryption-key>";
        public static string Encrypt(string text)
        {
            // Create Md5 for use Hashing the Key.
            using (var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
            {
                // Create a New TripleDes Alg.
                using (var tdes = new System.Security.Cryptography.TripleDESCryptoServiceProvider())
                {
                    // Set the TripleDes Key with the Hashed Key Byte Array.
                    tdes.Key = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));

                    // Setup Encryption settings.
                    tdes.Mode = System.Security.Cryptography.CipherMode.ECB;
                    // PKCS7 always pads up to the 8-byte block size. For example, 5 UTF-8 bytes
                    // become 8 bytes of ciphertext, which is 12 Base64 characters. An 8-byte input
                    // gets a whole extra block, giving 16 bytes and 24 characters.
                    tdes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

                    // Create a encryptor interface based on our settings and specification.
                    using (var transform = tdes.CreateEncryptor())
                    {
                        // Get Byte Array.
                        byte[] textArray = System.Text.Encoding.UTF8.GetBytes(text);

                        // Encrypt our input array.
                        byte[] encryptedArray = transform.TransformFinalBlock(textArray, 0, textArray.Length);

                        // Conver the byte result array to a string via base64 format.
                        return Convert.ToBase64String(encryptedArray, 0, encryptedArray.Length);
                    }
                }
            }

        }
        /// <summary>
        /// Input that is not valid Base64 throws FormatException before any decryption. Ciphertext
        /// whose length is not a multiple of 8 bytes makes TransformFinalBlock throw.
        /// </summary>
        public static string Decrypt(string cipher)
        {
            // Create Md5 for use Hashing the Key.
            using (var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider())
            {
                // Create a New TripleDes Alg.
                using (var tdes = new System.Security.Cryptography.TripleDESCryptoServiceProvider())
                {
                    // Set the TripleDes Key with the Hashed Key Byte Array.
                    tdes.Key = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(key));

                    // Setup Dencryption settings.
                    tdes.Mode = System.Security.Cryptography.CipherMode.ECB;
                    // The mode and padding must match Encrypt, or the padding removal fails or
                    // returns the wrong bytes.
                    tdes.Padding = System.Security.Cryptography.PaddingMode.PKCS7;

                    // Create a dencryptor interface based on our settings and algorithm.
                    using (var transform = tdes.CreateDecryptor())
                    {
                        // Get the Byte Array.
                        byte[] cipherArray = Convert.FromBase64String(cipher);

                        // dencrypt our input array.
                        byte[] dencryptedArray = transform.TransformFinalBlock(cipherArray, 0, cipherArray.Length);

                        // Convert our results back to a sting value via the UTF8 Mode Encoding.
                        return System.Text.Encoding.UTF8.GetString(dencryptedArray);
                    }
                }
            }
        }
    }
}
