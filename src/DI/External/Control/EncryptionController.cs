/*
 * Encrypts strings for storage and decrypts them again: text becomes UTF-16 bytes, a key and IV
 * are derived from a password with PasswordDeriveBytes, the bytes go through Rijndael, and the
 * result is returned as Base64. Decrypt rebuilds the same key and IV from the same password, so it
 * recovers the text only when it is given the password used to encrypt.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace SBO.DI.External.Control
{
    static class EncryptionController
    {
        /// <summary>
        /// Password text that callers pass to both Encrypt and Decrypt; text already stored cannot
        /// be decrypted under a changed value.
        /// </summary>
        internal const string EncryptPassword = "<encryption-password>";

        /// <summary>
        /// The key must be 16, 24 or 32 bytes, and the IV must be one 16-byte block, which is the
        /// default block size for Rijndael.
        /// </summary>
        static byte[] Encrypt(byte[] clearData, byte[] key, byte[] iv)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Rijndael alg = Rijndael.Create())
                {
                    alg.Key = key;
                    alg.IV = iv;

                    using (CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(clearData, 0, clearData.Length);
                        // Close flushes the final padded block into the stream, so ToArray must
                        // come after it; a MemoryStream still allows ToArray once closed.
                        cs.Close();

                        return ms.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// The key and the IV are the first 32 and the next 16 bytes of one derived stream, so
        /// Decrypt must request them in the same order. Example: a 5-character text gives 10 UTF-16
        /// bytes, which are padded to one 16-byte block and render as 24 Base64 characters.
        /// </summary>
        public static string Encrypt(string clearText, string password)
        {
            // First we need to turn the input string into a byte array.
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);

            // Then, we need to turn the password into Key and IV 
            // We are using salt to make it harder to guess our key
            // using a dictionary attack - 
            // trying to guess a password by enumerating all possible words. 
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });

            // Now encrypt the text and write it to a stream.
            byte[] encryptedData = Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16));

            // Now return the encrypted data as a base64-encoded string. 
            return System.Convert.ToBase64String(encryptedData);
        }

        static byte[] Decrypt(byte[] cipherData, byte[] key, byte[] iv)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (Rijndael alg = Rijndael.Create())
                {
                    alg.Key = key;
                    alg.IV = iv;

                    using (CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(cipherData, 0, cipherData.Length);
                        cs.Close();

                        return ms.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Text that is not valid Base64 throws FormatException; a different password derives a
        /// different key, which normally makes the padding check throw a CryptographicException.
        /// </summary>
        public static string Decrypt(string cipherText, string password)
        {
            // First we need to turn the input string into a byte array. 
            byte[] cipherBytes = System.Convert.FromBase64String(cipherText);

            // Then, we need to turn the password into Key and IV 
            // We are using salt to make it harder to guess our key
            // using a dictionary attack - 
            // trying to guess a password by enumerating all possible words.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(password, new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });

            // Now decrypt the text and write it to a stream.
            byte[] decryptedData = Decrypt(cipherBytes, pdb.GetBytes(32), pdb.GetBytes(16));

            return Encoding.Unicode.GetString(decryptedData);
        }
    }
}
