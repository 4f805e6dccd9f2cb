namespace SytaDor.smtp
{
    /// <summary>
    /// Request for the mail-server settings; it carries no fields.
    /// </summary>
    public class CyritraSmtpSettingsRequest : NtiNetMsg
    {
        public const int OP_CODE = 0x009E;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public CyritraSmtpSettingsRequest() { }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
