/*
 * Event arguments pairing a file transfer with the state it has reached.
 */
using System;

namespace SytaDor.FileXfer
{
    public class OnFileTransferStateArgs : EventArgs
    {
        public NtiServerFileTransfer Transfer { get; set; }
        public FileTransferState State { get; set; }
    }
}
