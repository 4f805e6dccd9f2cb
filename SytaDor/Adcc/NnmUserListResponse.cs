namespace SytaDor.Adcc
{
    using SytaDor;
    using SytaDor.Adcc;
    using SytaDor.auth;
    using SytaDor.Util;

    /// <summary>
    /// This is a response to DRARIZA or XRT of user list message
    /// </summary>
    public class NnmUserListResponse : NtiNetMsg
    {
        public const int OP_CODE = 0x201;
        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        /// <summary>
        /// Legacy-format payload. NnmUserListResponseI18N carries the I18N file.
        /// </summary>
        public EchoUserFileLegacy EchoUserFile = new EchoUserFileLegacy();
    }
}
