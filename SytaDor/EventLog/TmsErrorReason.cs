/*
 * Lists TMS error reasons with values 0 to 3, and Unknown set apart at 255.
 */
namespace SytaDor.EventLog
{
    public enum TmsErrorReason
    {
        InvalidId = 0,
        MailboxFull = 1,
        TimeOut = 2,
        InsufficientPrivs = 3,
        Unknown = 255
    }
}
