namespace SytaDor.Failover
{
    /// <summary>
    /// Represents an ACK to the FailoverConfigReq
    /// </summary>
    public class NnmFailoverConfigResp : NtiNetMsg
    {
        /// <summary>
        /// The set message derives from this class and overrides OpCode, so the two are told apart
        /// on the wire by 172 versus 173.
        /// </summary>
        public const int OP_CODE = 172;

        /// <summary>
        /// Failover config info
        /// </summary>
        public FailoverConfig Config { get; set; }

        /// <summary>
        /// Creates an instance of NnmFailoverConfigResp
        /// </summary>
        public NnmFailoverConfigResp()
        {
            Config = new FailoverConfig();
        }

        /// <summary>
        /// Returns the OP_CODE that identifies this message on the wire  
        /// </summary>
        public override int OpCode
        {
            get { return OP_CODE; }
        }


        /// <summary>
        /// Subclasses inherit this Accept, so the visitor receives them typed as the response.
        /// </summary>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
