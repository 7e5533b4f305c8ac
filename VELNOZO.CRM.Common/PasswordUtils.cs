using System;
using System.Security.Cryptography;
using System.Text;

namespace VELNOZO.CRM.Common
{
    /// <summary>
    /// Checks a typed password against a stored salted hash. The stored form is "iterations:salt:hash"
    /// (salt and hash in Base64, hash = PBKDF2 / Rfc2898 of the password with the salt).
    /// </summary>
    public static class PasswordUtils
    {
        private const char Delimiter = ':';

        public static bool ValidatePassword(string password, string correctHash)
        {
            if (password == null || string.IsNullOrWhiteSpace(correctHash))
            {
                return false;
            }

            string[] parts = correctHash.Trim().Split(Delimiter);
            if (parts.Length != 3)
            {
                return false;
            }

            try
            {
                int iterations = int.Parse(parts[0]);
                byte[] salt = Convert.FromBase64String(parts[1]);
                byte[] hash = Convert.FromBase64String(parts[2]);
                if (iterations < 1 || hash.Length == 0)
                {
                    return false;
                }

                using (var pbkdf2 = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), salt, iterations))
                {
                    return SlowEquals(hash, pbkdf2.GetBytes(hash.Length));
                }
            }
            catch (FormatException)
            {
                return false;
            }
            catch (OverflowException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        // compares in a time that does not depend on where the first difference is
        private static bool SlowEquals(byte[] a, byte[] b)
        {
            uint diff = (uint)a.Length ^ (uint)b.Length;
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                diff |= (uint)(a[i] ^ b[i]);
            }
            return diff == 0;
        }
    }
}
