/*
 * Message with opcode 0x83 carrying a legacy user role file, which the constructor creates empty
 * so the property is not null by default.
 */
namespace SytaDor.auth
{
    public class NnmUserRolesResp : NtiNetMsg
    {
        public const int OP_CODE = 0x83;
        public override int OpCode { get { return OP_CODE; } }
        public override void Accept(INtiNetMsgElementVisitor visitor) { visitor.Visit(this); }

        public NtiUserRoleFileLegacy UserRoleFile { get; set; }

        public NnmUserRolesResp()
        {
            UserRoleFile = new NtiUserRoleFileLegacy();
        }
    }
}
