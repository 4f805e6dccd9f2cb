namespace SytaDor.rtd
{
    /// <summary>
    /// Real time data message that reports a removed resource.
    /// </summary>
    public class NnmResourceRemovedRtd : NnmResourceAddedRtd
    {
        /// <summary>
        /// The operation code of this message.
        /// </summary>
        public new const int OP_CODE = 73;

        /// <summary>
        /// Gets the operation code of this message.
        /// </summary>
        public override int OpCode
        {
            // The opcode property is virtual, so code that holds this object through its base type
            // still gets 73. Reading the OP_CODE constant through the base type gives 72.
            get { return OP_CODE; }
        }
    }
}
