using System;
using System.Security.Cryptography;
using System.Text;

namespace AesEncrypterWindow
{
    // AES-256-CBC with PKCS7 padding. The key string is taken as UTF-8 bytes, zero-padded or cut to
    // 32 bytes; the IV the same way to 16 bytes, from the key string when no IV is given.
    public class AesEncrypter
    {
        private byte[] key;
        private byte[] iv;

        public AesEncrypter(string key) : this(key, key) { }

        public AesEncrypter(string key, string iv)
        {
            this.key = fit(key, 32);
            this.iv = fit(iv, 16);
        }

        private static byte[] fit(string str, int size)
        {
            byte[] result = new byte[size];
            byte[] src = Encoding.UTF8.GetBytes(str);
            Array.Copy(src, result, Math.Min(size, src.Length));
            return result;
        }

        public byte[] encrypt(byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return aes.EncryptCbc(data, iv);
            }
        }

        public byte[] decrypt(byte[] data)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = key;
                return aes.DecryptCbc(data, iv);
            }
        }
    }
}
