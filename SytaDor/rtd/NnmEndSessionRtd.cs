namespace SytaDor.rtd
{
    /// <summary>
    /// Real time data message that reports the end of a session.
    /// </summary>
    public class NnmEndSessionRtd : NtiRtdMsg
    {
        /// <summary>
        /// The operation code of this message.
        /// </summary>
        public const int OP_CODE = 69;

        /// <summary>
        /// The reason the session was shut down.
        /// </summary>
        public int ShutdownReason;

        /// <summary>
        /// The id of the session that ended.
        /// </summary>
        public Tuuid SessionId = new Tuuid();

        /// <summary>
        /// Gets the operation code of this message.
        /// </summary>
        public override int OpCode
        {
            // The opcode is fixed at 69 for every instance, whatever ShutdownReason holds.
            get { return OP_CODE; }
        }

        /// <summary>
        /// Accepts a visitor to use in the visitor pattern.
        /// </summary>
        /// <param name="visitor">A class of type INtiNetMsgElementVisitor.</param>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            // Visit is resolved by overload on this concrete type, so each message subclass needs
            // its own Accept to reach the right handler.
            visitor.Visit(this);
        }
    }
}
