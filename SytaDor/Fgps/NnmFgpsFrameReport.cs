/*
 * Network message with opcode 0x0404 that carries a whole superframe, the same type the historical
 * data file collects; Accept routes it to the visitor.
 */
namespace SytaDor.Fgps
{
    public class NnmFgpsFrameReport : NtiNetMsg
    {
        #region Properties
        public override int OpCode { get { return OP_CODE; } }

        public NtiFgpsSuperframe Superframe { get; set; }
        #endregion Properties

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public const int OP_CODE = 0x0404;
    }
}
