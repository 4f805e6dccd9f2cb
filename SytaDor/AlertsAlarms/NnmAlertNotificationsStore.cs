/*
 * Message under op code 163 carrying a list of fault notification groups, shaped like the op code
 * 162 response but told apart by its op code and its own visitor overload.
 */
using System.Collections.Generic;

namespace SytaDor.AlertsAlarms
{
    public class NnmAlertNotificationsStore : NtiNetMsg
    {
        public const int OP_CODE = 163;
        
        public override int OpCode
        {
            get
            {
                return OP_CODE;
            }
        }

        /// <summary>
        /// Empty by default; the setter swaps in whatever list is given, null included.
        /// </summary>
        private List<NtiFaultNotificationGroup> faultNotificationList = new List<NtiFaultNotificationGroup>();
        public List<NtiFaultNotificationGroup> FaultNotificationList
        {
            get
            {
                return faultNotificationList;
            }

            set
            {
                faultNotificationList = value;
            }
        }

        public NnmAlertNotificationsStore()
        {
        }

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
