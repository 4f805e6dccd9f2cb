/*
 * Derives a 16-byte AES-128 key from a class string constant combined with the given serial
 * number, under a constant IV, so each serial gets its own key.
 */
namespace SytaDor.Encryption
{
    public class NtiFfCryptoOnDevice : NtiAesCrypto
    {
        private static string FF_KEY = "FF_KEY_PLACEHOLDER";
        private static byte[] FF_IV = new byte[] { 0x81, 0x1E, 0xC5, 0xB2, 0xCB, 0x75, 0x75, 0x50, 0x92, 0xA6, 0xB5, 0xCD, 0xD9, 0x0C, 0xAB, 0x0E };
        private const int KEY_SIZE_BYTES = 16;

        public NtiFfCryptoOnDevice(string serialNumber) : base(KEY_SIZE_BYTES, FF_KEY, serialNumber, FF_IV) { }
    }
}
