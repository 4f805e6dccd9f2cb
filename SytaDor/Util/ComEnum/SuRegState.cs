namespace SytaDor.Util.ComEnum
{
    /// <summary>
    /// UNLOCK is 0; the lock and error states follow as 1 to 4.
    /// </summary>
    public enum SuRegState
    {
        UNLOCK = 0,
        LOCKED_BLOCK_UPDATE_SOURCE, //LOCKED when NTI is blocking SU-R1(UpdateSU)
        LOCKED_BLOCK_UPDATE_TARGET, //LOCKED when NTI is blocking SU-R2(UpdateTG)
        SITE_OFF_LINE,
        ERROR_TIME_OUT,
    }
}
