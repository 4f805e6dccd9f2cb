namespace SytaDor.Adcc
{
    /// <summary>
    /// This is a request server for user list file
    /// </summary>
    public class NnmUserListReq : NtiNetMsg
    {
        /// <summary>
        /// Carries no payload. The reply is a user list response.
        /// </summary>
        public const int OP_CODE = 0x200;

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
