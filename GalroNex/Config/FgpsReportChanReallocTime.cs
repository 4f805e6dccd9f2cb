/*
 * Works the same way as CCRolloverTime: it stores a daily time as UTC on today's date, accepts
 * either UTC or local input, and returns UTC parts or local short time.
 */
using System;

namespace GalroNex.Config
{
    public class FgpsReportChanReallocTime
    {
        /// <summary>
        /// Stays DateTime.MinValue until a setter runs, so UtcHour24 and Minute return 0 before
        /// then.
        /// </summary>
        private DateTime utcReportChanReallocDt = DateTime.MinValue;
        private DateTime localReportChanReallocDt = DateTime.Now;

        public FgpsReportChanReallocTime()
        {
        }

        public void SetUtcTime(int utcHour, int minute)
        {
            // An hour outside 0–23 or a minute outside 0–59 makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            utcReportChanReallocDt = new DateTime(DateTime.UtcNow.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day, utcHour, minute, 0, DateTimeKind.Utc);
        }

        public void SetLocalTime(int localHour, int minute)
        {
            localReportChanReallocDt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, localHour, minute, 0, DateTimeKind.Local);
            // Today's offset is used, so 08:15 local at UTC−5 becomes 13:15 UTC.
            utcReportChanReallocDt = localReportChanReallocDt.ToUniversalTime();
        }

        public int UtcHour24 { get { return utcReportChanReallocDt.Hour; } }
        public int Minute { get { return utcReportChanReallocDt.Minute; } }

        public string ToUtcHourMinLocalCultureFormat()
        {
            return utcReportChanReallocDt.ToString("HH:mm", System.Globalization.CultureInfo.CurrentCulture);
        }

        public string GetReportChanReallocLocalTime()
        {
            return utcReportChanReallocDt.ToLocalTime().ToShortTimeString();
        }
    }
}
