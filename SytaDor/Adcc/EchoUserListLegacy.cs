namespace SytaDor.Adcc
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// This is a list of echo users that extends from LinkedList.
    /// This is a legacy class similar to EchoUserList in NtiListeners.
    /// </summary>
    public class EchoUserListLegacy : LinkedList<EchoUserLegacy>, INtiNetMsgElement
    {
        /// <summary>
        /// Default constructor. It creates a new list in each invocation.
        /// </summary>
        public EchoUserListLegacy()
            : base()
        {
        }

        /// <summary>
        /// Copy constructor is to copy list of users to create a new list.
        /// </summary>
        /// <param name="userList">User list to be copied</param>
        public EchoUserListLegacy(IEnumerable<EchoUserLegacy> userList)
            : base(userList)
        {
        }

        /// <summary>
        /// A constructor that copies I18N user list to legacy user list
        /// </summary>
        /// <param name="userList"></param>
        public EchoUserListLegacy(IEnumerable<EchoUserI18N> userList)
        {
            foreach (EchoUserI18N user in userList)
            {
                EchoUserLegacy legUser = new EchoUserLegacy(user);
                AddLast(legUser);
            }
        }

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
