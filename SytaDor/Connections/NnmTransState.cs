/*
 * Declares a transfer-progress callback that carries a sent count, and the states of a
 * transaction.
 */
using System;

namespace SytaDor.Connections
{
    public delegate void NnmTransferProgress(object sender, Int32 sent);

    public enum NnmTransState
    {
        IDLE,
        WAITING,
        TIMEOUT,
        RECEIVED
    }
}
