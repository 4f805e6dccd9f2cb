using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using SytaDor;

namespace SytaDor.Util
{
	public class DateTimeHelper
	{

		/// <summary>
		/// Converts a Java time in milliseconds since the Unix epoch to a UTC DateTime
		/// </summary>
		public static DateTime JavaTimeToDateTime( long ticks )
		{
			DateTime epoch = new DateTime(1970,1,1,0,0,0, DateTimeKind.Utc);

            // ticks is in milliseconds. Multiplying by TicksPerMillisecond (10,000) turns 1500
            // into 15,000,000 ticks, which is 1.5 s after the epoch.
            DateTime utc = epoch.Add(new TimeSpan(ticks * TimeSpan.TicksPerMillisecond)).ToUniversalTime();

			return utc;
		}

        public static ulong DateTimeToUnixTimestamp(DateTime dt)
        {
            // Returns milliseconds since the epoch, not seconds. Math.Floor drops any
            // sub-millisecond remainder.
            return (ulong)Math.Floor((dt.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc)).TotalMilliseconds);
        }

        public static string GetElapsedTimeString(long milliseconds)
        {
            // Integer division truncates, so 59,999 ms is reported as 59 s.
            int sec = (int)(milliseconds / 1000);
            return GetElapsedTimeString(sec);
        }

        public static string GetElapsedTimeString(int sec)
        {
            // Example: 3725 s gives hr 1 and min 62 - 60 = 2, then sec 3725 - 62*60 = 5.
            int min = sec / 60;
            int hr = min / 60;

            min = min - hr * 60;

            sec = sec - ((min + hr * 60) * 60);

            string timeFmtStr = "";

            if (hr > 0)
            {
                // Every format string gets seconds as {0}, minutes as {1} and hours as {2}.
                // Translations must keep that argument order.
                timeFmtStr = String.Format(Translator.Lang.GetString("@Main_KEY_35"), sec.ToString(), min.ToString(), hr.ToString());
            }
            else if (min > 0)
            {
                timeFmtStr = String.Format(Translator.Lang.GetString("@Main_KEY_36"), sec.ToString(), min.ToString());
            }
            else
            {
                timeFmtStr = String.Format(Translator.Lang.GetString("@Main_KEY_37"), sec.ToString());
            }

            return timeFmtStr;
        }

        public static string GetElapsedTimeString(TimeSpan ts)
        {
            string timeFmtStr = "";

            // Only the Hours, Minutes and Seconds components are used, so whole days are dropped:
            // 1 day 2 h shows as 2 h.
            if (ts.Hours > 0)
            {
                timeFmtStr = String.Format(Translator.Lang.GetString("@Main_KEY_35"), ts.Seconds.ToString(CultureInfo.InvariantCulture), ts.Minutes.ToString(CultureInfo.InvariantCulture), ts.Hours.ToString(CultureInfo.InvariantCulture));
            }
            else if (ts.Minutes > 0)
            {
                timeFmtStr = String.Format(Translator.Lang.GetString("@Main_KEY_36"), ts.Seconds.ToString(CultureInfo.InvariantCulture), ts.Minutes.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                timeFmtStr = String.Format(Translator.Lang.GetString("@Main_KEY_37"), ts.Seconds.ToString(CultureInfo.InvariantCulture));
            }
            return timeFmtStr;
        }

		/// <summary>
		/// Return a string in localized format, to be used with DateTime.ToString
		/// </summary>
		public static string GetLocalizedDtFormatWithMillis24HrFormat()
		{
			// will look something like: 05/17/2006 15:20:45.sss in en-US culture
			return GetLocalizedDtFormatWithMillis().Replace("h", "H").Replace("t", "").Trim();
		}
		
		/// <summary>
		/// Return a string in localized format, to be used with DateTime.ToString<example>foo.ToString(GetLocalizedDtFormatWithMillis());</example>
		/// <example>05/17/2006 03:20:45.sss AM<para>(mm/dd/yyyy h:mm:ss.ms AM/PM)</para></example>
		/// </summary>
		public static string GetLocalizedDtFormatWithMillis()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// Taken from the current thread's culture, so the result differs per culture.
			DateTimeFormatInfo dtInfo = (DateTimeFormatInfo)Thread.CurrentThread.CurrentCulture.DateTimeFormat.Clone();
            try
            {
                sb.Append(dtInfo.ShortDatePattern);
                sb.Append(" ");

                // manupulate the LongTimePattern to add ".fff" for the Ms after the seconds
                string regex = @"(" + dtInfo.TimeSeparator + "ss|" + dtInfo.TimeSeparator + @"s)";
                string repl  = @"$1.fff";
                // Appends ".fff" after the separator plus seconds, so "h:mm:ss tt" becomes
                // "h:mm:ss.fff tt". The separator is inserted as regex text, so patterns with no
                // separator before the seconds get no milliseconds.
                string newTimePattern = Regex.Replace(dtInfo.LongTimePattern, regex, repl);

                sb.Append(newTimePattern);
            }
            catch (Exception)
            {
                // Used only if the regex step throws. The fallback pattern has no milliseconds.
                sb.Append(dtInfo.ShortDatePattern);
                sb.Append(" ");
                sb.Append(dtInfo.LongTimePattern);
            }
			return sb.ToString();
		}

		/// <summary>
		/// Return a string in localized DT format, without any '/', '\', and ':', chars
		/// because file names cannot contain those chars.
		/// </summary>
		public static string GetLocalizedFilenameDtFormat()
		{
			string w = GetLocalizedDtFormatWithMillis24HrFormat();
			// Replacing ":" with "." turns "HH:mm:ss.fff" into "HH.mm.ss.fff". Other characters
			// the culture's pattern may contain are left as they are.
			w = w.Replace("/","-");
			w = w.Replace("\\","-");
			w = w.Replace(":",".");
			return w;
		}
	}
}
