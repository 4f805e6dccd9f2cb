using System.Linq;

namespace SytaDor
{
    /// <summary>
    /// Reply to NnmLoginRequest, with op code 0xE000 plus one.
    /// </summary>
    public class NnmLoginResponse : NtiNetMsg
    {

        /// <summary>
        /// The operation code for login response.
        /// </summary>
        public const int OP_CODE = 0xE001;

        /// <summary>
        /// An enumerated type holding the possible server responses for login attempts from the client.
        /// </summary>
        public enum NnmLoginResponseTypes
        {
            /// <summary>
            /// These are numeric codes on the wire; existing values must not be reordered.
            /// </summary>
            RESP_OK_SUCCESS = 0,
            RESP_INVALID_USERNAME_PASSWORD,
        }

        /// <summary>
        /// A holder for the type of response.
        /// </summary>
        private NnmLoginResponseTypes response;

        override public int OpCode
        {
            get { return OP_CODE; }
        }

        public NnmLoginResponseTypes Response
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
