/*
 * Names the CSV columns for a historical FGPS data export, numbered 0 to 14 by position, so
 * reordering them shifts their values.
 */
using System;

namespace SytaDor.Fgps
{
    public enum NtiFgpsHistDataExportColsCsv
    {
        NetworkId,
        SiteId,
        SuperframeStartDt,
        RepeaterId,
        RepeaterSlot,
        MaxWindowNumber,
        FrameType,
        FrameInterval,
        FrameNumber,
        WindowNumber,
        Suid,
        Flags,
        NumberOfRequests,
        NumberOfResponses,
        MissedReports
    }
}
