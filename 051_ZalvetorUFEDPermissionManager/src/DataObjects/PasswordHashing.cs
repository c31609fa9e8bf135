/*
 * The salted PBKDF2 password hash that the user stores keep instead of passwords: a new random
 * salt, the hash of a password with a salt, and a comparison that takes the same time wherever a
 * wrong password differs.
 */
using System;
using System.Security.Cryptography;

namespace Zalvetor.UFEDPermissionManager.DataObjects
{
    public static class PasswordHashing
    {
        private const int SaltSize = 16;
        private const int HashSize = 32;
        private const int Iterations = 10000;

        public static byte[] NewSalt()
        {
            var salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
            }
            return salt;
        }

        public static byte[] Hash(string password, byte[] salt)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, salt, Iterations))
            {
                return pbkdf2.GetBytes(HashSize);
            }
        }

        public static bool Matches(string password, byte[] salt, byte[] expectedHash)
        {
            var actual = Hash(password ?? string.Empty, salt);
            int difference = expectedHash.Length ^ actual.Length;
            for (int i = 0; i < Math.Min(expectedHash.Length, actual.Length); i++)
            {
                difference |= expectedHash[i] ^ actual[i];
            }
            return difference == 0;
        }
    }
}
