/*
 * Debug message with op code 0x01 that carries a 64-bit debug level; the encoded body is those 8
 * bytes followed by their CRC16-CCITT.
 */
using System.IO;
using Trident;
using NtiDebugMessage = SytaDor.MelderiaDebug.MelderiaDebugMessage;

namespace SytaDor.NtiDebug
{
    public class NdmSetDebugLevel : NtiDebugMessage
    {
        public const int OP_CODE = 0x01;

        public ulong DebugLevel;

        public override int OpCode
        {
            get { return OP_CODE; }
        }

        public override void Encode(Stream s)
        {
            Len = 8;

            base.Encode(s);

            // Feed body to MemoryStream to calc CRC
            MemoryStream ms = new MemoryStream();
            ByteShift.PutUint64(DebugLevel, ms);
            // The CRC is appended to the same buffer, so the value and its checksum are written to
            // the stream in one call; Len stays 8 because it does not count the CRC.
            ByteShift.PutUint16(ByteShift.GetCrc16CCITT(ms.ToArray()), ms);
            s.Write(ms.ToArray(), 0, (int) ms.Length);
        }

        public override void Decode(Stream s, int len)
        {
            base.Decode(s, len);
            DebugLevel = ByteShift.GetUint64(s);
        }
    }
}
