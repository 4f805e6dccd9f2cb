/*
 * Message carrying a list of fault notification groups under op code 162; a visitor reaches it
 * through Accept.
 */
using System.Collections.Generic;

namespace SytaDor.AlertsAlarms
{
	public class AlertFaultNotificationsResponse : NtiNetMsg
	{
		public const int OP_CODE = 162;

		public override int OpCode
		{
			get 
			{
				return OP_CODE;
			}
		}

		/// <summary>
		/// Starts as an empty list, so readers see no groups rather than null until the setter
		/// replaces it.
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

		public AlertFaultNotificationsResponse()
		{
		}

        #region NnmNetMsgElement Members

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion
    }
}
