/*
 * A network message with opcode 515 and no payload fields, which dispatches itself to the visitor.
 */
namespace SytaDor.Adcc
{
    public class AnmAdccConfigurationReq : NtiNetMsg
    {
        public const int OP_CODE = 515;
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
