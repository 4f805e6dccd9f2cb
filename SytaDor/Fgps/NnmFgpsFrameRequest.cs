/*
 * Network message with opcode 0x0403 that names a Repeater, Slot and Frame number and carries no
 * other data; Accept routes it to the visitor.
 */
namespace SytaDor.Fgps
{
    public class NnmFgpsFrameRequest : NtiNetMsg
    {
        #region Properties
        public override int OpCode { get { return OP_CODE; } }

        public int Repeater { get; set; }

        public int Slot { get; set; }

        public int Frame { get; set; }
        #endregion Properties

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public const int OP_CODE = 0x0403;
    }
}
