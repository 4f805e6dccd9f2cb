/*
 * Lists site connect reasons, with NoReason as 0.
 */
using System.Xml.Serialization;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public enum SiteConnectReasons
    {
        NoReason = 0,
        LossOfPing,
        TcpReset,
    }
}
