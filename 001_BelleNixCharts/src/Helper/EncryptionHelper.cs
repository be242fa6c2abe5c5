/*
 * Converts text to Base64 of its UTF-8 bytes with one static method.
 */
using System;
using System.Text;

namespace BelleNix.Charts.Helper
{
    public static class EncryptionHelper
    {
        public static string EncryptString(string plainText)
        {
            // A null plainText makes GetBytes throw ArgumentNullException.
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(plainText));
        }
    }
}
