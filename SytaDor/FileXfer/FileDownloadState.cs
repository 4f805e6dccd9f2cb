/*
 * Orders download states from Idle, through waiting for a header and transferring, to Done.
 */
namespace SytaDor.FileXfer
{
    public enum FileDownloadState
    {
        Idle,
        WaitingForHeader,
        Transfering,
        Done
    }
}
