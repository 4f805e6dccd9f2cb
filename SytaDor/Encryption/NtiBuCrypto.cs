/*
 * Fixes the shared AES helper to a 32-byte (AES-256) key derived from two class string constants,
 * with a constant IV, so instances take no arguments.
 */
namespace SytaDor.Encryption
{
    public class NtiBuCrypto : NtiAesCrypto
    {

        private static string BU_KEY_1 = "BU_KEY_1_PLACEHOLDER";
        private static string BU_KEY_2 = "BU_KEY_2_PLACEHOLDER";
        private static byte[] BU_IV = new byte[] { 0x32, 0xC9, 0x12, 0xF6, 0x4A, 0x1C, 0x1E, 0xA3, 0xB1, 0x0D, 0x3A, 0x65, 0x7D, 0x19, 0x12, 0x49 };
        private const int KEY_SIZE_BYTES = 32;


        public NtiBuCrypto() : base(KEY_SIZE_BYTES, BU_KEY_1, BU_KEY_2, BU_IV) { }
    }
}
