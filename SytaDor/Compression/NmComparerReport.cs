 
/*
 * Carries the outcome of comparing two paths: a result code from the enum plus the two paths
 * involved, which Description joins into one readable line.
 */
namespace SytaDor.Compression
{
    public class NmComparerReport
    {
        public enum ReportResults
        {
            COMPLETED_SUCCESSFULLY = 0,
            DIRECTORY_DOES_NOT_EXIST,
            DIRECTORY_NAME_MISMATCH,
            DIRECTORY_COUNT_MISMATCH,
            DIRECTORY_FILE_COUNT_MISMATCH,
            FILE_NAME_MISMATCH,
            FILE_SIZE_MISMATCH,
            FILE_HASH_MISMATCH
        };
 
        public ReportResults Results { get; set; }
        public string Description
        {
            get
            {
                // Formats the enum name, not its number, e.g. "FILE_SIZE_MISMATCH, Path1: a.txt,
                // Path2: b.txt"; the one-argument constructor leaves both paths as empty strings.
                return string.Format("{0}, Path1: {1}, Path2: {2}", Results, path1, path2);
            }
        }
 
        private string path1 = string.Empty;
        private string path2 = string.Empty;
 
        public NmComparerReport(ReportResults results)
        {
            Results = results;
        }
        public NmComparerReport(ReportResults results, string path1, string path2)
        {
            Results = results;
            this.path1 = path1;
            this.path2 = path2;
        }
    }
}
