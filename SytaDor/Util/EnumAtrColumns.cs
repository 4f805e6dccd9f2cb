namespace SytaDor.Util
{
    /// <summary>
    /// Column indexes of the air-time main table, in the order of the "@Air_Time_CSV_Headers"
    /// header list (10 columns).
    /// </summary>
    public enum EnumAtrColumns
    {
        Call_Id = 0,
        Source_Id,
        Target_Id,
        Call_Type_Description,
        Assigned_Repeater,
        Assigned_Slot,
        Start_Date_Time,
        End_Date_Time,
        Shutdown_Description,
        Failure_Description
    }

    /// <summary>
    /// Column indexes of the key-time table, in the order of the "@Key_Time_Header" header list
    /// (3 columns). The emergency table ("@Emergency_Dec_Header") uses the first two.
    /// </summary>
    public enum EnumKeyTimeColumns
    {
        Call_Identifier = 0,
        UnitId_Keyed_Up,
        Key_Time
    }
}
