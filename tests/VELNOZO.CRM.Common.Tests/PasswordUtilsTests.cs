using System;
using System.Security.Cryptography;
using System.Text;
using VELNOZO.CRM.Common;
using Xunit;

namespace VELNOZO.CRM.Common.Tests
{
    public class PasswordUtilsTests
    {
        private static string StoredHash(string password)
        {
            byte[] salt = Encoding.UTF8.GetBytes("salt-of-16-bytes");
            using (var pbkdf2 = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(password), salt, 1000))
            {
                return "1000:" + Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(pbkdf2.GetBytes(24));
            }
        }

        [Fact]
        public void Only_the_password_of_the_stored_hash_validates()
        {
            string stored = StoredHash("Spring2026!");

            Assert.True(PasswordUtils.ValidatePassword("Spring2026!", stored));
            Assert.False(PasswordUtils.ValidatePassword("spring2026!", stored));
            Assert.False(PasswordUtils.ValidatePassword("Spring2026!", "Spring2026!"));
        }
    }
}
