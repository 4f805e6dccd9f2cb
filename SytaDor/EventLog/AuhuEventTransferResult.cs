/*
 * Lists the outcomes of an event transfer, with NotSet as the default zero value.
 */
namespace SytaDor.EventLog
{
    public enum AuhuEventTransferResult
    {
        NotSet,
        ComletedNormally,
        ErrorTimeout
    }
}
