/*
 * Lists OTA event remarks, with None at 0 and the others numbered implicitly.
 */
namespace SytaDor.EventLog
{
    public enum OtaEventRemarksEnum
    {
        // new Remarks 
        None = 0, // should not be used except to clear
        /// <summary>
        /// Unknown is 1, not 0, because None holds 0.
        /// </summary>
        Unknown,
        FileTransferComplete,
        ResourceNotAvailable,
        UserNotRegistered,
        CodeplugCrcNotMatched,
        FileCrcNotMatched,
        FileHeaderCrcNotMatched,
        EmergencyInProgress,
        FileTransferIncompleteOrNotVerified,
        WrongCodeplugVersion,
        WrongModel,
        LowBattery,
        IncorrectNumberOfPackets
    }
}
