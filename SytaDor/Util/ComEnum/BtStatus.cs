/*
 * Lists statuses numbered 0 to 5: rejections and an error first, then acceptance and transfer
 * progress.
 */
namespace SytaDor.Util.ComEnum
{
    public enum BtStatus
    {
        // request?
        REJECTED_UR_LOCKED,
        REJECTED_UR_MATCH,
        ERROR,

        // response
        ACCEPTED,
        TRANSFERING,
        TRANSFER_COMPLETE,
    }
}
