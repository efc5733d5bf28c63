/*
 * Encrypts text with TripleDES in CBC mode using a fixed key and IV and returns the ciphertext as
 * an uppercase hex string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace SBO.Feedback.Control
{
    internal static class Encryption
    {
        internal static string Encrypt(string encode)
        {
            var key = Encoding.ASCII.GetBytes("REPLACE_WITH_24CHAR_KEY!");
            var iv = Encoding.ASCII.GetBytes("fA2!x.@d");
            // ASCII encoding turns any non-ASCII character into a question mark before encryption.
            var value = Encoding.ASCII.GetBytes(encode);

            var des = TripleDES.Create();
            des.IV = iv;
            des.Key = key;
            des.Mode = CipherMode.CBC;
            // Zero padding extends the input to a multiple of the 8-byte block size with zero
            // bytes.
            des.Padding = PaddingMode.Zeros;
            var ct = des.CreateEncryptor();
            var output = ct.TransformFinalBlock(value, 0, value.Length);

            return ByteArrayToString(output);
        }

        private static string ByteArrayToString(byte[] ba)
        {
            // BitConverter gives e.g. 0A-FF; removing the dashes yields 0AFF, two characters per
            // byte.
            return BitConverter.ToString(ba).Replace("-", "");
        }
    }
}
