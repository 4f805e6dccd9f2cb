/*
 * Message with op code 0x00A0 that carries SMTP settings to be stored.
 */
namespace SytaDor.smtp
{
    public class NnmSmtpSettingsStore : NtiNetMsg
    {
        public const int OP_CODE = 0x00A0;

        private NtiSmtpSettings settings = new NtiSmtpSettings();

        public NnmSmtpSettingsStore()
        {
        }

        public NnmSmtpSettingsStore(NtiSmtpSettings settings)
        {
            // Keeps the caller's own object, so later edits to it show up in this message, and
            // passing null leaves SmtpSettings null.
            this.settings = settings;
        }

        public NtiSmtpSettings SmtpSettings
        {
            get { return settings; }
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
