/*
 * Reuses NnmUserListResponseI18N and its I18N EchoUserFile, but reports opcode 0x8202 and visits
 * as itself.
 */
namespace SytaDor.Adcc
{
    public class NnmUserListSaveI18N : NnmUserListResponseI18N
    {
        public new const int OP_CODE = 0x8202;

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
