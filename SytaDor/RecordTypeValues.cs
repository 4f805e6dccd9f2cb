namespace SytaDor
{
    /// <summary>
    /// The record types a unit record reports through GetRecordType; the values go on the wire.
    /// </summary>
    public enum RecordTypeValues
    {
        User = NtiSu.RECORD_TYPE,
        Group = NtiGroup.RECORD_TYPE,
        MultiGroup = NtiPrimaryGroup.RECORD_TYPE
    }
}
