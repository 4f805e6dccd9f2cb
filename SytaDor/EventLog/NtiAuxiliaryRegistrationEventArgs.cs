/*
 * Declares auxiliary registration types and errors. Here GroupSiteRestricted is pinned to 10, as
 * it is in ErrorType.
 */
using System.Xml.Serialization;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public enum AuxiliaryRegistrationType
    {
        Unknown,
        ERG_Registration,
        Multigroup_Registration
    }

    public enum AuxiliaryErrorType
    {
        Unknown,
        GroupSiteRestricted = 10
    }
}
