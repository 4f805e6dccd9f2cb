/*
 * Fixes the shared AES helper to a 32-byte key derived from two class string constants and a
 * constant IV, so instances take no constructor arguments.
 */
namespace SytaDor.Encryption
{
    public class NtiFlexCrypto : NtiAesCrypto
    {
        private static string FLEX_KEY_1 = "FLEX_KEY_1_PLACEHOLDER";
        private static string FLEX_KEY_2 = "FLEX_KEY_2_PLACEHOLDER";
        private static byte[] FLEX_IV = new byte[] { 0x18, 0x0F, 0x33, 0x11, 0xD4, 0x86, 0x15, 0x44, 0x0C, 0xAB, 0x0E, 0x08, 0x33, 0xC9, 0x7E, 0x9A };

        public NtiFlexCrypto() : base(32, FLEX_KEY_1, FLEX_KEY_2, FLEX_IV) { }
    }
}
