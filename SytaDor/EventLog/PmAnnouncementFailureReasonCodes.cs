/*
 * Lists the two priority-monitor announcement failure reasons, fixed at 0 and 1.
 */
using System.Xml.Serialization;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public enum PmAnnouncementFailureReasonCodes
    {
        PRIORITY_CALL_ENDED = 0,
        REPEATER_WENT_IDLE = 1
    }
}
