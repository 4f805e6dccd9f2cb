namespace SytaDor.rtd
{
    /// <summary>
    /// Real time data message that reports a change of a session state.
    /// </summary>
    public class NnmSessionStateChange : NtiRtdMsg
    {
        /// <summary>
        /// The operation code of this message.
        /// </summary>
        public const int OP_CODE = 74;

        /// <summary>
        /// The new state of the session.
        /// </summary>
        public int SessionState;

        /// <summary>
        /// The id of the session.
        /// </summary>
        public Tuuid SessionId = new Tuuid();

        /// <summary>
        /// Gets the operation code of this message.
        /// </summary>
        public override int OpCode
        {
            // The opcode is 74, and SessionState carries the new state.
            get { return OP_CODE; }
        }

        /// <summary>
        /// Accepts a visitor to use in the visitor pattern.
        /// </summary>
        /// <param name="visitor">A class of type INtiNetMsgElementVisitor.</param>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            // This Accept dispatches to the NnmSessionStateChange overload of Visit.
            visitor.Visit(this);
        }
    }
}
