/*
 * Message with opcode 0x8073 sending a username and two encrypted passwords, one current and one
 * legacy. Its opcode is 0x73 plus 0x8000, the same offset the other I18N messages add to their
 * base opcodes.
 */
namespace SytaDor.auth
{
    public class NnmTokenRequestI18N : NtiNetMsg
    {
        public const int OP_CODE = 0x8073;
        public string Username { get; set; }
        public string EncryptedLegacyPassword { get; set; }
        public string EncryptedPassword { get; set; }

        public NnmTokenRequestI18N()
        {
            // The chained assignment sets all three to empty, so a default instance holds no
            // nulls.
            EncryptedPassword = EncryptedLegacyPassword = Username = string.Empty;
        }

        /// <summary>
        /// The current password comes before the legacy one in the arguments, unlike the order of
        /// the properties.
        /// </summary>
        public NnmTokenRequestI18N(string username, string encryptedPassword, string encryptedPasswordLegacy)
        {
            Username = username;
            EncryptedPassword = encryptedPassword;
            EncryptedLegacyPassword = encryptedPasswordLegacy;
        }

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
