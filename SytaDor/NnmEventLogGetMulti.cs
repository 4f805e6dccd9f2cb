namespace SytaDor
{
    /// <summary>
    /// This implements the request for the event log information where multiple messages
    /// are sent on a single request.
    /// </summary>
    public class NnmEventLogGetMulti : NtiNetMsg
    {
        /// <summary>
        /// One request draws several event log messages in reply, so a receiver should expect more
        /// than one response.
        /// </summary>
        public const int OP_CODE = 0xb9;
        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
