/*
 * Lists the reasons a call session shut down. Values are implicit, running from Unset at 0 to
 * SITE_GROUP_RESTRICT at 31.
 */
namespace SytaDor.Util.ComEnum
{
    public enum SessionShutdownEnum
    {
        Unset,
        Normal_Shutdown,
        Error_Shutdown,
        Error_No_Reply_From_Radio,
        Error_No_Stored_Request,
        Busy_Q_Kickout,
        Busy_Q_Tgt_Already_In_Q,
        SUB_NO_ANSWER,
        SUB_NO_LRRP,    //no lrrp packet(ack or nak) was received from radio in timeout period or ancient version
        BUSY_Q_NO_PHONECALLS,
        CRC_NOT_MATCHED,
        INCOMPLETE_OR_NOT_VERIFIED,
        INCORRECT_NUMBER_OF_PACKETS,
        INVALID_ESN,
        INVALID_GID,
        INVALID_SUID,
        LOW_BATTERY,
        NO_RESOURCE_FOUND,
        RADIO_INCAPABLE_OF_RECEIVING_DATA,
        NO_DATA_TO_SEND,
        SITE_RESTRICT,
        TARGET_RADIO_NAK,
        UNIT_DEREGISTERED,
        UNKNOWN_SUID,
        USER_INIT_CALL_CANCELLED_LRRP,
        /// <summary>
        /// VALID_REGISTRATION, value 25, sits among the shutdown reasons next to the error codes.
        /// </summary>
        VALID_REGISTRATION,
        WRONG_CODEPLUG_VERSION,
        WRONG_MODEL,
		/// <summary>
		/// No member has an explicit value, so UNKNOWN_GID is 28 only by position. Adding a member
		/// above it renumbers it and every later value.
		/// </summary>
		UNKNOWN_GID,  // for multigroup call error
        PSN_REG_EXPECTED,
        PSN_REG_INVALID,
        SITE_GROUP_RESTRICT, 
    }
}
