/*
 * Fieldless message with op code 84; unlike the other messages in this namespace, it derives from
 * NtiNetMsg and not from NtiRtdMsg.
 */
namespace SytaDor.rtd
{
    public class NnmWatchRtd : NtiNetMsg
    {
        public const int OP_CODE = 84; // 0x54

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
