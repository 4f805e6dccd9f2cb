/*
 * Real-time message with op code 102 that carries one flag, BsiTransmitting, and derives from
 * NtiRtdMsg.
 */
namespace SytaDor.rtd
{
    public class NnmBsiTransmitting : NtiRtdMsg
    {
        public const int OP_CODE = 102; // x66

        public bool BsiTransmitting;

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
