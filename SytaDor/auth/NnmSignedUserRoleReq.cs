/*
 * Message with opcode 0x7a naming a user; the parameterless constructor leaves the name empty, and
 * the other constructor stores the name it is given.
 */
namespace SytaDor.auth
{
    public class NnmSignedUserRoleReq : NtiNetMsg
    {
        public const int OP_CODE = 0x7a;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public string userName = "";
        public NnmSignedUserRoleReq() { }
        public NnmSignedUserRoleReq(string ur) { userName = ur; }
    }
}
