/*
 * Same legacy role payload as the response, sent under opcode 0x84; the inherited Accept visits it
 * as a response.
 */
namespace SytaDor.auth
{
    public class NnmUserRolesSave : NnmUserRolesResp
    {
        public new const int OP_CODE = 0x84;

        public NnmUserRolesSave()
            : base()
        {
        }

        public override int OpCode { get { return OP_CODE; } }
    }
}
