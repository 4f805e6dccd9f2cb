namespace SytaDor.Adcc
{
    using System;
    using SytaDor.auth;
    using SytaDor.Encryption;

    /// <summary>
    /// This class contains echo user credentials including password.
    /// This is an I18N class that is similar to EchoUserLegacy class 
    ///  except this password is not limited to legacy encoding mechanism
    /// </summary>
    public class EchoUserI18N : EchoUser
    {
        public const int REC_VERSION = 1;

        /// <summary>
        /// Defines the I18N password encoding type
        /// </summary>
        public RoleEncodingType EncodeType { get; set; }

        /// <summary>
        /// Default constructor implicitly sets the password encoding type to Utf8
        /// </summary>
        public EchoUserI18N()
        {
            EncodeType = RoleEncodingType.Utf8;
        }

        /// <summary>
        /// Copy constructor is to copy a new user instance to this existing user instance.
        /// </summary>
        /// <param name="copyUser">User instance to be copied</param>
        public EchoUserI18N(EchoUserI18N copyUser)
            : base(copyUser)
        {
            EncodeType = copyUser.EncodeType;
        }

        /// <summary>
        /// Copy constructor is to copy a new user instance from the legacy user that is passed in
        /// The password encoding type is always SmallAscii for legacy.
        /// </summary>
        /// <param name="legacyUser">Legacy user instance where the data is copied from</param>
        public EchoUserI18N(EchoUserLegacy legacyUser)
            : base(legacyUser)
        {
            // Legacy passwords are limited to small ASCII, so the encoding type is fixed
            // regardless of the source.
            EncodeType = RoleEncodingType.SmallAscii;
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// The password is UTF-8 encoded, encrypted with XrtClientConfigStorageCrypto, then Base64
        /// encoded. The sn argument is not used. A null UserPassword makes GetBytes throw.
        /// </summary>
        public static string GetXmlEncodedPassword(string sn, EchoUserI18N user)
        {
            // Get the bytes of the string
            var bytesToEncrypt = System.Text.Encoding.UTF8.GetBytes(user.UserPassword);
            var drarizaStoragePassphrase = new XrtClientConfigStorageCrypto();
            var encryptedBytes = drarizaStoragePassphrase.Encrypt(bytesToEncrypt);
            return (Convert.ToBase64String(encryptedBytes));
        }

        /// <summary>
        /// Reverses GetXmlEncodedPassword. Input that is not Base64 throws FormatException.
        /// </summary>
        public static string GetDecodedPassword(string sn, string encodedPass)
        {
            var encryptedBytes = Convert.FromBase64String(encodedPass);
            var drarizaStoragePassphrase = new XrtClientConfigStorageCrypto();
            var decryptedBytesRaw = drarizaStoragePassphrase.Decrypt(encryptedBytes);
            return System.Text.Encoding.UTF8.GetString(decryptedBytesRaw);
        }
    }
}
