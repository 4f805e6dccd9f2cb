/*
 * Enumerates registration error types, which count up from Unknown at 0.
 */
using System.Xml.Serialization;
using SytaDor.Util;

namespace SytaDor.EventLog
{
    public enum ErrorType
    {
        Unknown,
        EsnRegistrationExpected,
        PsnRegistrationExpected,
        InvalidEsnRegistration,
        InvalidPsnRegistration,
        InvalidSuId,
        InvalidTgId,
        SuIdNotFound,
        TgIdNotFound,
        PsnNotFound,
        /// <summary>
        /// The explicit 10 equals the next implicit value and matches
        /// AuxiliaryErrorType.GroupSiteRestricted.
        /// </summary>
        GroupSiteRestricted = 10
    }
}
