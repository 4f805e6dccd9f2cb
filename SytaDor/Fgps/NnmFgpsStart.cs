/*
 * Network message with opcode 0x0400 and no payload; only its type carries meaning, and Accept
 * routes it to the visitor.
 */
namespace SytaDor.Fgps
{
    public class NnmFgpsStart : NtiNetMsg
    {
        #region Properties
        public override int OpCode { get { return OP_CODE; } }
        #endregion Properties

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public const int OP_CODE = 0x0400;
    }
}
