using System.IO;
using SytaDor.Util.StringEncoding;

namespace Trident
{
    /// <summary>
    /// The protocol's string codecs, hex text and password hashing. They are built from the
    /// SytaDor string strategies.
    /// </summary>
    public static partial class ByteShift
    {
        #region String codecs

        /// <summary>
        /// ASCII text behind a 1-byte length; at most 255 bytes.
        /// </summary>
        public static readonly IStrCodeStrategy NtiSmallAscii = new StrCodeStrategySmall(new StrCodeStrategyAscii());

        /// <summary>
        /// ASCII text behind a 2-byte big-endian length.
        /// </summary>
        public static readonly IStrCodeStrategy NtiBigAscii = new StrCodeStrategyBig(new StrCodeStrategyAscii());

        /// <summary>
        /// UTF-8 text (no byte order mark) behind a 2-byte big-endian byte count. The I18N protocol
        /// uses it for both its small and its big strings, so it carries the wider length.
        /// </summary>
        public static readonly IStrCodeStrategy NtiUtf8 = new StrCodeStrategyBig(new StrCodeStrategyUtf8());

        #endregion String codecs

        #region Passwords

        /// <summary>
        /// MD5 of the password's ASCII bytes as 32 uppercase hex characters: the legacy encrypted
        /// password a user role and a token request carry.
        /// </summary>
        public static string EncryptPasswordAscii(string password)
        {
            return EncryptPassword(new StrCodeStrategyAscii(), password);
        }

        /// <summary>
        /// MD5 of the password's UTF-8 bytes as 32 uppercase hex characters: the encrypted password
        /// of the I18N user roles and token request.
        /// </summary>
        public static string EncryptPasswordUtf8(string password)
        {
            return EncryptPassword(new StrCodeStrategyUtf8(), password);
        }

        private static string EncryptPassword(IStrCodeStrategy charset, string password)
        {
            StrCodeStrategyAscii hexText = new StrCodeStrategyAscii();
            StrCodeStrategyEncrypted encrypted = new StrCodeStrategyEncrypted(charset, hexText);
            return encrypted.Decode(new MemoryStream(encrypted.Encode(password)));
        }

        #endregion Passwords

        #region Hex text

        /// <summary>
        /// Two hex digits per byte with no separators, uppercase or lowercase.
        /// </summary>
        public static string ToHexString(byte[] bytes, bool upperCase)
        {
            string hex = HexParser.Reverse(bytes);
            return upperCase ? hex : hex.ToLowerInvariant();
        }

        /// <summary>
        /// Reverses ToHexString, in either case. Returns null for empty text.
        /// </summary>
        public static byte[] FromHexString(string hex)
        {
            return HexParser.Parse(hex);
        }

        #endregion Hex text

        /// <summary>
        /// Big-endian 16-bit value at start in buf.
        /// </summary>
        public static ushort GetUint16(byte[] buf, int start)
        {
            return GetUShortFromBuff(buf, start, ProcType.BigEndian);
        }
    }
}
