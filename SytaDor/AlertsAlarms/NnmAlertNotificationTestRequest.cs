/*
 * Message under op code 164 that carries a single fault notification group, handed to a visitor
 * through Accept.
 */
namespace SytaDor.AlertsAlarms
{
    public class NnmAlertNotificationTestRequest : NtiNetMsg
    {
        public const int OP_CODE = 164;
        public override int OpCode
        {
            get
            {
                return OP_CODE;
            }
        }

        /// <summary>
        /// Public field with no default, so it stays null when the parameterless constructor is
        /// used.
        /// </summary>
        public NtiFaultNotificationGroup TestNotificationGroup;

        public NnmAlertNotificationTestRequest() 
        {
        }

        public NnmAlertNotificationTestRequest(NtiFaultNotificationGroup testFaultNotification)
        {
            this.TestNotificationGroup = testFaultNotification;
        }

        #region NetMsgElement Members

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
