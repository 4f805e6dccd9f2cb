/*
 * Message with opcode 0x82 and no fields; its I18N variant uses 0x8082.
 */
namespace SytaDor.auth
{
    public class NnmUserRolesReq : NtiNetMsg
    {
        public const int OP_CODE = 0x82;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmUserRolesReq() { }
    }
}
