namespace SytaDor.AlertsAlarms
{
    /// <summary>
    /// Controller alerts. Each value is the 1-based alert index of NtiAlarmsAlertsContainer, so
    /// alert n is bit n-1 of the controller fault mask and of a notification group's triggers.
    /// </summary>
    public enum ControllerAlert
    {
        ControlChannelLost = 1,
        RepeaterAlarmDetected = 2,
        RemoteSiteConnectionLost = 3,
        SecondaryControllerActive = 4,
        SecondaryControllerMissing = 5,
        EmergencyConfigError = 6,
        SystemHealthWarning = 7,
        SystemHealthIssue = 8,
        RepeaterConnectPlusModeError = 9,
        NtpServerConflict = 10,

        /// <summary>
        /// Alerts of later controller and gateway firmware. GetValues offers none of them and
        /// they have no text of their own, so they describe as an unknown alert.
        /// </summary>
        SD_CARD_MISSING = 11,
        LTE_NO_LTE_MODULE = 12,
        COMMUNICATIONS_PORT_DIRECT_ALERT = 13,
        COMMUNICATIONS_PORT_NETWORK_ALERT = 14,
        ALERT_CONFIGURATION_NACK = 15
    }
}
