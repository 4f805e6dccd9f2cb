/*
 * Declares a parameterless callback for file transfer notifications.
 */
namespace SytaDor.FileXfer
{
    public delegate void FileTransferHandler();
}
