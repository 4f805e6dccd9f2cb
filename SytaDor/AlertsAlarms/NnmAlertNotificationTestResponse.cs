/*
 * Message with opcode 0xa5 that carries a text log of the e-mail attempt and an SMTP failure type
 * back to the sender; visitors handle it through Accept.
 */
namespace SytaDor.AlertsAlarms
{
    public class NnmAlertNotificationTestResponse : NtiNetMsg
    {
        public const int OP_CODE = 0xa5;
        public override int OpCode
        {
            get { return OP_CODE; }
        }
        /// <summary>
        /// Starts empty rather than null, so readers get a string even when no log was set.
        /// </summary>
        private string emailLog = "";
        public string EmailLog
        {
            get { return emailLog; }
            set { emailLog = value; }
        }

        private smtp.NtiSmtpFailureTypes failureType;
        public smtp.NtiSmtpFailureTypes FailureType
        {
            get { return failureType; }
            set { failureType = value; }
        }

        public NnmAlertNotificationTestResponse()
        {
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
