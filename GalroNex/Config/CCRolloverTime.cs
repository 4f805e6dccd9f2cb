/*
 * Keeps a daily rollover time as a UTC DateTime on today's date, set from a UTC or a local hour
 * and minute, and reads it back as UTC hour and minute, a UTC "HH:mm" string, or local short time.
 */
using System;

namespace GalroNex.Config
{
    public class CCRolloverTime
    {
        /// <summary>
        /// Stays DateTime.MinValue until a setter runs, so UtcHour24 and Minute return 0 before
        /// then.
        /// </summary>
        private DateTime utcCCRolloverDt = DateTime.MinValue;
        private DateTime localCCRolloverDt = DateTime.Now;

        public CCRolloverTime()
        {
        }

        public void SetUtcTime(int utcHour, int minute)
        {
            utcCCRolloverDt = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, utcHour, minute, 0, DateTimeKind.Utc);
        }

        public void SetLocalTime(int localHour, int minute)
        {
            localCCRolloverDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, localHour, minute, 0, DateTimeKind.Local);
            // Today's offset is applied, so local 23:30 at UTC+2 becomes 21:30 UTC.
            utcCCRolloverDt = localCCRolloverDt.ToUniversalTime();
        }

        public int UtcHour24 { get { return utcCCRolloverDt.Hour; } }
        public int Minute { get { return utcCCRolloverDt.Minute; } }

        public string ToUtcHourMinLocalCultureFormat()
        {
            return utcCCRolloverDt.ToString("HH:mm", System.Globalization.CultureInfo.CurrentCulture);
        }

        public string GetRollOverLocalTime()
        {
            return utcCCRolloverDt.ToLocalTime().ToShortTimeString();
        }
    }
}
