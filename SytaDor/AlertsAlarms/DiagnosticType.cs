namespace SytaDor.AlertsAlarms
{
    /// <summary>
    /// Kind of reading a repeater alarm carries: byte 0 of RepeaterAlarmNgrEvent.DiagnosticData.
    /// NoDiagnostic (0) means the alarm carries no reading.
    /// </summary>
    public enum DiagnosticType
    {
        NoDiagnostic = 0,
        ModemTemperature = 1,
        PaTemperature = 2,
        TransmitPower = 3,
        PaOutputPower = 4,
        ModemVoltage = 5,
        PaVoltage = 6,
        ControlVoltage = 7,
        AcVoltage = 8,
        ExternalBatteryVoltage = 9,
        TransmitFrequency = 10,
        DcCurrent = 11,
        PaCurrent1 = 12,
        PaCurrent2 = 13,
        PaCurrent3 = 14,
        PaCurrent4 = 15,
        ModemCurrent = 16
    }
}
