using System;
using System.Linq;

namespace SytaDor.AlertsAlarms
{
    /// <summary>
    /// This is the alarm class containing properties like Alarm Code, AlarmName, RepeaterId.
    /// </summary>
    public class NamedRepeaterAlarm
    {
        public int AlarmCode { get; set; }
        public string AlarmCodeStr { get; set; }
        public string AlarmName { get; set; }
        public long RepeaterId { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public NamedRepeaterAlarm()
        {

        }

        /// <summary>
        /// Constructor that populates all the properties from the input parameters and RepeaterAlarm class.
        /// </summary>
        /// <param name="alarmIndex">Alarm code Index</param>
        /// <param name="repeaterId">Repeater Id</param>
        public NamedRepeaterAlarm(int alarmIndex, long repeaterId)
        {
            this.AlarmCode = alarmIndex;
            this.AlarmCodeStr = RepeaterAlarmExtension.AlarmCodeStr(alarmIndex);
            // Code and name come from RepeaterAlarmExtension, not ControllerAlertExtension, so the
            // index must be a repeater alarm code.
            this.AlarmName = RepeaterAlarmExtension.Description(alarmIndex);
            this.RepeaterId = repeaterId;
        }
    }
}
