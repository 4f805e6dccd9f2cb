/*
 * Lists reasons an allocation failed. Unknown is 0 and the rest count up implicitly, so
 * declaration order fixes each numeric value.
 */
using System.Xml.Serialization;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public enum FgpsAllocationFailureReason
    {
        Unknown,
        FastGpsNotSupportedBySu,
        ReportIntervalNotSupported,
        MaximumFgpsDataSessionsReached,
        MaximumFgpsReportChannelsEnabledReached,
        MaximumFgpsReportChannelsReached,
        ResourceNotAvailable,
        PendingSuInfoPresent,
        NotEnoughResourcesFree,
        SuIsInCall,
    }
}
