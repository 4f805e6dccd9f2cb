namespace SytaDor.Failover
{
    /// <summary>
    /// Represents a request to set the failover config on the board
    /// </summary>
    public class NnmFailoverConfigSet : NnmFailoverConfigResp
    {
        /// <summary>
        /// Carries the same config payload as its base; only the op code differs.
        /// </summary>
        public const int OP_CODE = 173;

        /// <summary>
        /// Returns the OP_CODE that identifies this message on the wire  
        /// </summary>
        public override int OpCode
        {
            get {return OP_CODE;}
        }

    }
}
