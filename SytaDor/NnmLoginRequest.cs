/*
 * Login request message with op code 0xE000 that holds credentials and is handed to visitors
 * through Accept.
 */
namespace SytaDor
{
    public class NnmLoginRequest : NtiNetMsg
    {
        /// <summary>
        /// The operation code for login request.
        /// </summary>
        public const int OP_CODE = 0xE000;

        override public int OpCode
        {
            get { return OP_CODE; }
        }

        /// <summary>
        /// Unlike the change-password request, this field has no initializer, so it stays null
        /// until the constructor or the setter supplies a value.
        /// </summary>
        private EchoConnectorLoginCredentials loginCredentials;

        public EchoConnectorLoginCredentials LoginCredentials
        {
            get { return loginCredentials; }
            set { loginCredentials = value; }
        }

        public NnmLoginRequest()
        {
            
        }

        public NnmLoginRequest(EchoConnectorLoginCredentials loginCredentials)
        {
            this.loginCredentials = loginCredentials;
        }
        
        /// <summary>
        /// Passes itself to the visitor's Visit, so the visitor handles it as this message type.
        /// </summary>
        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
