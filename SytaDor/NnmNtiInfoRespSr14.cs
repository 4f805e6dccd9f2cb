/*
 * Same fields and visitor dispatch as NnmNtiInfoResp, sent under op code 0x8043.
 */
namespace SytaDor
{
    public class NnmNtiInfoRespSr14 : NnmNtiInfoResp
    {
        public const int OP_CODE = 32835;//0x8043

        public override int OpCode
        {
            get { return OP_CODE; }
        }
    }
}
