/*
 * Gives a parameterless AES-128 helper: a 16-byte key derived from two class string constants plus
 * a constant IV, so every instance encrypts and decrypts the same way.
 */
namespace SytaDor.Encryption
{
    public class XrtClientConfigStorageCrypto : NtiAesCrypto
    {
        private static string KEY = "CONFIG_STORAGE_KEY_PLACEHOLDER";
        private static byte[] IV = new byte[] { 0x00, 0x02, 0xC3, 0x33, 0x22, 0x1F, 0xF2, 0x21, 0x76, 0x13, 0x78, 0x07, 0x08, 0x01, 0x15, 0x13 };
        private static string Key2 = "CONFIG_STORAGE_KEY2_PLACEHOLDER";
        private const int KEY_SIZE_BYTES = 16;

        public XrtClientConfigStorageCrypto() : base(KEY_SIZE_BYTES, KEY, Key2, IV)
        {
        }
    }
}
