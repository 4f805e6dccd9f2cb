namespace SytaDor.auth
{
    /// <summary>
    /// Token request of the ASCII protocol: it carries only the legacy encrypted password. The
    /// I18N twin is NnmTokenRequestI18N (0x8073).
    /// </summary>
    public class NnmTokenRequest : NtiNetMsg
    {
        public const int OP_CODE = 0x73;                        //       115
        public string Username { get; set; }
        public string EncryptedPassword { get; set; }

        public NnmTokenRequest()
        {
            EncryptedPassword = Username = string.Empty;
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
