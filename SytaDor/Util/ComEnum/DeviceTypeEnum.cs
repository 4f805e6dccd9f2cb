namespace SytaDor.Util.ComEnum
{
    /// <summary>
    /// Device type codes: DRARIZA is 0, TORRIRIX is 1 and XRT is 2.
    /// </summary>
    public enum DeviceTypeEnum
    {
        DRARIZA = 0,
        TORRIRIX,
        XRT,
    }
}
