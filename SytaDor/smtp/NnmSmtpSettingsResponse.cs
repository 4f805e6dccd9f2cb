/*
 * Message with op code 0x009F that returns SMTP settings.
 */
namespace SytaDor.smtp
{
    public class NnmSmtpSettingsResponse : NtiNetMsg
    {
        public const int OP_CODE = 0x009F;

        /// <summary>
        /// Starts as a default NtiSmtpSettings, so SmtpSettings is non-null until a caller assigns
        /// another object or null.
        /// </summary>
        private NtiSmtpSettings settings = new NtiSmtpSettings();

        public NnmSmtpSettingsResponse() {}

        public NtiSmtpSettings SmtpSettings
        {
            get { return settings;  }
            set { settings = value; }
        }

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
