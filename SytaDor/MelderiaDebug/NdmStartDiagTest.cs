/*
 * Encodes a request to start a diagnostic test, given as a single command byte; the DTID constants
 * list the test ids.
 */
using System.IO;
using Trident;

namespace SytaDor.MelderiaDebug
{
	public class NdmStartDiagTest: MelderiaDebugMessage
    {
        public int Command { get; set; }

        public const int DTID_DEADLOCK = 1;
        public const int DTID_MEMORY = 2;
        public const int DTID_FILES = 3;
        public const int DTID_DISKSPACE = 4;
        public const int DTID_CPU = 5;

        public const int OP_CODE = DEBUG_OPCODE_START_DIAG_TEST;
        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Encode(Stream s)
        {
            // The payload is only the command byte, so the length is fixed at 1.
            Len = 1;
            base.Encode(s);

            MemoryStream crcBuf = new MemoryStream();
            crcBuf.WriteByte((byte)Command);
            ByteShift.PutUint16(ByteShift.GetCrc16CCITT(crcBuf.ToArray()), crcBuf);
            s.Write(crcBuf.ToArray(), 0, (int)crcBuf.Length);
        }

        public override void Decode(Stream s, int len)
        {
            base.Decode(s, len);
            // ReadByte returns -1 at end of stream, so Command becomes -1 if no byte remains.
            Command = s.ReadByte();
        }
    }
}
