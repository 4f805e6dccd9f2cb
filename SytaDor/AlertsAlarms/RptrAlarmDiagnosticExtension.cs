/*
 * Maps a diagnostic reading type to the localized unit label for its value, with types that share
 * a unit grouped under one case: temperature, power, voltage, frequency and current.
 */
namespace SytaDor.AlertsAlarms
{
    public static class RptrAlarmDiagnosticExtension
    {
        /// <summary>
        /// Types that share a unit stack their case labels over a single lookup, so a new type with
        /// an existing unit only needs a label added to that group.
        /// </summary>
        public static string UnitDescription(this DiagnosticType type)
        {
            string retVal = string.Empty;
            switch (type)
            {
                case DiagnosticType.ModemTemperature:
                case DiagnosticType.PaTemperature:
                    retVal = Translator.Lang.GetString("@RepeaterAlarm_Diagnostic_Temerature_Unit");
                    break;

                case DiagnosticType.TransmitPower:
                case DiagnosticType.PaOutputPower:
                    retVal = Translator.Lang.GetString("@RepeaterAlarm_Diagnostic_Power_Unit");
                    break;

                case DiagnosticType.ModemVoltage:
                case DiagnosticType.PaVoltage:
                case DiagnosticType.ControlVoltage:
                case DiagnosticType.AcVoltage:
                case DiagnosticType.ExternalBatteryVoltage:
                    retVal = Translator.Lang.GetString("@RepeaterAlarm_Diagnostic_Voltage_Unit");
                    break;

                case DiagnosticType.TransmitFrequency:
                    retVal = Translator.Lang.GetString("@RepeaterAlarm_Diagnostic_Frequency_Unit");
                    break;

                case DiagnosticType.DcCurrent:
                case DiagnosticType.PaCurrent1:
                case DiagnosticType.PaCurrent2:
                case DiagnosticType.PaCurrent3:
                case DiagnosticType.PaCurrent4:
                case DiagnosticType.ModemCurrent:
                    retVal = Translator.Lang.GetString("@RepeaterAlarm_Diagnostic_Current_Unit");
                    break;

                // Any type not listed gets an empty string rather than null, so callers can append
                // the result without a null check.
                default:
                    retVal = string.Empty;
                    break;
            }
            return retVal;
        }
    }
}
