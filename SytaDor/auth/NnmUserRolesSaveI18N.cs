/*
 * I18N role payload under opcode 0x8084; Accept casts to the base type so visitors handle it
 * through the response overload.
 */
namespace SytaDor.auth
{
    public class NnmUserRolesSaveI18N : NnmUserRolesRespI18N
    {
        public new const int OP_CODE = 0x8084;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit((NnmUserRolesRespI18N)this); }
    }
}
