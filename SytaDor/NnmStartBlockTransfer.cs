/*
 * Request to start a block transfer, with op code 0xc0, that holds the site numbers SrcSite and
 * TgtSite and is handed to visitors through Accept.
 */
namespace SytaDor
{
    /// <summary>
    /// This implements the start block transfer request message.
    /// </summary>
    public class NnmStartBlockTransfer : NtiNetMsg
    {
        public const int OP_CODE = 0xc0;
        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public int SrcSite
        {
            get;
            set;
        }

        public int TgtSite
        {
            get;
            set;
        }
    }
}
