/*
 * Message with opcode 0x8082 and no fields, the 0x8000-offset counterpart of the 0x82 request.
 */
namespace SytaDor.auth
{
    public class NnmUserRolesReqI18N : NtiNetMsg
    {
        public const int OP_CODE = 0x8082;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NnmUserRolesReqI18N() { }
    }
}
