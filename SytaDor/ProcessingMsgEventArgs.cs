/*
 * Event data about a message being processed: its opcode, the total bytes received and its message
 * length.
 */
using System;

namespace SytaDor
{
    public class ProcessingMsgEventArgs : EventArgs
    {
        public int OpCode { get; set; }
        public int TotalBytesReceived { get; set; }
        public int MsgLength { get; set; }

        /// <summary>
        /// Leaves all three values at 0 until they are set.
        /// </summary>
        public ProcessingMsgEventArgs() { }

        public ProcessingMsgEventArgs(int opCode, int totalBytesReceived, int msgLen)
        {
            OpCode = opCode;
            TotalBytesReceived = totalBytesReceived;
            MsgLength = msgLen;
        }
    }
}
