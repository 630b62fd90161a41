/*
 * Hashes text with MD5 and returns the digest as uppercase hexadecimal.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Identifiers
{
    internal static class Md5Cryptography
    {
        public static string GetHash(string text)
        {
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

            ASCIIEncoding enc = new ASCIIEncoding();

            // ASCIIEncoding replaces every non-ASCII character with '?', so texts that differ only
            // in such characters hash the same.
            byte[] data = enc.GetBytes(text);

            data = md5.ComputeHash(data);

            StringBuilder strHashMd5 = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                // Each of the 16 digest bytes becomes two hex digits, giving 32 characters in all;
                // 0x0A becomes "0A".
                strHashMd5.Append(data[i].ToString("x2").ToUpper());
            }

            return strHashMd5.ToString();
        }
    }
}
