namespace SytaDor.Adcc
{
    /// <summary>
    /// This class contains echo user credentials including password.
    /// This is the legacy class similar to EchoUser in NtiListeners.
    /// ie., It limits password value encoding to small ASCII values only.
    /// </summary>
    public class EchoUserLegacy : EchoUser
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public EchoUserLegacy()
        {
        }

        /// <summary>
        /// Copy constructor is to copy a new user instance to this existing user instance.
        /// </summary>
        /// <param name="copyUser">User instance to be copied</param>
        public EchoUserLegacy(EchoUser copyUser)
            : base(copyUser)
        {
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
