/*
 * Pairs a repeater id with the container of its active alarm indexes. Instances sort by repeater
 * id. Two instances are equal only when they have the same id, the same alarm count and the same
 * set of alarm indexes.
 */
using System;


namespace SytaDor.AlertsAlarms
{
    public class NtiRepeaterAlarm : IComparable
    {
        public long RepeaterId;
        public NtiAlarmsAlertsContainer RepeaterAlarms = new NtiAlarmsAlertsContainer();
        public int AlarmCount
        {
            get
            {
                return this.RepeaterAlarms.FlagCount;
            }
        }

        /// <summary>
        /// If obj is null or not an NtiRepeaterAlarm, the method returns -1, so this instance sorts
        /// before it.
        /// </summary>
        public int CompareTo(object obj)
        {
            int retVal = -1;
            NtiRepeaterAlarm repeaterAlarm = obj as NtiRepeaterAlarm;
            if (repeaterAlarm != null)
                retVal = RepeaterId.CompareTo(repeaterAlarm.RepeaterId);
            return retVal;
        }

        public override bool Equals(object obj)
        {
            NtiRepeaterAlarm repeaterAlarm = obj as NtiRepeaterAlarm;
            if(repeaterAlarm == null)
            {
                return false;
            }
            bool isEqual = true;
            isEqual &= (RepeaterId == repeaterAlarm.RepeaterId);
            // A count mismatch already makes the result false, before the index sets are compared.
            isEqual &= (AlarmCount == repeaterAlarm.AlarmCount);
            isEqual &= (RepeaterAlarms.Equals(repeaterAlarm.RepeaterAlarms));
            return isEqual;
        }
    }
}
