namespace SytaDor.rtd
{
    /// <summary>
    /// Real time data message that reports an added resource.
    /// </summary>
    public class NnmResourceAddedRtd : NtiRtdMsg
    {
        /// <summary>
        /// The operation code of this message.
        /// </summary>
        public const int OP_CODE = 72;

        /// <summary>
        /// The mask of the peer status bits.
        /// </summary>
        public const int PM_PEER_STATUS_MASK = 192;

        /// <summary>
        /// The type of the resource.
        /// </summary>
        public int ResourceType;

        /// <summary>
        /// The peer mode of the resource.
        /// </summary>
        public RepeaterStatus PeerMode;

        /// <summary>
        /// Whether the resource is in a peer mode other than PM_PS_ENABLED.
        /// </summary>
        public bool isExitMode
        {
            get { return PeerMode != RepeaterStatus.PM_PS_ENABLED; }
        }

        /// <summary>
        /// Gets the operation code of this message.
        /// </summary>
        public override int OpCode
        {
            // PM_PEER_STATUS_MASK is 192, which is 0xC0, the top two bits of a byte.
            get { return OP_CODE; }
        }

        /// <summary>
        /// Accepts a visitor to use in the visitor pattern.
        /// </summary>
        /// <param name="visitor">A class of type INtiNetMsgElementVisitor.</param>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            // The removed-resource subclass does not override this Accept, so it reaches the
            // visitor through this same call typed as NnmResourceAddedRtd.
            visitor.Visit(this);
        }
    }
}
