namespace SytaDor
{
    /// <summary>
    /// Record type names as NnmGetUser carries them in RecordType.
    /// </summary>
    public enum NnmRecordTypeName
    {
        eGROUP = NtiGroup.RECORD_TYPE
    }
}
