/*
 * Returns the Base64 HMAC-SHA256 of a UTF-8 string, keyed with a constant built into the class;
 * null input is hashed as empty text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace BILLogger
{
    public static class BILHMAC
    {
        private const string HMACKey = "P9-COMMUNITY-APP-HMAC-KEY";

        public static string CreateHMAC(string value)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(HMACKey)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(value ?? string.Empty)));
            }
        }
    }
}
