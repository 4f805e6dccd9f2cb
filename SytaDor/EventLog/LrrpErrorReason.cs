/*
 * Lists LRRP error reasons, with Unknown at 0 and the rest numbered 1 to 10 by position, so
 * reordering them changes their values.
 */
using System.Xml.Serialization;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public enum LrrpErrorReason
    {
        Unknown = 0,
        GpsCapableNotEnabled,
        IndoorLocationCapableNotEnabled,
        RadioNotIndoorLocationCapable,
        InvalidId,
        RadioNotRegistered,
        DuplicateRequestId,
        RadioNoRespond,
        NoSuchRequest,
        ProtocolElementValueOutOfRange,
        BeaconAndBeaconOnly,
    }
}
