using System;

namespace SytaDor.Fgps
{
    /// <summary>
    /// Bit flags. Each shift (1 &lt;&lt; (n - 1)) gives bit n; for example Bsi is 1 &lt;&lt; 3 = 8.
    /// </summary>
    [Flags]
    public enum NtiFgpsWindowFlags
    {
        None = 0, // Clear all flags
        DoNotReport = (1 << (1 - 1)), // set when a radio will not report at this time
        RadioInCall = (1 << (2 - 1)), // set when a radio is in a non-high-level call
        ReportOverrun = (1 << (3 - 1)), // set when report will not fit
        Bsi = (1 << (4 - 1)), // car kit test: ignore reports; not actual site BSI
        Interference = (1 << (5 - 1)), // interference detected current or previous superframe
        Reserved01 = (1 << (6 - 1)),
        Reserved02 = (1 << (7 - 1)),
        /// <summary>
        /// 64 + 16 = 80, the bits of Reserved02 and Interference together, so this is a combined
        /// mask and not a single bit.
        /// </summary>
        Reserved03 = (64 + 16),  // extra bits set for consistency with software products
    }
}
