/*
 * Lists registration types, with Unknown as the zero default.
 */
using System.Xml.Serialization;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public enum RegistrationType
    {
        Unknown,
        ESN_Registration,
        PSN_Registration
    }
}
