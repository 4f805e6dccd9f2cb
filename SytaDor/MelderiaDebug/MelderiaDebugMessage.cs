/*
 * Defines debug messages that write themselves onto a stream. The abstract base writes a header
 * holding the opcode, the payload length and a CRC over those two fields. Each subclass sets Len,
 * calls the base to emit that header, then writes its own payload followed by a CRC over the
 * payload alone. Decoding runs the other way: the base records the length, and subclasses read
 * their fields back in the order Encode wrote them. The delete and clone messages share a layout
 * that starts with a marker byte and a version byte.
 */
using System;
using System.IO;
using Trident;

namespace SytaDor.MelderiaDebug
{
    public abstract class MelderiaDebugMessage
    {
        public const int DEBUG_OPCODE_SET_DEBUG_LEVEL = 1;
        public const int DEBUG_OPCODE_SEND_TEXT = 2;
        public const int DEBUG_OPCODE_GET_REPORT = 3;
        public const int DEBUG_OPCODE_ERROR_LOG_REQ = 4;
        public const int DEBUG_OPCODE_ERROR_LOG_RESP = 5;
        public const int DEBUG_OPCODE_GENERATE_UNITS = 6;
        public const int DEBUG_OPCODE_GET_RESOURCES = 7;
        public const int DEBUG_OPCODE_START_DIAG_TEST = 9;
        public const int DEBUG_OPCODE_LOG_TEST_REQUEST = 10;
        public const int DEBUG_OPCODE_CLONE_UNIT = 11;
        public const int DEBUG_OPCODE_DELETE_UNITS = 12;

        public abstract int OpCode { get; }
        /// <summary>
        /// Payload byte count carried in the header; it has to be set before the base Encode runs,
        /// and it does not include the trailing payload CRC.
        /// </summary>
        public int Len;

        public virtual void Encode(Stream s)
        {
            // The CRC is taken over the opcode and length already in the buffer, then appended, so
            // the header checks itself.
            MemoryStream crcBuf = new MemoryStream();
            ByteShift.PutUint16(OpCode, crcBuf);
            ByteShift.PutUint16(Len, crcBuf);
            ByteShift.PutUint16(ByteShift.GetCrc16CCITT(crcBuf.ToArray()), crcBuf);
            s.Write(crcBuf.ToArray(), 0, (int)crcBuf.Length);
        }

        /// <summary>
        /// Only records the length and reads nothing from the stream, so each subclass reads every
        /// payload byte itself.
        /// </summary>
        public virtual void Decode(Stream s, int len)
        {
            Len = len;
        }
    }

    public class NdmDeleteUnits : MelderiaDebugMessage
    {
        public const int OP_CODE = DEBUG_OPCODE_DELETE_UNITS;
        public const int MAGIC_NUMBER = 0xff;
        public const int ENCODE_VERSION = 0;
        public int RecordType = 0;
        public int StartId = 0;
        public int EndId = 0;


        public override void Encode(Stream s)
        {
            // The payload is built in memory first so its length and CRC can be computed before
            // anything reaches the stream.
            MemoryStream crcBuf = new MemoryStream();
            crcBuf.WriteByte(MAGIC_NUMBER);
            crcBuf.WriteByte(ENCODE_VERSION);

            crcBuf.WriteByte((byte)RecordType);

            ByteShift.PutUint24InBuf(StartId, crcBuf);
            ByteShift.PutUint24InBuf(EndId, crcBuf);

            // Measured after the ids but before the CRC is appended, so the header length counts
            // only the payload fields.
            Len = (int)crcBuf.Length;
            // The header has to reach the stream ahead of the payload, so it is written here,
            // between measuring and writing.
            base.Encode(s);
            ByteShift.PutUint16(ByteShift.GetCrc16CCITT(crcBuf.ToArray()), crcBuf);

            s.Write(crcBuf.ToArray(), 0, (int)crcBuf.Length);
        }

        public override void Decode(Stream s, int len)
        {
            base.Decode(s, len);
            // If the first byte is not the marker, the fields keep their defaults of zero and the
            // rest of the payload is left unread.
            if(s.ReadByte() == MAGIC_NUMBER)
            {
                s.ReadByte();  // Version
                RecordType = s.ReadByte();
                StartId = ByteShift.GetUint24FromBuf(s);
                EndId = ByteShift.GetUint24FromBuf(s);
            }
        }

        public override int OpCode { get { return OP_CODE; } }
    }

    public class NdmCloneUnit : MelderiaDebugMessage
    {
        public const int OP_CODE = DEBUG_OPCODE_CLONE_UNIT;
        public const int MAGIC_NUMBER = 0xff;
        public const int ENCODE_VERSION = 0;
        public int RecordType = 0;
        public int SourceId = 0;
        public int StartId = 0;
        public int EndId = 0;
        public bool OverwriteExisting = false;


        public override void Encode(Stream s)
        {
            MemoryStream crcBuf = new MemoryStream();
            crcBuf.WriteByte(MAGIC_NUMBER);
            crcBuf.WriteByte(ENCODE_VERSION);

            crcBuf.WriteByte((byte)RecordType);

            ByteShift.PutUint24InBuf(SourceId, crcBuf);

            ByteShift.PutUint24InBuf(StartId, crcBuf);
            ByteShift.PutUint24InBuf(EndId, crcBuf);
            // The flag is written as 1 or 0, and Decode treats only 1 as true.
            crcBuf.WriteByte((byte)(OverwriteExisting ? 1 : 0));

            Len = (int)crcBuf.Length;
            base.Encode(s);
            ByteShift.PutUint16(ByteShift.GetCrc16CCITT(crcBuf.ToArray()), crcBuf);

            s.Write(crcBuf.ToArray(), 0, (int)crcBuf.Length);
        }

        public override void Decode(Stream s, int len)
        {
            base.Decode(s, len);
            if(s.ReadByte() == MAGIC_NUMBER)
            {
                s.ReadByte();  // Version
                RecordType = s.ReadByte();
                 
                // SourceId sits between the record type and the id range, in the same order Encode
                // writes it.
                SourceId = ByteShift.GetUint24FromBuf(s);

                StartId = ByteShift.GetUint24FromBuf(s);
                EndId = ByteShift.GetUint24FromBuf(s);
                OverwriteExisting = s.ReadByte() == 1;
            }
        }

        public override int OpCode { get { return OP_CODE; } }
    }

    public class NdmGetResources : MelderiaDebugMessage
    {
        public const int OP_CODE = DEBUG_OPCODE_GET_RESOURCES;
        public override int OpCode { get { return OP_CODE; } }
        /// <summary>
        /// No payload is written: Len keeps whatever value it holds, 0 by default, and only the
        /// header goes out.
        /// </summary>
        public override void Encode(Stream s)
        {
            base.Encode(s);
        }
    }
}
