namespace SytaDor.Adcc
{
    using System.Collections;
    using System.Collections.Generic;

    /// <summary>
    /// This is I18N list of echo users that extends from LinkedList.
    /// </summary>
    public class EchoUserListI18N : LinkedList<EchoUserI18N>, INtiNetMsgElement
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public EchoUserListI18N()
            : base()
        {
        }

        /// <summary>
        /// Copy constructor is to copy list of users to create a new list.
        /// </summary>
        /// <param name="userList">User list to be copied</param>
        public EchoUserListI18N(IEnumerable<EchoUserI18N> userList)
            : base(userList)
        {
        }

        /// <summary>
        /// A constructor that copies legacy user list to I18N user lisst
        /// </summary>
        /// <param name="userList"></param>
        public EchoUserListI18N(IEnumerable<EchoUserLegacy> userList)
        {
            foreach (EchoUserLegacy user in userList)
            {
                EchoUserI18N i18NUser = new EchoUserI18N(user);
                AddLast(i18NUser);
            }
        }

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
