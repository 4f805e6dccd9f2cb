using System.IO;
using Trident;
using NtiDebugMessage = SytaDor.MelderiaDebug.MelderiaDebugMessage;

namespace SytaDor.NtiDebug
{
    /// <summary>
    /// Debug request to generate test units from Begin to End with 24-bit ids; the wire form starts
    /// with a magic byte and a version.
    /// </summary>
    public class NdmGenerateUnits : NtiDebugMessage
    {
        public const int OP_CODE = 0x06;
        public const int MAGIC_NUMBER = 0xFF;
        public const int ENCODE_VERSION = 1;
        private int readVersion = 0;

        public int RecordType;
        public int Begin;
        public int End;
        public string SerialNumber = string.Empty;
        public int MultigroupId;

        /// <summary>
        /// The body is built first because the header needs its length, and the CRC is taken over
        /// the body only.
        /// </summary>
        public override void Encode(Stream s)
        {
            MemoryStream body = new MemoryStream();
            body.WriteByte( (byte)MAGIC_NUMBER );
            body.WriteByte( (byte) ENCODE_VERSION );
            body.WriteByte( (byte) RecordType );
            ByteShift.PutUint24InBuf(Begin, body);
            ByteShift.PutUint24InBuf(End, body);
            StringByteShift.PutString(SerialNumber, body);
            ByteShift.PutUint24InBuf(MultigroupId, body);

            // Len excludes the two CRC bytes, which are appended after the base header is written.
            Len = (int) body.Length;
            base.Encode(s);
            // The CRC goes onto the end of the body buffer, so it goes out right after the body
            // bytes.
            ByteShift.PutUint16(ByteShift.GetCrc16CCITT(body.ToArray()), body);
            s.Write(body.ToArray(), 0, (int) body.Length);
        }

        public override void Decode(Stream s, int len)
        {
            base.Decode(s, len);
            // A first byte of 0xFF marks the versioned format; any other value is the record type
            // of the old format.
            int firstByte = s.ReadByte();
            // We did not have any MAGIC NUMBERS at the beginning of the message
            // in versions less than 1.  So if the first byte is the MAGIC_NUMBER
            // we have a V1 or higher message
            if(firstByte == MAGIC_NUMBER)
            {
                readVersion = s.ReadByte();
                // A marked message with version 0 leaves every field at its default.
                if (readVersion >= 1)
                {
                    RecordType = s.ReadByte();
                    Begin = ByteShift.GetUint24FromBuf(s);
                    End = ByteShift.GetUint24FromBuf(s);
                    SerialNumber = StringByteShift.GetString(s);
                    MultigroupId = ByteShift.GetUint24FromBuf(s);
                }
            }
            else // We do not have a magic number, so this is an old message.
            {
                // The old format has no serial number or multigroup id, so those keep their
                // defaults.
                RecordType = firstByte;
                Begin = ByteShift.GetUint24FromBuf(s);
                End = ByteShift.GetUint24FromBuf(s);
            }
        }

        public override int OpCode
        {
            get { return OP_CODE; }
        }
    }
}
