/*
 * Declares a packet callback that carries the bytes received and the file length, plus transfer
 * results and states.
 */
using System;

namespace SytaDor.FileXfer
{
    public delegate void FileTransferPacketHandler(Int32 bytesRecd, ulong fileLen);

    public enum FileTransferResult
    {
        Unset,
        Successful,
        ErrorDisconnect,
        ErrorTimeout,
    }

    public enum FileTransferState
    {
        Idle,
        Transfering,
        Done
    }
}
