/*
 * Turns repeater alarm codes into display text: a hex code string such as "0x0A" and a localized
 * description chosen per alarm. The int overload of Description checks that the number names a
 * RepeaterAlarm member and then hands it to the enum overload, whose switch maps each member to a
 * resource key read through Translator.Lang. Numbers with no member, and members with no case,
 * fall back to the template under "@AlertAlarmNameManager_KEY_2", filled with the code in
 * two-digit hex. AlarmCodeDescription wraps AlarmCodeStr for enum values, and
 * PrintAllAlarmCodesAndNames combines both into a code,description listing of every member.
 */
using SytaDor;
using System;
using System.Text;

namespace SytaDor.AlertsAlarms
{
    /// <summary>
    /// Static class so its methods can act as extension methods on RepeaterAlarm; the two methods
    /// taking an int are plain static helpers for raw codes.
    /// </summary>
    public static class RepeaterAlarmExtension
    {
        /// <summary>
        /// Formats any int as "0x" plus uppercase hex padded to at least two digits: 10 gives
        /// "0x0A", 171 gives "0xAB", and 300 gives "0x12C", because X2 sets a minimum width, not a
        /// maximum.
        /// </summary>
        public static string AlarmCodeStr(int alarmCode)
        {
            StringBuilder result = new StringBuilder();
            // The prefix is appended on its own; the format call below adds only the digits.
            result.Append("0x");
            // {0:X2} follows the same rule as int.ToString("X2"); a negative code prints its
            // 32-bit two's complement, so -1 becomes "FFFFFFFF" and the whole result "0xFFFFFFFF".
            result.Append(string.Format("{0:X2}", alarmCode));
            return result.ToString();
        }

        /// <summary>
        /// Describes a raw int code: a value that names a RepeaterAlarm member goes through the
        /// enum switch, and any other value is described by the fallback template.
        /// </summary>
        public static string Description(int val)
        {
            // The empty initial value is always replaced by one of the two branches below.
            string description = string.Empty;

            // Enum.IsDefined is true only when val equals the value of a declared member; combined
            // values and gaps between member values take the else branch.
            if (Enum.IsDefined(typeof(RepeaterAlarm), val))
            {
                // After the check the cast always lands on a named member, so the switch picks
                // that member's case, or its default if the member has no case.
                description = Description((RepeaterAlarm)val);
            }
            else
            {
                // The fallback template receives the code as uppercase two-digit hex without a 0x
                // prefix, so 200 is passed as "C8" while AlarmCodeStr(200) would give "0xC8"; the
                // default branch of the enum overload makes the identical call.
                description = string.Format(Translator.Lang.GetString("@AlertAlarmNameManager_KEY_2"), val.ToString("X2"));
            }

            return description;
        }

        //
        // Return a string of the format  0xXX
        //
        public static string AlarmCodeDescription(this RepeaterAlarm alarm)
        {
            // Delegates to AlarmCodeStr on the enum's int value, so a member whose value is 5
            // yields "0x05".
            return AlarmCodeStr((int)alarm);
        }

        /// <summary>
        /// Looks up one resource key per member through Translator.Lang on every call; nothing is
        /// cached, so the text depends only on the member and on what Translator.Lang returns for
        /// the key.
        /// </summary>
        public static string Description(this RepeaterAlarm alarm)
        {
            string description = string.Empty;

            // Each case sets description and breaks with no fall-through, so every listed member
            // maps to exactly one key.
            switch (alarm)
            {
                // Early keys are just "@" plus the member name; later groups add a prefix or
                // change the spelling, so a key cannot always be derived from the member name.
                case RepeaterAlarm.TransmitterAlarm:
                    description = Translator.Lang.GetString("@TransmitterAlarm");
                    break;
                case RepeaterAlarm.RxAlarm:
                    description = Translator.Lang.GetString("@RxAlarm");
                    break;
                case RepeaterAlarm.TempAlarm:
                    description = Translator.Lang.GetString("@TempAlarm");
                    break;
                case RepeaterAlarm.ACPowerAlarm:
                    description = Translator.Lang.GetString("@ACPowerAlarm");
                    break;
                case RepeaterAlarm.FanAlarm:
                    description = Translator.Lang.GetString("@FanAlarm");
                    break;
                // The PA, exciter and receiver modules each have three corruption members,
                // numbered 1 to 3, and each of the nine has its own key.
                case RepeaterAlarm.PAEEPROMCorruptionType1:
                    description = Translator.Lang.GetString("@PAEEPROMCorruptionType1");
                    break;
                case RepeaterAlarm.PAEEPROMCorruptionType2:
                    description = Translator.Lang.GetString("@PAEEPROMCorruptionType2");
                    break;
                case RepeaterAlarm.PAEEPROMCorruptionType3:
                    description = Translator.Lang.GetString("@PAEEPROMCorruptionType3");
                    break;
                case RepeaterAlarm.ExciterEEPROMCorruptionType1:
                    description = Translator.Lang.GetString("@ExciterEEPROMCorruptionType1");
                    break;
                case RepeaterAlarm.ExciterEEPROMCorruptionType2:
                    description = Translator.Lang.GetString("@ExciterEEPROMCorruptionType2");
                    break;
                case RepeaterAlarm.ExciterEEPROMCorruptionType3:
                    description = Translator.Lang.GetString("@ExciterEEPROMCorruptionType3");
                    break;
                case RepeaterAlarm.ReceiverEEPROMCorruptionType1:
                    description = Translator.Lang.GetString("@ReceiverEEPROMCorruptionType1");
                    break;
                case RepeaterAlarm.ReceiverEEPROMCorruptionType2:
                    description = Translator.Lang.GetString("@ReceiverEEPROMCorruptionType2");
                    break;
                case RepeaterAlarm.ReceiverEEPROMCorruptionType3:
                    description = Translator.Lang.GetString("@ReceiverEEPROMCorruptionType3");
                    break;
                // Reserved and Reserved2 share the "@AlarmReserved" key, so their descriptions are
                // identical and only the hex code from AlarmCodeDescription tells them apart.
                case RepeaterAlarm.Reserved:
                    description = Translator.Lang.GetString("@AlarmReserved");
                    break;
                // From here several keys embed text absent from the member name, such as "(HIGH)"
                // or "(-2dB)", so search for the exact key string when editing resources.
                case RepeaterAlarm.PAVoltageAlarmHIGH:
                    description = Translator.Lang.GetString("@PAVoltageAlarm(HIGH)");
                    break;
                case RepeaterAlarm.PAVoltageMinorAlarm:
                    description = Translator.Lang.GetString("@PAVoltageMinorAlarm");
                    break;
                case RepeaterAlarm.PAVoltageMajorAlarm:
                    description = Translator.Lang.GetString("@PAVoltageMajorAlarm");
                    break;
                case RepeaterAlarm.VSWRMinorAlarm:
                    description = Translator.Lang.GetString("@VSWRMinorAlarm");
                    break;
                case RepeaterAlarm.VSWRMajorAlarm:
                    description = Translator.Lang.GetString("@VSWRMajorAlarm");
                    break;
                // Member names drop the minus sign and parentheses that the keys keep:
                // TransmitterPowerMinorAlarm2dB maps to "@TransmitterPowerMinorAlarm(-2dB)".
                case RepeaterAlarm.TransmitterPowerMinorAlarm2dB:
                    description = Translator.Lang.GetString("@TransmitterPowerMinorAlarm(-2dB)");
                    break;
                case RepeaterAlarm.TransmitterPowerMinorAlarm3dB:
                    description = Translator.Lang.GetString("@TransmitterPowerMinorAlarm(-3dB)");
                    break;
                case RepeaterAlarm.TransmitterPowerMajorAlarm3dB:
                    description = Translator.Lang.GetString("@TransmitterPowerMajorAlarm(-3dB)");
                    break;
                case RepeaterAlarm.InteroperabilityBetweenExciterandPA:
                    description = Translator.Lang.GetString("@InteroperabilityBetweenExciterandPA");
                    break;
                case RepeaterAlarm.IncorrectCarrierFrequency:
                    description = Translator.Lang.GetString("@IncorrectCarrierFrequency");
                    break;
                case RepeaterAlarm.IncorrectCodeplugforMTR2000PA:
                    description = Translator.Lang.GetString("@IncorrectCodeplugforMTR2000PA");
                    break;
                case RepeaterAlarm.ReferenceIncompatibility:
                    description = Translator.Lang.GetString("@ReferenceIncompatibility");
                    break;
                case RepeaterAlarm.CircTemperature:
                    description = Translator.Lang.GetString("@CircTemperature");
                    break;
                case RepeaterAlarm.VomniForPa:
                    description = Translator.Lang.GetString("@VomniForPa");
                    break;
                case RepeaterAlarm.OcxoFailure:
                    description = Translator.Lang.GetString("@OcxoFailure");
                    break;
                case RepeaterAlarm.ExciterDriverAmpAlarm:
                    description = Translator.Lang.GetString("@ExciterDriverAmpAlarm");
                    break;
                case RepeaterAlarm.ExciterFinalAmpAlarm:
                    description = Translator.Lang.GetString("@ExciterFinalAmpAlarm");
                    break;
                // These two keys start with digits ("@8VoltSupplyAlarm", "@10VoltSupplyAlarm")
                // while the members spell the numbers out.
                case RepeaterAlarm.EightVoltSupplyAlarm:
                    description = Translator.Lang.GetString("@8VoltSupplyAlarm");
                    break;
                case RepeaterAlarm.TenVoltSupplyAlarm:
                    description = Translator.Lang.GetString("@10VoltSupplyAlarm");
                    break;
                case RepeaterAlarm.RFPowerControlAlarm:
                    description = Translator.Lang.GetString("@RFPowerControlAlarm");
                    break;
                case RepeaterAlarm.PAGainAlarm:
                    description = Translator.Lang.GetString("@PAGainAlarm");
                    break;
                case RepeaterAlarm.ExtCirculatorTemp:
                    description = Translator.Lang.GetString("@ExtCirculatorTemp");
                    break;
                case RepeaterAlarm.PARevision:
                    description = Translator.Lang.GetString("@PARevision");
                    break;
                case RepeaterAlarm.ExciterRevision:
                    description = Translator.Lang.GetString("@ExciterRevision");
                    break;
                case RepeaterAlarm.RxRevision:
                    description = Translator.Lang.GetString("@RxRevision");
                    break;
                case RepeaterAlarm.RASFailure:
                    description = Translator.Lang.GetString("@RASFailure");
                    break;
                // From this case on, most keys are "@RepeaterAlarm_" followed by the member name.
                case RepeaterAlarm.ExtClockFallbackUnlock:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ExtClockFallbackUnlock");
                    break;
                case RepeaterAlarm.ModemVoltageFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ModemVoltageFailure");
                    break;
                case RepeaterAlarm.ModemModuleIDFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ModemModuleIDFailure");
                    break;
                case RepeaterAlarm.RxSignalStrengthTooLow:
                    description = Translator.Lang.GetString("@RepeaterAlarm_RxSignalStrengthTooLow");
                    break;
                case RepeaterAlarm.PAFinalOverCurrent:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PAFinalOverCurrent");
                    break;
                case RepeaterAlarm.PAModuleIDFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PAModuleIDFailure");
                    break;
                case RepeaterAlarm.PACommFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PACommFailure");
                    break;
                case RepeaterAlarm.PAProgramFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PAProgramFailure");
                    break;
                case RepeaterAlarm.PAFinalOverTemp:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PAFinalOverTemp");
                    break;
                case RepeaterAlarm.ChassisModuleIDFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ChassisModuleIDFailure");
                    break;
                case RepeaterAlarm.PowerSupplyOverVoltage:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PowerSupplyOverVoltage");
                    break;
                case RepeaterAlarm.PowerSupplyOverCurrent:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PowerSupplyOverCurrent");
                    break;
                case RepeaterAlarm.PowerSupplyFanFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PowerSupplyFanFailure");
                    break;
                case RepeaterAlarm.PowerSupplyModuleIDFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PowerSupplyModuleIDFailure");
                    break;
                case RepeaterAlarm.PowerSupplyOverTemp:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PowerSupplyOverTemp");
                    break;
                case RepeaterAlarm.BadBattery:
                    description = Translator.Lang.GetString("@RepeaterAlarm_BadBattery");
                    break;
                case RepeaterAlarm.LowBattery:
                    description = Translator.Lang.GetString("@RepeaterAlarm_LowBattery");
                    break;
                case RepeaterAlarm.BatteryDisconnected:
                    description = Translator.Lang.GetString("@RepeaterAlarm_BatteryDisconnected");
                    break;
                case RepeaterAlarm.PowerSupplyCommFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PowerSupplyCommFailure");
                    break;
                case RepeaterAlarm.FrontPanelBoardModuleIDFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_FrontPanelBoardModuleIDFailure");
                    break;
                case RepeaterAlarm.ModemPAFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ModemPAFailure");
                    break;
                case RepeaterAlarm.ModemFanFailure:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ModemFanFailure");
                    break;
                // The six user-defined members contain underscores but their keys do not:
                // User_Defined_Alarm_1 maps to "@RepeaterAlarm_UserDefinedAlarm1".
                case RepeaterAlarm.User_Defined_Alarm_1:
                    description = Translator.Lang.GetString("@RepeaterAlarm_UserDefinedAlarm1");
                    break;
                case RepeaterAlarm.User_Defined_Alarm_2:
                    description = Translator.Lang.GetString("@RepeaterAlarm_UserDefinedAlarm2");
                    break;
                case RepeaterAlarm.User_Defined_Alarm_3:
                    description = Translator.Lang.GetString("@RepeaterAlarm_UserDefinedAlarm3");
                    break;
                case RepeaterAlarm.User_Defined_Alarm_4:
                    description = Translator.Lang.GetString("@RepeaterAlarm_UserDefinedAlarm4");
                    break;
                case RepeaterAlarm.User_Defined_Alarm_5:
                    description = Translator.Lang.GetString("@RepeaterAlarm_UserDefinedAlarm5");
                    break;
                case RepeaterAlarm.User_Defined_Alarm_6:
                    description = Translator.Lang.GetString("@RepeaterAlarm_UserDefinedAlarm6");
                    break;
                // The AC-prefixed members keep their names character for character after the
                // "@RepeaterAlarm_" prefix, so the key must match the member name exactly.
                case RepeaterAlarm.ACIllegalCarrier:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACIllegalCarrier");
                    break;
                case RepeaterAlarm.ACPowerSupplyPgmFail:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACPowerSupplyPgmFail");
                    break;
                case RepeaterAlarm.ACWirelineBoardModuleIdFail:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACWirelineBoardModuleIdFail");
                    break;
                case RepeaterAlarm.ACExpansionBoardModuleIdFail:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACExpansionBoardModuleIdFail");
                    break;
                case RepeaterAlarm.ACPowerSupplyHardwareVersionIncorrect:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACPowerSupplyHardwareVersionIncorrect");
                    break;
                case RepeaterAlarm.ACFrontPanelBoardCommucationFail:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACFrontPanelBoardCommucationFail");
                    break;
                case RepeaterAlarm.ACFrontPanelBoardPgmFail:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACFrontPanelBoardPgmFail");
                    break;
                case RepeaterAlarm.ACWirelineBoardCommunicationFail:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACWirelineBoardCommunicationFail");
                    break;
                case RepeaterAlarm.ACPaHardwareVersionIncorrect:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACPaHardwareVersionIncorrect");
                    break;
                case RepeaterAlarm.ACFrontPanelBoardHardwareVersionIncorrect:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACFrontPanelBoardHardwareVersionIncorrect");
                    break;
                case RepeaterAlarm.ACWirelineBoardHardwareVersionIncorrect:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACWirelineBoardHardwareVersionIncorrect");
                    break;
                case RepeaterAlarm.ACForcedRestFail:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ACForcedRestFail");
                    break;
                // These two keys abbreviate the member names ("ChassisHardVerIncorrect",
                // "ExBoardHardVerIncorrect"), another place where key and member differ.
                case RepeaterAlarm.ChassisHardwareVersionIncorrect:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ChassisHardVerIncorrect");
                    break;
                case RepeaterAlarm.ExpansionBoardHardwareVersionIncorrect:
                    description = Translator.Lang.GetString("@RepeaterAlarm_ExBoardHardVerIncorrect");
                    break;
                case RepeaterAlarm.PsuIncompatibleDcSupply:
                    description = Translator.Lang.GetString("@RepeaterAlarm_PsuIncompatibleDcSupply");
                    break;
                // Shares the Reserved key; see the Reserved case above.
                case RepeaterAlarm.Reserved2:
                    description = Translator.Lang.GetString("@AlarmReserved");
                    break;

                // Reached for any value not listed above, including ints cast to RepeaterAlarm
                // that name no member; the text matches the int overload's fallback for the same
                // number, e.g. 0xC8 is passed as "C8".
                default:
                    description = string.Format(Translator.Lang.GetString("@AlertAlarmNameManager_KEY_2"), ((int)alarm).ToString("X2"));
                    break;
            }

            return description;
        }
    #region TestCode Only
        /// <summary>
        /// Builds one "code,description" line per enum member, e.g. "0x0A," followed by the
        /// localized text, ending each line with Environment.NewLine, so a non-empty listing always
        /// ends with a line break.
        /// </summary>
        public static string PrintAllAlarmCodesAndNames()
        {
            StringBuilder result = new StringBuilder();
            // Enum.GetValues returns the members sorted by their underlying numeric values, so
            // lines come out in numeric order rather than declaration order.
            foreach (RepeaterAlarm alarm in Enum.GetValues(typeof(RepeaterAlarm)))
            {
                // Uses the same two extension methods as the rest of the program, so a member
                // without a case prints the fallback template here too.
                result.AppendFormat("{0},{1}", alarm.AlarmCodeDescription(), alarm.Description());
                // The newline string is passed as the format; it holds no braces, so AppendFormat
                // appends it unchanged.
                result.AppendFormat(Environment.NewLine);
            }
            return result.ToString();
        }
    #endregion // TestCode
    }
}
