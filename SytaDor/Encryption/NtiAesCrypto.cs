/*
 * Builds an AES-CBC cipher with PKCS7 padding whose key comes from two strings. MakeKey fills a
 * byte array of the given length with 0xFF and XORs in the UTF-8 bytes of both strings, wrapping
 * around. Encrypt and Decrypt each make a one-shot transform from the shared instance.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace SytaDor.Encryption
{
    public class NtiAesCrypto
    {
        private AesCryptoServiceProvider aes;
        /// <summary>
        /// Key length in bytes; KeySize below is this times 8, so 16 gives AES-128 and 32 gives
        /// AES-256.
        /// </summary>
        private int keySizeBytes = 128;
        
        public NtiAesCrypto(int keySizeBytes, String key1, String key2, byte[] iv)
        {
            this.keySizeBytes = keySizeBytes;
            aes = new AesCryptoServiceProvider()
            {
                BlockSize = 128,
                KeySize = keySizeBytes * 8,
                IV = iv,
                Key = MakeKey(key1, key2),
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7
            };
        }
        public byte[] Encrypt(byte[] input)
        {
            byte[] ret;
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                ret = encryptor.TransformFinalBlock(input, 0, input.Length);
            }
            return ret;
        }
        public byte[] Decrypt(byte[] input)
        {
            byte[] ret;
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                ret = decryptor.TransformFinalBlock(input, 0, input.Length);
            }
            return ret;
        }
        
        /// <summary>
        /// XOR is order-independent, so swapping the two strings yields the same key.
        /// </summary>
        private byte[] MakeKey(string Key2, string Key1)
        {
            byte[] key = new byte[keySizeBytes];
            for (int i = 0; i < keySizeBytes; i++)
            {
                key[i] = 0xff;
            }
            FuzzKey(key, Key1);
            FuzzKey(key, Key2);
            return key;
        }
        private void FuzzKey(byte[] key, string s)
        {
            byte[] data = Encoding.UTF8.GetBytes(s);
            int i = 0;
            foreach (byte b in data)
            {
                // & binds tighter than ^, so this is a plain byte XOR, e.g. 0xFF ^ 0x41 = 0xBE.
                // With 16 key bytes, bytes 16 to 19 of a 20-byte string fold back onto key[0] to
                // key[3].
                key[i] = (byte)(key[i] ^ b & 0xFF);
                i = (i + 1) % keySizeBytes;
            }
        }
        
    }
}
