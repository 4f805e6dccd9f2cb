/*
 * Message with opcode 0x8083 carrying an I18N user role file, created empty in the constructor;
 * NnmUserRolesSaveI18N derives from it.
 */
namespace SytaDor.auth
{
    public class NnmUserRolesRespI18N : NtiNetMsg
    {
        public const int OP_CODE = 0x8083;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NtiUserRoleFileI18N UserRoleFile { get; set; }

        public NnmUserRolesRespI18N()
        {
            UserRoleFile = new NtiUserRoleFileI18N();
        }
    }
}
