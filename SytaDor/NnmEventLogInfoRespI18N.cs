/*
 * Network message, op code 0x8093, carrying Count and Size as 64-bit values; Accept dispatches it
 * to the visitor.
 */
namespace SytaDor
{
    public class NnmEventLogInfoRespI18N : NtiNetMsg
    {
        public const int OP_CODE = 0x8093;
        public long Count;
        public long Size;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
