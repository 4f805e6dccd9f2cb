/*
 * Tracks a log conversion's state and, separately, the error state of a conversion that failed.
 */
namespace SytaDor.EventLog
{
    public enum EvLgConversionStates
    {
        IDLE,
        CONVERTING,
        SUCCESS,
        FAILURE,
        USER_CANCELED
    }

    public enum EvLgConversionErrorStates
    {
        NONE,
        FILE_WITH_UNSUPPORTED_PARSER,
        PARSING_ERROR
    }
}
