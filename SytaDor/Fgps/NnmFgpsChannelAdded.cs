/*
 * Network message with opcode 0x040A that carries one superframe header; Accept hands this
 * instance to the visitor's overload for this type.
 */
namespace SytaDor.Fgps
{
    public class NnmFgpsChannelAdded : NtiNetMsg
    {
        #region Properties
        public override int OpCode { get { return OP_CODE; } }

        public NtiFgpsSuperframeHeader Header { get; set; }
        #endregion Properties

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public const int OP_CODE = 0x040A;
    }
}
