using System.Collections.Generic;

namespace SytaDor.AlertsAlarms
{
    /// <summary>
    /// NNMMessage sent from NTI -> NNM to give the NNM ControllerFaults Data and Repeater Alarm Data
    /// </summary>
	public class NnmAlertsAlarmsResponse : NtiNetMsg
    {
        public const int OP_CODE = 156;

        #region NtiMsg Members

        public override int OpCode
        {
            get
            {
                return OP_CODE;
            }
        }

        #endregion


        #region NnmNetMsgElement Members

        public override void Accept(INtiNetMsgElementVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        /// <summary>
        /// Both collections start non-null and empty. A response with no faults or alarms still
        /// carries empty containers instead of nulls.
        /// </summary>
        public NtiAlarmsAlertsContainer ControllerFaults = new NtiAlarmsAlertsContainer();
        public List<NtiRepeaterAlarm> RepeaterAlarms = new List<NtiRepeaterAlarm>();
	}
}
