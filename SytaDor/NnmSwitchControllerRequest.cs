/*
 * Fieldless request with op code 0x00AA; because it carries no data, a visitor handles it by its
 * type alone.
 */
namespace SytaDor
{
    public class NnmSwitchControllerRequest : NtiNetMsg
    {
        public const int OP_CODE = 0x00AA;

        public NnmSwitchControllerRequest() {}

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
