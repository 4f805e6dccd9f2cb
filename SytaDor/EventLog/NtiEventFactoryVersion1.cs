using System;
using System.IO;
using Trident;

namespace SytaDor.EventLog
{
    /// <summary>
    /// Event framing version 1. Each event is a 14-byte event header followed by its body:
    /// 16-bit type code (NtiEventType), 64-bit time stamp (Java time, ms since 1970 UTC),
    /// 32-bit body length, then the body written by the record's EncodeBody. The body length lets
    /// a reader skip events it has no class for, and bounds each body so that a record written
    /// with fewer fields than the current class decodes by reaching its end.
    /// </summary>
    public class NtiEventFactoryVersion1 : NtiEventFactory
    {
        #region constants
        //------------------------ constants ---------------------
        public const int ENCODER_VERSION = 1;

        /// <summary>
        /// Type code, time stamp and body length.
        /// </summary>
        public const int EVENT_HEADER_LEN = 2 + 8 + 4;

        #endregion

        #region methods
        //-------------------------- methods ---------------------
        public NtiEventFactoryVersion1()
        {
        }

        public override NtiEvent DecodeEvent(Stream ips)
        {
            MemoryStream hdr = new MemoryStream(ReadExactly(ips, EVENT_HEADER_LEN));
            int eventType = ByteShift.GetUint16(hdr);
            long timeStamp = (long)ByteShift.GetUint64(hdr);
            int bodyLen = ByteShift.GetUint32(hdr);
            if (bodyLen < 0)
            {
                throw new InvalidDataException("Event body length out of range.");
            }

            // The whole body is read before it is decoded, so the stream always ends up at the
            // next event, whatever the record's DecodeBody reads.
            byte[] body = ReadExactly(ips, bodyLen);

            NtiEvent ev = CreateEvent(eventType);
            if (ev != null)
            {
                ev.TimeStamp = timeStamp;
                ev.DecodeBody(new MemoryStream(body));
            }
            return ev;
        }

        public override void EncodeEvent(NtiEvent ev, Stream os)
        {
            MemoryStream body = new MemoryStream();
            ev.EncodeBody(body);

            ByteShift.PutUint16(ev.EventType, os);
            ByteShift.PutUint64((ulong)ev.TimeStamp, os);
            ByteShift.PutUint32(body.Length, os);
            os.Write(body.GetBuffer(), 0, (int)body.Length);
        }

        #endregion

        #region properties
        //----------------------- properties -----------------
        public override int EncoderVersion
        {
            get { return ENCODER_VERSION; }
        }

        #endregion
    }
}
