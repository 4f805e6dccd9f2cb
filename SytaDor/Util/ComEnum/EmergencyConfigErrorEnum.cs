namespace SytaDor.Util.ComEnum
{
    /// <summary>
    /// Explicit codes 0 to 6 for emergency configuration errors.
    /// </summary>
    public enum EmergencyConfigErrorEnum
    {
        ERR_UNKNOWN_SOURCE = 0,
        ERR_UNKNOWN_TARGET = 1,
        ERR_SOURCE_DISABLED = 2,
        ERR_TARGET_DISABLED = 3,
        ERR_SOURCE_NOT_AUTHORIZED = 4,
        // For Emergency Alert target group need to be set to DEAFULT_EMER_ALERT_GROUP
        ERR_EMER_ALERT_TARGET_NOT_DEFAULT_EMER_ALERT_GROUP = 5,
        // For group call emergency, radio should be registered on target group prior to sending call
        ERR_SOURCE_NOT_REGISTERED_ON_TARGET_GROUP = 6
    }
}
