/*
 * Reuses the user list response layout unchanged but reports its own opcode, 514, through OpCode.
 */
namespace SytaDor.Adcc
{
    public class EchoUserListSave : EnmUserListResponse
    {
        public new const int OP_CODE = 514;

        #region Parameters
        public override int OpCode
        {
            get
            {
                return EchoUserListSave.OP_CODE;
            }
        }
        #endregion
    }
}
