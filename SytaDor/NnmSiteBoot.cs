/*
 * Site reboot request with op code 0x2D that carries a site number in FromSite and is dispatched
 * to visitors through Accept.
 */
namespace SytaDor
{
    // request that the site be rebooted
    public class NnmSiteBoot : NtiNetMsg
    {
        public const int OP_CODE = 0x2D;
        override public int OpCode
        {
            get { return OP_CODE; }
        }

        override public void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public int FromSite
        {
            get;
            set;
        }
    }
}
