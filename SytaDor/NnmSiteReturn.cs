/*
 * Network message with op code 0x0021 that carries an NtiSiteList; SiteList is null unless it is
 * passed to the constructor or set afterwards.
 */
namespace SytaDor
{
    public class NnmSiteReturn : NtiNetMsg
    {
        public const int OP_CODE = 0x0021;

        public NtiSiteList SiteList { get; set; }

        public NnmSiteReturn() {}

        public NnmSiteReturn(NtiSiteList siteList)
        {
            SiteList = siteList;
        }

        public override int OpCode { get { return OP_CODE; } }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
