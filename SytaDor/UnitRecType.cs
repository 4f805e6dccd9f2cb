namespace SytaDor
{
    /// <summary>
    /// The record type byte that starts an encoded unit record; each value is the RECORD_TYPE of
    /// its class.
    /// </summary>
    public enum UnitRecType
    {
        SU_REC = NtiSu.RECORD_TYPE,
        GROUP_REC = NtiGroup.RECORD_TYPE,
        MULTIGROUP_REC = NtiPrimaryGroup.RECORD_TYPE,
        SITEALLCALL_REC = NtiSiteAllCallGroup.RECORD_TYPE
    }
}
