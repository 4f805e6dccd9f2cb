/*
 * Lists repeater no-support types, with Unknown as the zero default.
 */
using System.Xml.Serialization;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public enum NtiRepeaterNoSupportType
    {
        Unknown,
        AutoFallback,
        ConnectPlus,
    }
}
