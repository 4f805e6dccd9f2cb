/*
 * Group record that differs from NtiGroup only in reporting record type 3.
 */
namespace SytaDor
{
    public class NtiPrimaryGroup : NtiGroup
    {
        public const int RECORD_TYPE = 3;

        public override int GetRecordType()
        {
            return RECORD_TYPE;
        }
    }
}
