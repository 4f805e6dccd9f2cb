/*
 * Declares diagnostic log levels, ordered from None to Debug, and the kinds of diagnostic test,
 * with Unset as zero.
 */
namespace SytaDor.Util.ComEnum
{
    public enum DiagnosticLogLevel
    {
        None,
        Error,
        Warning,
        Debug
    }

    public enum DiagTestType
    {
        Unset,
        ProcessorUtilizationTest,
        MemoryUtilizationTest,
        DiskSpaceTest,
        FileDescriptorsTest,
        ThreadDeadlockTest,
        JavaHeapDumpGen
    }
}
