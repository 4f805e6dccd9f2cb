/*
 * Network message with opcode 0x0407 that returns, for one SuId, its Repeater, Slot, window index,
 * initial frame, frame type and report interval index as settable properties; Accept routes it to
 * the visitor.
 */
namespace SytaDor.Fgps
{
    public class NnmFgpsFindUserResponse : NtiNetMsg
    {
        #region Properties
        public override int OpCode { get { return OP_CODE; } }

        public int SuId { get; set; }
        public int Repeater { get; set; }
        public int Slot { get; set; }
        public int WindowIndex { get; set; }
        public int InitialFrame { get; set; }
        public FgpsFrameType FrameType { get; set; }
        public int ReportIntervalIndex { get; set; }
        #endregion // Properties

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public const int OP_CODE = 0x0407;
    }
}
