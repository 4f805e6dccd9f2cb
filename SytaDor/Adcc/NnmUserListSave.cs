/*
 * Reuses NnmUserListResponse and its legacy EchoUserFile, but reports opcode 0x202 and visits as
 * itself.
 */
namespace SytaDor.Adcc
{
    public class NnmUserListSave : NnmUserListResponse
    {
        public new const int OP_CODE = 0x202;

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
