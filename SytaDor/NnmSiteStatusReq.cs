/*
 * Request with op code 0x003A for the status of the site given by SiteNo; GetUnits is a flag sent
 * along with it.
 */
namespace SytaDor
{
    public class NnmSiteStatusReq : NtiNetMsg
    {
        public const int OP_CODE = 0x003A;
        public int SiteNo;
        public bool GetUnits;

        public override int OpCode { get { return OP_CODE; } }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        public NnmSiteStatusReq() {}
    }
}
