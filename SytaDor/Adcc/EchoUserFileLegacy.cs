namespace SytaDor.Adcc
{
    /// <summary>
    /// This is the legacy file object containing the list of echo users.
    /// </summary>
    public class EchoUserFileLegacy : INtiNetMsgElement
    {
        public EchoUserListLegacy EchoUserList = new EchoUserListLegacy();

        public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
