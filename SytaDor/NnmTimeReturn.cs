/*
 * Reuses the TimeString field and Accept method of NnmTimeSet, changing only the op code, to 0x59.
 */
namespace SytaDor
{
    public class NnmTimeReturn : NnmTimeSet
    {
        public const int OP_CODE = 0x59;

        public override int OpCode
        {
            get { return OP_CODE; }
        }
    }
}
