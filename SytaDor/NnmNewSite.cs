namespace SytaDor
{
    /// <summary>
    /// Announces a new site; the site list travels behind a 16-bit length prefix.
    /// </summary>
    public class NnmNewSite : NtiNetMsg
    {
        public const int OP_CODE = 0x0012;

        public NtiSiteList SiteList { get; set; }

        public override int OpCode { get { return OP_CODE; } }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
