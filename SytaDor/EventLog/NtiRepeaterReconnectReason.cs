/*
 * Lists repeater reconnect reasons, with Unknown as the zero default.
 */
using System.Xml.Serialization;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public enum NtiRepeaterReconnectReason
    {
        Unknown,
        Disabled,
        Enabled,
        SignalingModeChange,
    }
}
