/*
 * A network message with opcode 518 and no payload fields, which dispatches itself to the visitor.
 */
namespace SytaDor.Adcc
{
    public class AnmAirtimeClearNetwork : NtiNetMsg
    {
        public const int OP_CODE = 518;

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
