/*
 * Change-password request message, identified by op code 0xE002, that carries login credentials
 * and hands itself to visitors through Accept.
 */
namespace SytaDor
{
    public class NnmChangePasswordRequest : NtiNetMsg
    {
        /// <summary>
        /// The operation code for change password request.
        /// </summary>
        public const int OP_CODE = 0xE002;

        override public int OpCode
        {
            get { return OP_CODE; }
        }

        /// <summary>
        /// Starts as a new credentials object, so a request made with the parameterless constructor
        /// has non-null credentials until something replaces them.
        /// </summary>
        private EchoConnectorLoginCredentials loginCredentials = new EchoConnectorLoginCredentials();

        public EchoConnectorLoginCredentials LoginCredentials
        {
            get { return loginCredentials; }
            set { loginCredentials = value; }
        }

        public NnmChangePasswordRequest()
        {

        }

        public NnmChangePasswordRequest(EchoConnectorLoginCredentials loginCredentials)
        {
            // Replaces the default instance with the caller's reference; passing null leaves the
            // credentials null.
            this.loginCredentials = loginCredentials;
        }
        
        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
