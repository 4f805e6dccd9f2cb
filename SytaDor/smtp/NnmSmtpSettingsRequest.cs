/*
 * Fieldless message with op code 0x009E; because it carries no data, a visitor recognises it by
 * its type alone.
 */
namespace SytaDor.smtp
{
    public class NnmSmtpSettingsRequest : NtiNetMsg
    {
        public const int OP_CODE = 0x009E;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public NnmSmtpSettingsRequest() { }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
