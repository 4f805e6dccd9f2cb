namespace SytaDor.rtd
{
    /// <summary>
    /// Real time data message that reports a new session.
    /// </summary>
    public class NnmNewSessionRtd : NtiRtdMsg
    {
        /// <summary>
        /// The operation code of this message.
        /// </summary>
        public const int OP_CODE = 61;

        /// <summary>
        /// The type of the session.
        /// </summary>
        public int SessionType;

        /// <summary>
        /// The id of the session source.
        /// </summary>
        public int SourceId;

        /// <summary>
        /// The id of the session target.
        /// </summary>
        public int TargetId;

        /// <summary>
        /// The state of the session.
        /// </summary>
        public int SessionState;

        /// <summary>
        /// The priority of the session.
        /// </summary>
        public int Priority;

        /// <summary>
        /// The id of the new session.
        /// </summary>
        public Tuuid SessionId = new Tuuid();

        /// <summary>
        /// Gets the operation code of this message.
        /// </summary>
        public override int OpCode
        {
            // The opcode is 61 for every instance, and SessionId gets a new random value per
            // instance unless it is overwritten.
            get { return OP_CODE; }
        }

        /// <summary>
        /// Accepts a visitor to use in the visitor pattern.
        /// </summary>
        /// <param name="visitor">A class of type INtiNetMsgElementVisitor.</param>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            // This Accept dispatches to the NnmNewSessionRtd overload of Visit.
            visitor.Visit(this);
        }
    }
}
