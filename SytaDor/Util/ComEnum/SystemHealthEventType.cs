/*
 * Lists system health event severities: Unset (0), Warning (1) and Error (2).
 */
using System.Xml.Serialization;

namespace SytaDor.Util.ComEnum
{
    public enum SystemHealthEventType
    {
        Unset,
        Warning,
        Error

    }
}
