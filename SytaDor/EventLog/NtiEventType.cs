/*
 * Assigns a fixed numeric code to each event type. Every member is explicit, so codes stay stable
 * when members are added or reordered. Core events use small numbers, with a separate block from
 * 4096 and codes from 0x8000 upward.
 */
namespace SytaDor.EventLog
{
    public enum NtiEventType
    {
        /// <summary>
        /// Codes start at 1, so a default NtiEventType value of 0 matches no member.
        /// </summary>
        NtiAtbEvent = 1,
        NtiRepeaterEventLegacy = 2,
        NtiSiteConnectEvent = 3,
        NtiBootEvent = 4,
        NtiBsiEvent = 5,
        NtiLoginEvent = 6,
        NtiTimeUpdateEvent = 7,
        NtiBsiWithInfoEvent = 8,
        NtiBsiErrorEvent = 9,
        NtiCcRoEvent = 10,
        /// <summary>
        /// No member takes 11, so the sequence jumps from NtiCcRoEvent at 10 to 12.
        /// </summary>
        NtiRptrAlrmEvent = 12,
        NtiControlChannelStatusEvent = 13,
        NtiAlertNotificationEmailFailedEvent = 14,
        NtiControllerStateSwitchEvent = 15,
        NtiEmergencyEvent = 16,
        NtiCodeplugOTAEvent = 17,
        NtiControllerAbsentEvent = 18,
        NtiSwitchFailEvent = 19,
        NtiNewIntDetEvent = 20,
        NtiNoHangTimeEvent = 21,
        NtiUnconfirmedOTAEvent = 22,
        NtiRebootEvent = 23,
        NtiEmergencyConfigErrorEvent = 24,
        NtiDataGoaheadEvent = 25,
        /// <summary>
        /// This Legacy reconnect code, 26, has a separate non-Legacy counterpart,
        /// NtiRepeaterReconnectEvent, at 55.
        /// </summary>
        NtiRepeaterReconnectEventLegacy = 26,
        NtiSystemTimeStepBackEvent = 27,
        NtiRepeaterNoSupportEvent = 28,
        /// <summary>
        /// Codes 29 to 32 are Utf8 variants of the email-failure (14), login (6), unconfirmed OTA
        /// (22) and codeplug OTA (17) events.
        /// </summary>
        NtiAlertNotificationEmailFailedEventUtf8 = 29,
        NtiLoginEventUtf8 = 30,
        NtiUnconfirmedOTAEventUtf8 = 31,
        NtiCodeplugOTAEventUtf8 = 32,
        NtiSvcStartErrEvent = 33,       // NTI service startup event
        SystemHealthEvent = 34,
        RepeaterConnectPlusNotEnabled = 35,
        InvalidEsnRegistration = 36,
        PriorityMonitorAnnouncement = 37,
        AUHU_Event = 38,
        AUHU_REGISTRY_OVERFLOW = 39,
        NtiFgpsEvent = 40,
        RegistrationError = 41,
        RepeaterAlarmNGR = 42,
        RadioInitGenericDataCallfailure = 43,
        NtiFgpsAllocationFailureEvent = 44,
        NtiFgpsStopReportTimeoutEvent = 45,
        NtiNtpServerConflictEvent = 46,
        NtiLrrpErrorEvent = 47,
        NtiDigitalBsiWithInfoEvent = 48,
        NtiDigitalBsiErrorEvent = 49,
        NtiTmsErrorEvent = 50,
        RadioInitPacketDataCallFailure = 51,
        NtiSiteConnectWithReasonEvent = 52,
        AuxiliaryRegistrationError = 53,
        NtiRepeaterChangedEvent = 54,
        NtiRepeaterReconnectEvent = 55,
        NtiAccessLevelChange = 56,
        /// <summary>
        /// No member has a code from 57 to 63, so this group restarts at 64.
        /// </summary>
        NtiRtpOutOfOrderSequenceNumberEvent = 64,
        NtiRtpJitterThresholdReachedEvent = 65,
        MaxPermRegGroupsExceeded = 66,
        AtbAndNoRadioRegistered = 67,
        NtiTextTruncationEvent = 68,
        /// <summary>
        /// 32772 is 0x8004, which lies in the range from 0x8000 up that
        /// TorririxTrackResourceReqEvent also uses.
        /// </summary>
        NtiBootbEvent = 32772,           // NTI service startup event (64-bit)

        /// <summary>
        /// Codes 4096 (0x1000) to 4104 form their own block for these event types.
        /// </summary>
        AdccClientRegistrationEvent = 4096,
        AdccTalkpathRegistrationEvent = 4097,
        AdccAtrStatus = 4098,
        AdccDataRegistrationPathEvent = 4099,
        XrtBootEvent = 4100,
        AdccClientRegistrationEventUtf8 = 4101,
        XrtClientInitGenericDataCallFailure = 4102,
        XrtClientInitPacketDataCallFailure = 4103,
        XrtClientUnlicensedApiEvent = 4104,

        TorririxTrackResourceReqEvent = 0x8000
    }
}
