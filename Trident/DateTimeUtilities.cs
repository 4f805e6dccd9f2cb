using System;
using System.Globalization;

namespace Trident
{
    /// <summary>
    /// Contains miscellaneous date/time utilities.
    /// </summary>
    public abstract class DateTimeUtilities
    {

        #region DateRange Class

        /// <summary>
        /// DateRange data structure that encapsulates a beginning time and ending time.
        /// </summary>
        public class DateRange
        {
            /// <summary>
            /// The begin date
            /// </summary>
            private DateTime begin;


            /// <summary>
            /// The end date
            /// </summary>
            private DateTime end;


            /// <summary>
            /// Gets or sets the begin date.
            /// </summary>
            /// <value>The begin date.</value>
            public DateTime Begin
            {
                get { return this.begin; }
                set { this.begin = value; }
            }


            /// <summary>
            /// Gets or sets the end date.
            /// </summary>
            /// <value>The end date.</value>
            public DateTime End
            {
                get { return this.end; }
                set { this.end = value; }
            }
        }

        #endregion


        /// <summary>
        /// Gets the week of a particular month for a given date, starting at one.
        /// </summary>
        /// <param name="dt">The date to look in.</param>
        /// <param name="firstDayOfWeek">Day of week that starts the week for calculation purposes.</param>
        /// <returns>Returns an integer containing the week of month value.</returns>
        public static int GetWeekOfMonth(DateTime dt, DayOfWeek firstDayOfWeek)
        {
            int result = 0;

            // Start off by getting the week number for this year.
            result = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dt, CalendarWeekRule.FirstDay, firstDayOfWeek);

            // Now, for this year, subtract the week number of the first day of the month.
            result -= CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dt.AddDays(1 - dt.Day), CalendarWeekRule.FirstDay, firstDayOfWeek);

            // Week numbers start at one, not zero.
            result++;

            // And that's the result...
            return result;
        }

        /// <summary>
        /// Gets the previous week's date range for a given date.
        /// </summary>
        /// <param name="dt">Date to get the range for.</param>
        /// <param name="firstDayOfWeek">Day of week that starts the week for calculation purposes.</param>
        /// <returns>Returns the previous week date range for the given date.</returns>
        public static DateRange GetPreviousWeek(DateTime dt, DayOfWeek firstDayOfWeek)
        {
            DateRange ret = new DateRange();

            // Set to just after last week's week...
            for (; dt.Hour != 0; dt = dt.AddHours(-1));
            for (; dt.Minute != 0; dt = dt.AddMinutes(-1));
            for (; dt.Second != 0; dt = dt.AddSeconds(-1));
            for (; dt.Millisecond != 0; dt = dt.AddMilliseconds(-1));
            // If dt already falls on firstDayOfWeek, End is that day's midnight and the range is
            // the week before it.
            for (; dt.DayOfWeek != firstDayOfWeek; dt = dt.AddDays(-1));
            // Rebuilding with dt.Kind means ToUniversalTime treats Unspecified input as local
            // time.
            ret.End = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond, dt.Kind).ToUniversalTime();

            // Now, set just after the start of last week's week.
            dt = dt.AddDays(-1);
            for (; dt.DayOfWeek != firstDayOfWeek; dt = dt.AddDays(-1));
            ret.Begin = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond, dt.Kind).ToUniversalTime();
            return ret;
        }

        /// <summary>
        /// Gets the previous date range for a given date.
        /// </summary>
        /// <param name="dt">The required date.</param>
        /// <returns>Returns the previous date range for the given date.</returns>
        public static DateRange GetPreviousDay(DateTime dt, DayOfWeek day)
        {
            DateRange ret = new DateRange();

            // Truncate to the start of the day...
            for (; dt.Hour != 0; dt = dt.AddHours(-1));
            for (; dt.Minute != 0; dt = dt.AddMinutes(-1));
            for (; dt.Second != 0; dt = dt.AddSeconds(-1));
            for (; dt.Millisecond != 0; dt = dt.AddMilliseconds(-1));

            // Steps back one day first, so a dt that already falls on the requested weekday gives
            // the one a week earlier.
            dt = dt.AddDays(-1);

            // Now, go back to the most recent requested day of week.
            for (; dt.DayOfWeek != day; dt = dt.AddDays(-1));
            // This constructor sets Kind to Unspecified, so ToUniversalTime converts from local
            // time whatever the input's Kind was.
            ret.Begin = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond).ToUniversalTime();

            dt = dt.AddDays(1);
            ret.End = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond).ToUniversalTime();
            return ret;
        }

        /// <summary>
        /// Gets yesterday's begin/end dates for a given date.
        /// </summary>
        /// <param name="dt">The date for reference.</param>
        /// <returns>Returns yesterday's begin/end dates for a given date.</returns>
        public static DateRange GetYesterday(DateTime dt)
        {
            DateRange ret = new DateRange();

            // Truncate to the start of the day...
            for (; dt.Hour != 0; dt = dt.AddHours(-1));
            for (; dt.Minute != 0; dt = dt.AddMinutes(-1));
            for (; dt.Second != 0; dt = dt.AddSeconds(-1));
            for (; dt.Millisecond != 0; dt = dt.AddMilliseconds(-1));
            dt = dt.AddDays(-1);

            ret.Begin = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond).ToUniversalTime();

            dt = dt.AddDays(1);
            ret.End = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second, dt.Millisecond).ToUniversalTime();
            return ret;
        }

        /// <summary>
        /// Converts milliseconds to hours, minutes, and seconds.
        /// </summary>
        /// <param name="milliseconds">Milliseconds to convert.</param>
        /// <returns>Returns a string containing the milliseconds converted to hour, minutes and seconds.</returns>
        public static string ToHoursMinutesSeconds(double milliseconds)
        {
            // The cast truncates toward zero and drops any fractional milliseconds.
            return ToHoursMinutesSeconds((long)milliseconds);
        }
        
        /// <summary>
        /// Converts milliseconds to hours, minutes, and seconds.
        /// </summary>
        /// <param name="milliseconds">Milliseconds to convert.</param>
        /// <returns>Returns a string containing the milliseconds converted to hour, minutes and seconds.</returns>
        public static string ToHoursMinutesSeconds(long milliseconds)
        {
            string ret = string.Empty;
            long hours = 0;
            long minutes = 0;
            long ms = 0;

            // Hours are not wrapped at 24, so 90,000,000 ms gives "25:00:00", and leftover
            // milliseconds are discarded; negative input gives minus signs in each field.
            hours = (long)(milliseconds / 3600000);
            milliseconds %= 3600000;
            minutes = (long)(milliseconds / 60000);
            milliseconds %= 60000;
            ms = (long)(milliseconds / 1000);
            milliseconds %= 1000;


            ret += hours.ToString("D2");
            ret += ":";
            ret += minutes.ToString("D2");
            ret += ":";
            ret += ms.ToString("D2");

            return ret;
        }
         
        /// <summary>
        /// Case for NTS rollback. Takes the timestamp of NTS, checks the
        /// timestamp against the system time to see if NTS rolled over the GPS week
        /// and did not notify us correctly. If so, this shoots it back by whole
        /// multiples of 7168 days and adds 200 milliseconds to compensate for lag.
        /// </summary>
        /// <param name="timestamp">Timestamp to validate.</param>
        /// <returns>Returns the orignal or corrected timestamp based on the conditions described above</returns>
        public static DateTime ValidateNtsGpsTimestamp(DateTime timestamp)
        {
            // Positive span means the timestamp is ahead of the system clock.
            TimeSpan span = timestamp - DateTime.UtcNow;

            // Case where the date is an NTS rollover: the timestamp is ahead of the computer's time
            // by roughly a multiple of 1024 weeks.
            if (span.TotalDays >= 7078 && timestamp.Year < 2100)
            {
                int ts = (int)span.TotalDays;
                int tsCalc = 0;
                // Removes whole 7168-day blocks until the remainder falls below 7078; for example,
                // span 14340 days leaves 4 after 14336 are removed.
                while (ts >= 7078)
                {
                    ts -= 7168;
                    tsCalc += 7168;
                }

                // Corrects only when the remainder lands near a whole multiple, from 90 days ahead
                // to 1 day behind; otherwise the timestamp is returned unchanged.
                if (ts >= -90 && ts <= 1)
                {
                    timestamp = timestamp.AddDays(-tsCalc);

                    // Assume the message was received roughly 200 ms ago.
                    timestamp = timestamp.AddMilliseconds(200);
                }
            }
            return timestamp;

        }
    }
}
