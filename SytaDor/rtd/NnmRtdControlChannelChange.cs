/*
 * Message under op code 176 that reports a control channel change as two integers, old then new,
 * both 0 until assigned.
 */
namespace SytaDor.rtd
{
    // NNM(client) -> NTI(server)
    public class NnmRtdControlChannelChange : NtiRtdMsg
    {
        public const int OP_CODE = 176;
        public int OldControlChannel;
        public int NewControlChannel;
        public NnmRtdControlChannelChange()
        {

        }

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
