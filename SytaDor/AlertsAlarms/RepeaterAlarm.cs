/*
 * Numbers the alarm conditions a repeater can report. Every member has an explicit value, and the
 * values run without a gap from 0 to 86, so each number maps to exactly one name.
 */
namespace SytaDor.AlertsAlarms
{
    public enum RepeaterAlarm
    {
        /// <summary>
        /// NoAlarms is 0, so a RepeaterAlarm field left at its default value reads as no alarm.
        /// </summary>
        NoAlarms = 0, TransmitterAlarm = 1, RxAlarm = 2, TempAlarm = 3, ACPowerAlarm = 4,
        FanAlarm = 5, PAEEPROMCorruptionType1 = 6, PAEEPROMCorruptionType2 = 7, PAEEPROMCorruptionType3 = 8,
        ExciterEEPROMCorruptionType1 = 9, ExciterEEPROMCorruptionType2 = 10, ExciterEEPROMCorruptionType3 = 11,
        ReceiverEEPROMCorruptionType1 = 12, ReceiverEEPROMCorruptionType2 = 13, ReceiverEEPROMCorruptionType3 = 14,
        /// <summary>
        /// Reserved takes 15 so the numbering stays continuous between the receiver EEPROM entries
        /// and the PA voltage entries.
        /// </summary>
        Reserved = 15, PAVoltageAlarmHIGH = 16, PAVoltageMinorAlarm = 17, PAVoltageMajorAlarm = 18,
        VSWRMinorAlarm = 19, VSWRMajorAlarm = 20, TransmitterPowerMinorAlarm2dB = 21, TransmitterPowerMinorAlarm3dB = 22,
        TransmitterPowerMajorAlarm3dB = 23, InteroperabilityBetweenExciterandPA = 24, IncorrectCarrierFrequency = 25,
        IncorrectCodeplugforMTR2000PA = 26,
        ReferenceIncompatibility = 27, CircTemperature = 28, VomniForPa = 29, OcxoFailure = 30, ExciterDriverAmpAlarm = 31,
        ExciterFinalAmpAlarm = 32, EightVoltSupplyAlarm = 33, TenVoltSupplyAlarm = 34, RFPowerControlAlarm = 35, PAGainAlarm = 36,
        ExtCirculatorTemp = 37, PARevision = 38, ExciterRevision = 39, RxRevision = 40, RASFailure = 41,
        ExtClockFallbackUnlock = 42, ModemVoltageFailure = 43, ModemModuleIDFailure = 44, RxSignalStrengthTooLow = 45,
        PAFinalOverCurrent = 46,

        PAModuleIDFailure = 47, PACommFailure = 48, PAProgramFailure = 49, PAFinalOverTemp = 50, ChassisModuleIDFailure = 51,
        PowerSupplyOverVoltage = 52, PowerSupplyOverCurrent = 53, PowerSupplyFanFailure = 54, PowerSupplyModuleIDFailure = 55,
        PowerSupplyOverTemp = 56, BadBattery = 57, LowBattery = 58, BatteryDisconnected = 59, PowerSupplyCommFailure = 60,
        FrontPanelBoardModuleIDFailure = 61, ModemPAFailure = 62, ModemFanFailure = 63,

        /// <summary>
        /// The six user-defined alarms occupy 64 to 69, between the modem entries that end at 63
        /// and the AC entries that start at 70.
        /// </summary>
        User_Defined_Alarm_1 = 64, User_Defined_Alarm_2 = 65, User_Defined_Alarm_3 = 66,
        User_Defined_Alarm_4 = 67, User_Defined_Alarm_5 = 68, User_Defined_Alarm_6 = 69,

        ACIllegalCarrier = 70, ACPowerSupplyPgmFail = 71, ACWirelineBoardModuleIdFail = 72,
        ACExpansionBoardModuleIdFail = 73, ACPowerSupplyHardwareVersionIncorrect = 74,
        ACFrontPanelBoardCommucationFail = 75, ACFrontPanelBoardPgmFail = 76,
        ACWirelineBoardCommunicationFail = 77, ACPaHardwareVersionIncorrect = 78,
        ACFrontPanelBoardHardwareVersionIncorrect = 79, ACWirelineBoardHardwareVersionIncorrect = 80,
        ACForcedRestFail = 81, ChassisHardwareVersionIncorrect = 82, ExpansionBoardHardwareVersionIncorrect = 83,
        /// <summary>
        /// MAX_VALUE is one above the last alarm, Reserved2 at 85. Because numbering starts at 0
        /// with no gaps, it equals the count of alarms, so a number n is a listed alarm when 0
        /// &lt;= n &lt; 86. Any alarm added must go below it and raise it.
        /// </summary>
        PsuIncompatibleDcSupply = 84, Reserved2 = 85, MAX_VALUE = 86
    }
}
