using System;

namespace SytaDor.Util
{
    /// <summary>
    /// Compares network manager version strings such as "1.6" or "1.6.2.10" field by field as
    /// numbers. A missing field counts as 0, and a field's value is its first run of digits, so
    /// "R1" reads as 1 and "2_main" as 2.
    /// </summary>
    public class NmComparer
    {
        /// <summary>
        /// True when version is the same as or newer than reference.
        /// </summary>
        public bool IsVersionEqualOrGreater(string version, string reference)
        {
            string[] versionFields = (version ?? string.Empty).Split('.');
            string[] referenceFields = (reference ?? string.Empty).Split('.');
            int count = Math.Max(versionFields.Length, referenceFields.Length);
            for (int i = 0; i < count; i++)
            {
                long a = i < versionFields.Length ? GetFieldValue(versionFields[i]) : 0;
                long b = i < referenceFields.Length ? GetFieldValue(referenceFields[i]) : 0;
                if (a != b)
                {
                    return a > b;
                }
            }
            return true;
        }

        private static long GetFieldValue(string field)
        {
            long value = 0;
            bool inDigits = false;
            foreach (char c in field)
            {
                if (c >= '0' && c <= '9')
                {
                    inDigits = true;
                    value = value * 10 + (c - '0');
                }
                else if (inDigits)
                {
                    break;
                }
            }
            return value;
        }
    }
}
