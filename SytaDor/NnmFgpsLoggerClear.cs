namespace SytaDor
{
    /// <summary>
    /// Body-less protocol message identified only by its op code.
    /// </summary>
    public class NnmFgpsLoggerClear : NtiNetMsg
    {
        /// <summary>
        /// The op code for this message type
        /// </summary>
        public const int OP_CODE = 0x0061;

        /// <summary>
        /// Constructor
        /// </summary>
        public NnmFgpsLoggerClear() { }

        /// <summary>
        /// Returns the defined op code for this message type
        /// </summary>
        public override int OpCode
        {
            get
            {
                return OP_CODE;
            }
        }

        /// <summary>
        /// Called by sub-system to invoke some message visitor behaviour or
        /// to decode or encode, the message!
        /// </summary>
        /// <param name="visitor">The NtiNetMesg visitor class to call back!</param>
        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            // The cast selects the visitor's NtiNetMsg overload rather than a type-specific one.
            visitor.Visit((NtiNetMsg)this);
        }
    }
}
