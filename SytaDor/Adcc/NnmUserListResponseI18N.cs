namespace SytaDor.Adcc
{
    using SytaDor;
    using SytaDor.Adcc;
    using SytaDor.auth;
    using SytaDor.Util;

    /// <summary>
    /// This is a response to DRARIZA or XRT of user list message encoding I18N
    /// </summary>
    public class NnmUserListResponseI18N : NtiNetMsg
    {
        /// <summary>
        /// The I18N opcodes are the legacy ones with bit 0x8000 set: 0x201 becomes 0x8201.
        /// </summary>
        public const int OP_CODE = 0x8201;
        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public EchoUserFileI18N EchoUserFile = new EchoUserFileI18N();
    }
}
