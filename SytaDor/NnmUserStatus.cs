/*
 * Message with op code 0x0051 that pairs a UserID with a flag saying whether that record is
 * disabled.
 */
namespace SytaDor
{
    public class NnmUserStatus : NtiNetMsg
    {
        public const int OP_CODE = 0x0051;

        public int UserID;
        public bool RecordDisabled;

        public override int OpCode { get { return OP_CODE; } }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
