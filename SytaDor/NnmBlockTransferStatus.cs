namespace SytaDor
{
    /// <summary> This implements the block transfer status response message. </summary>
    public class NnmBlockTransferStatus : NtiNetMsg
    {
        /// <summary>
        /// Response to NnmStartBlockTransfer, whose op code 0xc0 comes just before this one.
        /// </summary>
        public const int OP_CODE = 191; // 0xbf
        public override int OpCode
        {
            get { return OP_CODE; }
        }

        // site number
        public int SiteNo
        {
            get;
            set;
        }

        // status of operation
        public Util.ComEnum.BtStatus Status
        {
            get;
            set;
        }

        // pecentage of xfer completed
        public int PercentComplete
        {
            get;
            set;
        }

        /// <summary>
        /// The visitor picks its Visit overload from the static type of this, so every message
        /// class needs its own Accept override.
        /// </summary>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }        
    }
}
