/*
 * Lists event reasons, with Unknown at 0 and the others numbered 1 to 3 in order.
 */
using System.Xml.Serialization;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public enum FgpsEventReason
    {
        Unknown = 0,
        LargerThanExpectedReportSize,
        Overflow,
        InvalidFeatureSupportVersion,
    }
}
