/*
 * Network message with op code 0x00D6 carrying one SiteId, which starts at zero; Accept dispatches
 * it to the visitor.
 */
namespace SytaDor
{
    public class NnmGroupRestrictSiteConflict : NtiNetMsg
    {
        public const int OP_CODE = 0x00D6;
        public int SiteId = new int();

        public override int OpCode
        {
            get
            {
                return OP_CODE;
            }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
