using System.Linq;

namespace SytaDor
{
    /// <summary>
    /// Reply to NnmChangePasswordRequest, with op code 0xE002 plus one.
    /// </summary>
    public class NnmChangePasswordResponse : NtiNetMsg
    {

        /// <summary>
        /// The operation code for change password response.
        /// </summary>
        public const int OP_CODE = 0xE003;

        /// <summary>
        /// An enumerated type holding the possible server responses for change password attempts from the client.
        /// </summary>
        public enum NnmChangePasswordResponseTypes
        {
            /// <summary>
            /// These are numeric codes on the wire, so members must keep their values; new ones go
            /// at the end.
            /// </summary>
            RESP_OK_SUCCESS = 0,
            RESP_UNKNOWN_USERNAME,
            RESP_ERROR_SAVING_PASSWORD,
        }

        /// <summary>
        /// A holder for the type of response.
        /// </summary>
        private NnmChangePasswordResponseTypes response;

        override public int OpCode
        {
            get { return OP_CODE; }
        }

        public NnmChangePasswordResponseTypes Response
        {
            get { return response; }
            set { response = value; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
