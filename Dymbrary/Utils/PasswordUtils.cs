/*
 * Turns a password into the SHA-256 hash of its UTF-8 bytes, the form stored and compared when
 * unlocking.
 */
using System.Security.Cryptography;
using System.Text;

namespace Dymbrary.Utils
{
    public static class PasswordUtils
    {
        public static byte[] HashPassword(string password)
        {
            using (var sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(password));
            }
        }
    }
}
