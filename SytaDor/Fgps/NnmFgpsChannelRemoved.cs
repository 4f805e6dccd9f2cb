/*
 * Network message with opcode 0x0405 that names a Repeater and Slot plus a FgpsChRemoveReason;
 * Accept passes it to the visitor's overload for this type.
 */
namespace SytaDor.Fgps
{
    public class NnmFgpsChannelRemoved : NtiNetMsg
    {
        /// <summary>
        /// Cause given when a channel is removed; the numeric values follow declaration order,
        /// starting at zero.
        /// </summary>
        public enum FgpsChRemoveReason
        {
            NoUsersOrLastUserDeallocated,
            ChannelRollover,
            FgpsReallocation,
            ResourceNotAvailable
        }

        #region Properties
        public override int OpCode { get { return OP_CODE; } }

        public int Repeater { get; set; }

        public int Slot { get; set; }
        
        public FgpsChRemoveReason RemoveReason { get; set; }
        #endregion Properties

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public const int OP_CODE = 0x0405;
    }
}
