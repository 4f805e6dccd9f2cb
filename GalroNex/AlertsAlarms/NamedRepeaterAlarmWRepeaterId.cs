/*
 * Pairs a repeater alarm with its repeater's id, built either from an index, id and name or from
 * an existing alarm whose code and name are carried over.
 */
namespace GalroNex.AlertsAlarms
{
    using SytaDor.AlertsAlarms;

    public class NamedRepeaterAlarmWRepeaterId : NamedRepeaterAlarm
    {
        #region Private Members (1)

        private long repeaterId;

        #endregion Private Members

        #region Constructors (2)

        public NamedRepeaterAlarmWRepeaterId()
        {
            // do nothing.
        }

        /// <summary>
        /// The id goes to the base constructor and is also kept here, so RepeaterId returns it.
        /// </summary>
        public NamedRepeaterAlarmWRepeaterId(long repeaterId, int alarmIndex, string alarmName)
            : base(alarmIndex, repeaterId)
        {
            this.repeaterId = repeaterId;
            this.AlarmName = alarmName;
        }

        /// <summary>
        /// Only AlarmCode and AlarmName come from the source alarm, so a null one throws.
        /// </summary>
        public NamedRepeaterAlarmWRepeaterId(long repeaterId, NamedRepeaterAlarm namedRepeaterAlarm)
            : this()
        {
            this.repeaterId = repeaterId;
            this.AlarmCode = namedRepeaterAlarm.AlarmCode;
            this.AlarmName = namedRepeaterAlarm.AlarmName;
        }
        #endregion Constructors

        #region Public Properties (1)

        public long RepeaterId
        {
            get { return this.repeaterId; }
            set { this.repeaterId = value; }
        }

        #endregion Public Properties
    }
}
